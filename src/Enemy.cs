using UnityEngine;

/// <summary>
/// An enemy; during a neck-break takedown the player's hands go to its two takedown points.
/// </summary>
public class Enemy : MonoBehaviour
{
    public Transform _enemyTakeDownLeftHand;
    public Transform _enemyTakeDownRightHand;
}
