using UnityEngine;

/// <summary>
/// Makes the scene's pools reachable from any script; the bullets pool comes first.
/// </summary>
public class PoolInstanceManager : MonoBehaviour
{
    public static Pool[] _poolReferences;
    [SerializeField]private Pool[] _pools;

    void Awake()
    {
        _poolReferences = _pools;
    }
}
