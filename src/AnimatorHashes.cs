/*
 * Hashes each animator parameter name once, on first use of the class, so the player scripts pass
 * int ids to the Animator getters and setters; two ids name one parameter only when their strings
 * are equal, so "LeftHandIkWeightHandle" and "LeftHandIKWeight" are separate parameters.
 */
using UnityEngine;

/// <summary>
/// Ids of the animator parameters that the player scripts read and write.
/// </summary>
public static class AnimatorHashes
{
    public static readonly int _reloading = Animator.StringToHash("Reloading");
    public static readonly int _aim = Animator.StringToHash("Aim");
    public static readonly int _forward = Animator.StringToHash("Forward");
    public static readonly int _sideways = Animator.StringToHash("Sideways");
    public static readonly int _reload = Animator.StringToHash("Reload");
    public static readonly int _batCombo = Animator.StringToHash("BatCombo");
    public static readonly int _punchCombo = Animator.StringToHash("PunchCombo");
    public static readonly int _crouching = Animator.StringToHash("Crouching");
    public static readonly int _shoot = Animator.StringToHash("Shoot");
    public static readonly int _leftHandIkWeightHandle = Animator.StringToHash("LeftHandIkWeightHandle");
    public static readonly int _leftHandIKWeight = Animator.StringToHash("LeftHandIKWeight");
    public static readonly int _rightHandIKWeight = Animator.StringToHash("RightHandIKWeight");
}
