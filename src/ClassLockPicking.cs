using UnityEngine;

/// <summary>
/// The classic lock-picking puzzle; Gamemanager only holds a reference to it.
/// </summary>
public class ClassLockPicking : MonoBehaviour
{
}
