/*
 * Shares the player's input and mode flags as public fields: InputHandler rewrites the input, look
 * and ground fields every physics step, PlayerWeaponManager sets the equipped flags, and Awake
 * stores the latest woken instance in _instance and fetches the audio and animation scripts on the
 * same object.
 */
using UnityEngine;

/// <summary>
/// The player's input and state flags, shared by the other player scripts.
/// </summary>
public class StateManager : MonoBehaviour
{
    public static StateManager _instance;

    public bool _onGround;
    public bool _crouching;
    public bool _walk;
    public bool _fighting;
    public bool _reloading;
    public bool _aiming;
    public bool _canRun = true;
    public bool _takingDown;
    public bool _batEquipped;
    public bool _fistEquipped;
    public bool _gunEquipped;
    public bool _shoot;
    public float _horizontal;
    public float _vertical;
    public Vector3 _lookPosition;
    public Vector3 _lookHitPosition;

    [HideInInspector]public CharacterAudioManager _audioManager;
    [HideInInspector]public HandleAnimations _handleAnim;

    void Awake()
    {
        _instance = this;
        _audioManager = GetComponent<CharacterAudioManager>();
        _handleAnim = GetComponent<HandleAnimations>();
    }
}
