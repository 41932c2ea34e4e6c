using UnityEngine;

/// <summary>
/// The player's movement loop: copies input into StateManager, aims along the main camera, checks
/// the ground and steps the footstep sounds once per physics step.
/// </summary>
public class InputHandler : MonoBehaviour
{
    /// <summary>
    /// The enemy within reach of a takedown; the scene hands it in, nothing here detects enemies.
    /// </summary>
    public Enemy _enemyReference;
    [SerializeField]private float _aimDistance = 100;
    [SerializeField]private float _groundCheckDistance = 0.2f;

    private StateManager _states;

    void Start()
    {
        _states = GetComponent<StateManager>();
    }
    void FixedUpdate()
    {
        _states._horizontal = Input.GetAxis("Horizontal");
        _states._vertical = Input.GetAxis("Vertical");
        _states._aiming = Input.GetButton("Fire2");
        _states._shoot = Input.GetButton("Fire1");

        RaycastHit _hit;
        Transform _camera = Camera.main.transform;
        _states._lookPosition = _camera.position + _camera.forward * _aimDistance;
        _states._lookHitPosition = Physics.Raycast(_camera.position, _camera.forward, out _hit, _aimDistance) ? _hit.point : _states._lookPosition;
        // The ray starts half the check distance above the feet.
        _states._onGround = Physics.Raycast(transform.position + Vector3.up * (_groundCheckDistance / 2), Vector3.down, out _hit, _groundCheckDistance);

        if (_states._horizontal != 0 || _states._vertical != 0)
            _states._audioManager.footStepsSoundManager();
    }
}
