// Stand-in for the Unity engine: the members that the game's scripts call, with the engine's names
// and meaning. Members marked "Host extra" have no engine twin: they do what the engine's frame
// loop, the editor's scene and assets, or a device would do, and only the example and tests call
// them. Nothing is rendered; the one collider is the floor plane y = 0.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) => this.header = header;
    }

    public class Object
    {
        public string name { get; set; }
        /// <summary>
        /// Only a null test here; in Unity a destroyed object also converts to false.
        /// </summary>
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null);

        /// <summary>Copies a placeholder object; only its name and place are kept.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // The copy is active even when the original is inactive, while Unity copies the
            // original's active state.
            var copy = new GameObject(original.name + "(Clone)");
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new();
        internal readonly List<Component> components = new();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }
        public void SetActive(bool value) => activeSelf = value;
        public T AddComponent<T>() where T : Component, new()
        {
            // Awake waits for the next PlayerLoop.Run here; Unity calls it inside AddComponent on
            // an active object.
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// A tag matching nothing gives null here, while Unity throws for a tag not defined in the
        /// project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => scene.FirstOrDefault(o => o.activeSelf && o.tag == tag);
        /// <summary>
        /// Whole names only; Unity also accepts slash-separated paths.
        /// </summary>
        public static GameObject Find(string name) => scene.FirstOrDefault(o => o.activeSelf && o.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    /// <summary>World values only: moving a parent moves no child.</summary>
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new(1, 1, 1);
        public Transform parent;
        public Vector3 forward => rotation * Vector3.forward;
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
    }

    public class MonoBehaviour : Component
    {
        /// <summary>Calls the method by name after that many seconds of scaled game time.</summary>
        public void Invoke(string methodName, float time) => PlayerLoop.invokes.Add((this, methodName, Time.time + time));
        public static void print(object message) => Console.WriteLine(message);
    }

    /// <summary>Host extra: the engine's frame loop over the scene's active objects.</summary>
    public static class PlayerLoop
    {
        internal static readonly List<(Component target, string method, float due)> invokes = new();
        static readonly HashSet<Component> awoken = new(), started = new();

        public static void Run(int frames)
        {
            for (int frame = 0; frame < frames; frame++)
            {
                Call("Awake", awoken);
                Call("Start", started);
                // One FixedUpdate per frame here; Unity steps fixed updates by scaled time, so
                // time scales other than 0 and 1 give other counts.
                if (Time.timeScale != 0)
                    Call("FixedUpdate");
                Call("Update");
                Call("OnAnimatorIK", animatorsOnly: true);
                Time.time += Time.deltaTime;
                foreach (var due in invokes.Where(i => i.due <= Time.time).ToList())
                {
                    invokes.Remove(due);
                    Send(due.target, due.method);
                }
            }
        }
        static void Call(string method, HashSet<Component> once = null, bool animatorsOnly = false)
        {
            foreach (var o in GameObject.scene.ToList())
                if (o.activeSelf && (!animatorsOnly || o.GetComponent<Animator>()))
                    foreach (var component in o.components.ToList())
                        if (once == null || once.Add(component))
                            Send(component, method);
        }
        static void Send(Component target, string method) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => new(0, 0, 0);
        public static Vector3 up => new(0, 1, 0);
        public static Vector3 down => new(0, -1, 0);
        public static Vector3 forward => new(0, 0, 1);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new(a.x / d, a.y / d, a.z / d);
        /// <summary>Degrees between two directions; 0 when either is zero.</summary>
        public static float Angle(Vector3 from, Vector3 to)
        {
            float lengths = from.magnitude * to.magnitude;
            if (lengths < 1e-15f)
                return 0;
            float cos = (from.x * to.x + from.y * to.y + from.z * to.z) / lengths;
            return MathF.Acos(Math.Clamp(cos, -1f, 1f)) * 180 / MathF.PI;
        }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public record struct Quaternion(float x, float y, float z, float w)
    {
        public static Quaternion identity => new(0, 0, 0, 1);
        /// <summary>Turns forward onto the direction with world up kept up: yaw about y after pitch about x.</summary>
        public static Quaternion LookRotation(Vector3 forward)
        {
            if (forward.magnitude < 1e-5f)
                return identity;
            Vector3 f = forward.normalized;
            float yaw = MathF.Atan2(f.x, f.z) / 2, pitch = -MathF.Asin(f.y) / 2;
            return new(MathF.Cos(yaw) * MathF.Sin(pitch), MathF.Sin(yaw) * MathF.Cos(pitch),
                -MathF.Sin(yaw) * MathF.Sin(pitch), MathF.Cos(yaw) * MathF.Cos(pitch));
        }
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var axis = new Vector3(q.x, q.y, q.z);
            Vector3 t = Cross(axis, v) * 2;
            return v + t * q.w + Cross(axis, t);
        }
        static Vector3 Cross(Vector3 a, Vector3 b) => new(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color red => new(1, 0, 0, 1);
        public static Color white => new(1, 1, 1, 1);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
        /// <summary>
        /// For negative t the C# remainder stays negative: t = -0.5, length 1 gives -0.5 here,
        /// where Unity first wraps t into 0 to 2 and gives 0.5.
        /// </summary>
        public static float PingPong(float t, float length)
        {
            t %= 2 * length;
            return length - Math.Abs(t - length);
        }
    }

    public static class Random
    {
        static readonly System.Random generator = new();
        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int min, int max) => generator.Next(min, max);
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>One frame is 0.02 seconds of game time, scaled.</summary>
        public static float deltaTime => 0.02f * timeScale;
        public static float time { get; internal set; }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new();
        public static int GetInt(string key, int defaultValue) => ints.GetValueOrDefault(key, defaultValue);
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new();
        public static Object Load(string path) => assets.GetValueOrDefault(path);
        /// <summary>Host extra: puts an asset where the project's Resources folder holds it.</summary>
        public static void Add(string path, Object asset) => assets[path] = asset;
    }

    public static class Application
    {
        public static string loadedLevelName { get; private set; }
        /// <summary>Unloads the scene's objects and pending Invokes; the host lays out the next scene.</summary>
        public static void LoadLevel(string name)
        {
            // Objects are simply dropped, with no OnDestroy calls, unlike Unity, which destroys
            // them.
            GameObject.scene.Clear();
            PlayerLoop.invokes.Clear();
            loadedLevelName = name;
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        /// <summary>Host extra: what the speaker played, in order.</summary>
        public readonly List<AudioClip> played = new();
        public void PlayOneShot(AudioClip clip) => played.Add(clip);
        public void Play() => played.Add(clip);
    }

    public class Light : Component
    {
        public float intensity = 1;
        public Color color = Color.white;
    }

    public class Camera : Component
    {
        public int cullingMask = -1;
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// The argument is ignored and isPlaying never turns false, while a non-looping Unity
        /// system stops after its duration.
        /// </summary>
        public void Play(bool withChildren) => isPlaying = true;
    }

    public enum HumanBodyBones { RightShoulder }
    public enum AvatarIKGoal { LeftHand, RightHand }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) => this.state = state;
        public bool IsName(string name) => state == name;
    }

    /// <summary>Parameters, one state per layer, IK goals and bones; nothing is animated.</summary>
    public class Animator : Component
    {
        readonly Dictionary<int, float> floats = new();
        readonly Dictionary<int, bool> bools = new();
        readonly Dictionary<int, string> states = new();
        readonly Dictionary<AvatarIKGoal, Vector3> ikPositions = new();
        readonly Dictionary<AvatarIKGoal, Quaternion> ikRotations = new();
        readonly Dictionary<(AvatarIKGoal, bool rotation), float> ikWeights = new();
        readonly Dictionary<HumanBodyBones, Transform> bones = new();

        /// <summary>
        /// string.GetHashCode is randomized per .NET process, so ids match within a run but not
        /// across runs, unlike Unity's fixed hash.
        /// </summary>
        public static int StringToHash(string name) => name.GetHashCode();
        public float GetFloat(int id) => floats.GetValueOrDefault(id);
        public void SetFloat(int id, float value) => floats[id] = value;
        /// <summary>Moves the parameter toward the value by deltaTime / dampTime of the way left.</summary>
        public void SetFloat(int id, float value, float dampTime, float deltaTime) =>
            floats[id] = Mathf.Lerp(GetFloat(id), value, deltaTime / dampTime);
        public bool GetBool(int id) => bools.GetValueOrDefault(id);
        public void SetBool(int id, bool value) => bools[id] = value;
        /// <summary>The trigger stays set: no transition here consumes it.</summary>
        public void SetTrigger(int id) => bools[id] = true;
        /// <summary>
        /// Before any Play the state name is null, so IsName is false for every name, where Unity
        /// reports the layer's default state.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new(states.GetValueOrDefault(layerIndex));
        public void Play(string stateName, int layer) => states[layer] = stateName;

        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) => ikPositions[goal] = goalPosition;
        public Vector3 GetIKPosition(AvatarIKGoal goal) => ikPositions.GetValueOrDefault(goal);
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) => ikRotations[goal] = goalRotation;
        public Quaternion GetIKRotation(AvatarIKGoal goal) => ikRotations.GetValueOrDefault(goal, Quaternion.identity);
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) => ikWeights[(goal, false)] = value;
        public float GetIKPositionWeight(AvatarIKGoal goal) => ikWeights.GetValueOrDefault((goal, false));
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) => ikWeights[(goal, true)] = value;
        public float GetIKRotationWeight(AvatarIKGoal goal) => ikWeights.GetValueOrDefault((goal, true));

        /// <summary>Host extra: the look-at as last set, which the engine would pose the head and body to.</summary>
        public float lookAtWeight { get; private set; }
        public Vector3 lookAtPosition { get; private set; }
        /// <summary>
        /// Only the overall weight is kept; the body, head, eyes and clamp weights are ignored.
        /// </summary>
        public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight, float clampWeight) => lookAtWeight = weight;
        public void SetLookAtPosition(Vector3 lookAtPosition) => this.lookAtPosition = lookAtPosition;

        /// <summary>
        /// A bone not yet asked for gets a new GameObject at the origin, added to the scene; Unity
        /// returns null for a bone the avatar lacks.
        /// </summary>
        public Transform GetBoneTransform(HumanBodyBones bone) =>
            bones.TryGetValue(bone, out var found) ? found : bones[bone] = new GameObject(bone.ToString()).transform;
    }

    public static class Input
    {
        static readonly Dictionary<string, float> values = new();
        /// <summary>
        /// A name never set reads as 0, while Unity throws for one missing from the input settings.
        /// </summary>
        public static float GetAxis(string axisName) => values.GetValueOrDefault(axisName);
        public static bool GetButton(string buttonName) => values.GetValueOrDefault(buttonName) != 0;
        public static void ResetInputAxes() => values.Clear();
        /// <summary>Host extra: the device.</summary>
        public static void SetAxis(string axisName, float value) => values[axisName] = value;
        /// <summary>Host extra: the device.</summary>
        public static void SetButton(string buttonName, bool down) => values[buttonName] = down ? 1 : 0;
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class Physics
    {
        /// <summary>Casts against the one collider here, the floor plane y = 0.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            Vector3 d = direction.normalized;
            float distance = d.y < 0 ? origin.y / -d.y : -1;
            bool hit = distance >= 0 && distance <= maxDistance;
            hitInfo = hit ? new RaycastHit { point = origin + d * distance } : default;
            return hit;
        }
    }
}
