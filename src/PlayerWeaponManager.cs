using UnityEngine;

/// <summary>
/// Keeps the player's weapon type and the equipped flags of StateManager in step with it.
/// </summary>
public class PlayerWeaponManager : MonoBehaviour
{
    public static PlayerWeaponManager _instance;
    public enum WeaponType{Fist,Bat,Gun};
    public WeaponType _playerWeaponType;

    void Awake()
    {
        _instance = this;
    }
    void Start()
    {
        stateSetup(_playerWeaponType);
    }
    public void stateSetup(WeaponType _weaponType)
    {
        StateManager _states = GetComponent<StateManager>();
        _states._fistEquipped = _weaponType == WeaponType.Fist;
        _states._batEquipped = _weaponType == WeaponType.Bat;
        _states._gunEquipped = _weaponType == WeaponType.Gun;
    }
}
