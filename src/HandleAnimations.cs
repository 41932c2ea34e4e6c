/*
 * Drives the character Animator each frame from StateManager flags. It reads the fighting and
 * reloading state back from the Animator, pushes the aim and crouch flags into it, and feeds
 * movement values into the forward and sideways parameters. It also offers triggers for reload and
 * the melee combos, plus a static _instance set in Start for other scripts such as the game
 * manager.
 */
using UnityEngine;
public class HandleAnimations : MonoBehaviour
{
    #region Variables
    private Animator _anim;
    [HideInInspector]
    public  AnimatorStateInfo _currentBaseState;
    private StateManager _states;
    private Vector3 _lookDirection;

    public static HandleAnimations _instance;
    private InputHandler _localInputHandle;
 
    #endregion

    void Start()
    {
        setClassInstance();
        _states = GetComponent<StateManager>();
        setupAnimator();
     
    }
    #region Animation_System
    void Update()
    {
        _currentBaseState = _anim.GetCurrentAnimatorStateInfo(0);
        AnimatorStateInfo _animStateInfo = _anim.GetCurrentAnimatorStateInfo(3);
        // On layer 3, state names "1", "2" and "3" mark a combo in progress and set the fighting
        // flag.
        if (_animStateInfo.IsName("1") || _animStateInfo.IsName("2") || _animStateInfo.IsName("3"))
            _states._fighting = true;
        else
            _states._fighting = false;
        handleCrouching();
        // Reloading is read from the Animator bool, not set here, so it follows the animation.
        _states._reloading = _anim.GetBool(AnimatorHashes._reloading);
        _anim.SetBool( AnimatorHashes._aim, _states._aiming);
        if (!_states._canRun)
        {
            // Free-movement mode passes the raw input axes with 0.1 s damping.
            _anim.SetFloat(AnimatorHashes._forward, _states._vertical, 0.1f, Time.deltaTime);
            _anim.SetFloat(AnimatorHashes._sideways, _states._horizontal, 0.1f, Time.deltaTime);
        }
        else
        {
            // During a combo the forward parameter keeps its last value.
            if (_states._fighting)
                return;
            float _value = Mathf.Abs(_states._horizontal) + Mathf.Abs(_states._vertical);
            // Any input becomes a fixed speed: 0.5 when walking or aiming, 1 otherwise. Axes of
            // 0.3 and 0.2 while running give 1, and no input gives 0.
            _value = _value > 0 ? (_states._walk || _states._aiming ? 0.5f : 1f) : _value;
            _anim.SetFloat(AnimatorHashes._forward, _value, 0.1f, Time.deltaTime);
        }
    }
    #endregion
    #region Animator Setup
    void setupAnimator()
    {
        _anim = GetComponent<Animator>();
    }
    #endregion
    public void startReload()
    {
        // Ignored while already reloading, so repeated calls neither restart the trigger nor
        // replay the sound.
        if (!_states._reloading)
        {
            _anim.SetTrigger(AnimatorHashes._reload);
            _states._audioManager.playEffect(CharacterAudioManager.Effects.ReloadGun);
        }
    }
    public void handleWeapons()
    {
        // No melee while crouching or during a takedown; the bat wins over the fist when both
        // flags are set.
        if (_states._crouching ||_states._takingDown)
            return;
        if (_states._batEquipped)
        {
           _anim.SetTrigger(AnimatorHashes._batCombo);
        }
        else if (_states._fistEquipped)
        {
            _anim.SetTrigger(AnimatorHashes._punchCombo);
        }
    }
   public void handleCrouching()
   {
        // Writes the bool only when it differs from the Animator's current value.
        if (_states._crouching && !_anim.GetBool(AnimatorHashes._crouching))
            _anim.SetBool(AnimatorHashes._crouching, _states._crouching);
        else if (!_states._crouching && _anim.GetBool(AnimatorHashes._crouching))
            _anim.SetBool(AnimatorHashes._crouching, _states._crouching);
   }
    void setClassInstance()
    {
        _instance = this;
    }
}
