// Stand-in for the ad service: prints each event that would show an ad, and shows none.
using UnityEngine;

public class ADManager : MonoBehaviour
{
    public static void Cleared() => print("Ad service: level cleared");
    public static void Failed() => print("Ad service: level failed");
    public static void Paused() => print("Ad service: game paused");
}
