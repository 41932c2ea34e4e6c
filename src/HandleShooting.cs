/*
 * Fires the equipped gun from FixedUpdate while StateManager's shoot flag is held, paced by
 * _fireRate. Each shot plays sound and muzzle effects, fires a pooled object from the spawn point
 * toward StateManager's look hit position, and decrements ammo. An empty magazine takes two pulls
 * to reload.
 */
using UnityEngine;

public class HandleShooting : MonoBehaviour
{
    #region Variables

    [SerializeField]private Animator _pistolAnimator;
    [SerializeField] private bool _autoShoot;

    private StateManager _states;
    public Animator _weaponAnimator;
    public float _fireRate;
    public Transform _bulletSpawnPoint;
    public ParticleSystem _muzzleParticle;
    public GameObject _casingPrefab;
    private bool _shoot;
    private bool _dontShoot;
    private bool _emptyGun;
    private float _timer;
    public int _currentBullts = 30;
    public int _magzineSize = 30;

    private Pool _bulletsPool;
    private bool _shot;

    #endregion

    void Start()
    {
        _states = GetComponent<StateManager>();
        _currentBullts = _magzineSize;
        // Uses pool index 0, so PoolInstanceManager must be filled before this Start runs.
        _bulletsPool = PoolInstanceManager._poolReferences[0];
    }
    #region ShootingSystem
    void FixedUpdate()
    {
        if (!_states._gunEquipped )
            return;
        _shoot = _states._shoot;
        if (_shoot)
        {
            // A timer at or below zero means a shot is allowed; releasing the trigger sets it to
            // -1, so the next press fires at once.
            if(_timer<=0)
            {
                _weaponAnimator.SetBool(AnimatorHashes._shoot, false);
                
                if (_currentBullts > 0)
                {
                    _emptyGun = false;
                    _states._audioManager.playGunSound();
                    _muzzleParticle.Play(true);
                    _pistolAnimator.SetTrigger(AnimatorHashes._shoot);
                    shoot();
                    _shot = true;
                    _currentBullts--;
                }
                else
                {
                    // With the magazine empty, the first pull only plays the empty sound. The next
                    // pull after _fireRate starts the reload and refills the ammo immediately, not
                    // when the animation ends.
                    if (_emptyGun)
                    {
                        _states._handleAnim.startReload();
                        _currentBullts = _magzineSize;
                    }
                    else
                    {
                        _states._audioManager.playEffect(CharacterAudioManager.Effects.Empty_Gun);
                        _emptyGun = true;
                    }
                }
                _timer = _fireRate;
            }
            else
            {
                // After a shot the weapon's shoot bool is true for one tick, then false until the
                // next shot.
                if (_shot)
                {
                    _weaponAnimator.SetBool(AnimatorHashes._shoot, true);//ANIMATION
                    _shot = false;
                }
                else
                {
                    _weaponAnimator.SetBool(AnimatorHashes._shoot, false);
                }
                // In FixedUpdate, Time.deltaTime is the fixed step, so a _fireRate of 0.1 with a
                // 0.02 step allows a shot about every six ticks.
                _timer -= Time.deltaTime;
            }
        }
        else
        {
            _timer = -1;
            _weaponAnimator.SetBool(AnimatorHashes._shoot, false);
        }
    }
    void shoot()
    {
        _bulletsPool.firePoolObject(_bulletSpawnPoint.position, _states._lookHitPosition);
    }
    #endregion
}
