using UnityEngine;

/// <summary>
/// The digital lock puzzle; Gamemanager only holds a reference to it.
/// </summary>
public class DigitalLock : MonoBehaviour
{
}
