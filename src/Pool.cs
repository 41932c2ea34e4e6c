using UnityEngine;

/// <summary>
/// Inactive copies of a prefab, made at Awake and handed out in turn.
/// </summary>
public class Pool : MonoBehaviour
{
    [SerializeField]private GameObject _prefab;
    [SerializeField]private int _size;
    private GameObject[] _objects;
    private int _next;

    void Awake()
    {
        _objects = new GameObject[_size];
        for (int i = 0; i < _size; i++)
        {
            _objects[i] = Instantiate(_prefab, Vector3.zero, Quaternion.identity) as GameObject;
            _objects[i].SetActive(false);
        }
    }
    /// <summary>
    /// Takes the next copy in turn, places it at _position facing _target and activates it.
    /// </summary>
    public void firePoolObject(Vector3 _position, Vector3 _target)
    {
        GameObject _object = _objects[_next];
        _next = (_next + 1) % _objects.Length;
        _object.transform.position = _position;
        _object.transform.LookAt(_target);
        _object.SetActive(true);
    }
}
