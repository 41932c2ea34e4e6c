/*
 * Blends the character's look-at and hand IK toward the aim point while a gun is equipped. During
 * a "Break Neck" takedown it instead pins both hands to the enemy's takedown transforms. Update
 * computes target weights from StateManager flags and moves a private aim helper toward the look
 * position; OnAnimatorIK then applies those weights and targets to the Animator. The takedown
 * branch also sets StateManager's _takingDown, which HandleAnimations reads to block melee.
 * Animator, StateManager, HandleAnimations and InputHandler must sit on the same object.
 */
using UnityEngine;

public class IkHandler : MonoBehaviour
{
    #region Variables
    private Animator _anim;
    private StateManager _states;
    private float _targetWeight;

    public float _lookWeight = 1;
    public float _bodyWeight = 0.8f;
    public float _headWeight = 1;
    public float _clampWeight = 1;

    public Transform _weaponHolder;
    public Transform _rightShoulder;
    public Transform _overrideLookTarget;
    public Transform _rightHandIkTarget;
    public float _rightHandIkWeight;
    public Transform _leftHandIkTarget;
    public float _leftHandIkWeight;

    private Transform _aimHelper;
    private HandleAnimations _localAnimationsHandler;
    private InputHandler _localIputHandler;
    #endregion
    void Start()
    {
        // The aim helper is a new empty scene object that trails the look position, smoothing
        // where the weapon points.
        _aimHelper = new GameObject().transform;
        _anim = GetComponent<Animator>();
        _states = GetComponent<StateManager>();
        _localAnimationsHandler = GetComponent<HandleAnimations>();
        _localIputHandler = GetComponent<InputHandler>();
    }
    #region Equipped Weapon Handle
    void Update()
    {
        // Skipped when no gun is equipped and during the takedown state, which OnAnimatorIK
        // handles instead.
        if (!_states._gunEquipped ||_localAnimationsHandler._currentBaseState.IsName("Break Neck") )
            return;
        // The shoulder bone is fetched on the first frame; from the next frame on, the weapon
        // holder follows it.
        if (_rightShoulder == null)
            _rightShoulder = _anim.GetBoneTransform(HumanBodyBones.RightShoulder);
        else
            _weaponHolder.position = _rightShoulder.position;
        if (_states._aiming && !_states._reloading)
        { 
            Vector3 _playerToWeapon = _aimHelper.position - transform.position;
            // Aim IK is enabled only while the aim helper lies less than 90 degrees from the
            // character's forward; once it falls behind, the weight drops to 0.
            float _lookAngle = Vector3.Angle(transform.forward, _playerToWeapon);
            if (_lookAngle < 90)
                _targetWeight = 1;
            else
                _targetWeight = 0;
        }
        else
            _targetWeight = 0;
        // The weight eases in slowly while aiming (rate 5) and falls fast otherwise (rate 30); at
        // 60 fps, aiming closes about 8% of the remaining gap per frame.
        float _smooth = _states._aiming ? 5 : 30;
        _lookWeight = Mathf.Lerp(_lookWeight, _targetWeight, Time.deltaTime * _smooth);
        _rightHandIkWeight = _lookWeight;
       float _target = _states._aiming ? 1 : 0;
        // When not reloading, the left hand weight is 1 while aiming or 0 otherwise, minus the
        // Animator curve; a curve of 0.3 while aiming gives 0.7. Reloading forces it to 0.
        if(!_states._reloading)
            _leftHandIkWeight = _target- _anim.GetFloat(AnimatorHashes._leftHandIkWeightHandle);
        else
            _leftHandIkWeight = 0;
        handleShoulderRotation();
    }
    void handleShoulderRotation()
    {
        // The helper moves a fraction Time.deltaTime*5 of the way each frame, so the weapon and
        // right hand turn gradually toward a new target.
        _aimHelper.position = Vector3.Lerp(_aimHelper.position, _states._lookPosition,Time.deltaTime*5);
        _weaponHolder.LookAt(_aimHelper.position);
        // Turns the right hand target's parent so the hand target swings with the aim.
        _rightHandIkTarget.parent.transform.LookAt(_aimHelper.position);
    }
   
    void OnAnimatorIK()
    {
        if (!_states._gunEquipped)
        {
            // During the takedown, hand weights come from Animator curves and both hands track the
            // enemy reference held by InputHandler, which must be set while this state plays.
            if (_localAnimationsHandler._currentBaseState.IsName("Break Neck"))
            {
                _states._takingDown = true;
                float _leftValue = _anim.GetFloat(AnimatorHashes._leftHandIKWeight);
                float _rightValue = _anim.GetFloat(AnimatorHashes._rightHandIKWeight);
                _anim.SetIKPositionWeight(AvatarIKGoal.LeftHand, _leftValue);
                _anim.SetIKPosition(AvatarIKGoal.LeftHand, _localIputHandler._enemyReference._enemyTakeDownLeftHand.position);
                _anim.SetIKRotationWeight(AvatarIKGoal.LeftHand, _leftValue);
                _anim.SetIKRotation(AvatarIKGoal.LeftHand, _localIputHandler._enemyReference._enemyTakeDownLeftHand.rotation);
                _anim.SetIKPositionWeight(AvatarIKGoal.RightHand, _rightValue);
                _anim.SetIKPosition(AvatarIKGoal.RightHand, _localIputHandler._enemyReference._enemyTakeDownRightHand.position);
                _anim.SetIKRotationWeight(AvatarIKGoal.RightHand, _rightValue);
                _anim.SetIKRotation(AvatarIKGoal.RightHand, _localIputHandler._enemyReference._enemyTakeDownRightHand.rotation);
            }
            else
                _states._takingDown = false;
            return;
        }

        // The eye weight reuses _headWeight.
        _anim.SetLookAtWeight(_lookWeight, _bodyWeight, _headWeight, _headWeight, _clampWeight);

        // An assigned override target replaces the state's look position.
        _anim.SetLookAtPosition(_overrideLookTarget != null ? _overrideLookTarget.position : _states._lookPosition);
        // Hand IK is applied only for targets that are assigned.
        if (_leftHandIkTarget)
        {
            _anim.SetIKPositionWeight(AvatarIKGoal.LeftHand, _leftHandIkWeight);
            _anim.SetIKPosition(AvatarIKGoal.LeftHand, _leftHandIkTarget.position);
            _anim.SetIKRotationWeight(AvatarIKGoal.LeftHand, _leftHandIkWeight);
            _anim.SetIKRotation(AvatarIKGoal.LeftHand, _leftHandIkTarget.rotation);
        }
        if (_rightHandIkTarget)
        {
            _anim.SetIKPositionWeight(AvatarIKGoal.RightHand, _rightHandIkWeight);
            _anim.SetIKPosition(AvatarIKGoal.RightHand, _rightHandIkTarget.position);
            _anim.SetIKRotationWeight(AvatarIKGoal.RightHand, _rightHandIkWeight);
            _anim.SetIKRotation(AvatarIKGoal.RightHand, _rightHandIkTarget.rotation);

        }


    }
    #endregion
}
