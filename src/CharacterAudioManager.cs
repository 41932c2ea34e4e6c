/*
 * Plays character sounds through four separate AudioSources: gun effects picked from _audioShots
 * by the Effects enum, punch, neck-break and random hit clips, and footsteps paced by a counter.
 * Footstep pacing needs footStepsSoundManager to be called repeatedly, and the StateManager on the
 * same object supplies the ground, crouch and walk flags. Start must run first, because it fetches
 * that StateManager.
 */
using UnityEngine;

public class CharacterAudioManager : MonoBehaviour
{
    [SerializeField]private AudioClip[] _audioShots;
    [SerializeField]private AudioClip[] _playerFootStepClips;
    [SerializeField]private AudioClip[] _hitClips;
    [SerializeField]private float _crochingSoundThreshold;
    [SerializeField]private float _walkingSoundThreshold;
    [SerializeField]private float _runningThreshold;
    [SerializeField]private AudioClip _punchSound;
    [SerializeField]private AudioClip _neckBreakAudioClip;

    public AudioSource _generalAudioSource;
    public AudioSource _shootingAudioSource;
    public AudioSource _footStepsAudioSource;
    public AudioSource _animatorAudioSource;

    [HideInInspector]public bool _aimingAudioPlayed;
     
    /// <summary>
    /// Start copies the animator source here so other code can reach it without a reference to this
    /// component; when several instances exist, the last one to start wins.
    /// </summary>
    public static AudioSource _playAnimatorAudioSourceInstance;
    StateManager _localStates;
    float _localLengthCount;
    int _localFootStepIndex;
   /// <summary>
   /// The values double as indices into _audioShots, so that array must hold its clips in this
   /// order; Shoot, for example, reads element 3.
   /// </summary>
   public enum Effects{Empty_Gun=0,ReloadGun=1,Aim=2,Shoot=3};
	
    void Start()
    {
        _playAnimatorAudioSourceInstance = _animatorAudioSource;
        _localStates = GetComponent<StateManager>();
    }
    public void playGunSound()
    {
        _shootingAudioSource.PlayOneShot(_audioShots[(int)Effects.Shoot]);
    }
    public void playEffect(Effects _effect)
    {
        _generalAudioSource.PlayOneShot(_audioShots[(int)_effect]);
    }
    /// <summary>
    /// Only a positive value plays the punch; zero or a negative value does nothing.
    /// </summary>
    public void PlaySound(int _val)//punch sound
    {
        if (_val > 0)
            _animatorAudioSource.PlayOneShot(_punchSound);
    }
    /// <summary>
    /// Must be called once per step of the movement loop: each call adds 0.01 to the step counter,
    /// so a threshold of 0.3 plays a step every 31 calls (float sums of 0.01 stay under 0.3 at 30).
    /// </summary>
    public void footStepsSoundManager()
    {
        _localLengthCount += 0.01f;
        // The counter keeps growing while the character is airborne, so the first step after
        // landing can play at once.
        if (_localStates._onGround)
        {
            if (_localStates._crouching)
                playFootStepSound(_crochingSoundThreshold);
            else if (_localStates._walk)
                playFootStepSound(_walkingSoundThreshold);
            else
                playFootStepSound(_runningThreshold);
        }
    }
    void playFootStepSound(float _soundThreshHold)
    {
        if (_localLengthCount >= _soundThreshHold)
        {
            _footStepsAudioSource.PlayOneShot(_playerFootStepClips[_localFootStepIndex]);
            // Steps through the footstep clips in order and wraps to 0; with 3 clips the index
            // goes 0, 1, 2, 0.
            _localFootStepIndex = _localFootStepIndex + 1 >= _playerFootStepClips.Length ? 0 : _localFootStepIndex + 1;
            _localLengthCount = 0;
        }
    }
    public void NeckBreak()
    {
        _generalAudioSource.PlayOneShot(_neckBreakAudioClip);
    }
    public void playHitClips()
    {
        // Random.Range with int arguments excludes the upper bound, so every index in the array
        // can be picked.
        _generalAudioSource.PlayOneShot(_hitClips[Random.Range(0, _hitClips.Length)]);
    }
}
