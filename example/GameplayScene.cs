/*
 * Builds the Gameplay scene in code: Load empties the scene, then makes the camera, fifteen level
 * entries with their prefabs in Resources, the game manager, an enemy, the player with its
 * scripts, and a ten-bullet pool. Public fields are set directly and non-public serialized ones
 * through Fill. Nothing runs during Load: the stub PlayerLoop calls Awake and Start on its first
 * Run, after every field is set. Label and Played read results back by object name.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Lays out the Gameplay scene as its scene file would, filling the serialized fields by reflection
/// as the engine does. The example and the tests load the game through it.
/// </summary>
public static class GameplayScene
{
    public const int LevelCount = 15;
    /// <summary>
    /// One-based names: index 0 is "Level1" and index 3 is "Level4", whose clone the tests look for
    /// as "Level4(Clone)".
    /// </summary>
    public static string LevelName(int level) => "Level" + (level + 1);

    public static void Load()
    {
        // Drops every object and pending Invoke from an earlier Load, so each call starts from an
        // empty scene; PlayerPrefs and Time keep their values.
        Application.LoadLevel("Gameplay");
        var camera = Make<Camera>("Main Camera");
        camera.gameObject.tag = "MainCamera";
        // Identity rotation looks along +z, level with the floor, so InputHandler's aim ray never
        // meets the y = 0 plane and the look hit falls back to the point 100 units ahead.
        camera.transform.position = new Vector3(0, 1.5f, -3);

        var levels = new Gamemanager.Levels[LevelCount];
        for (int i = 0; i < LevelCount; i++)
        {
            // An inactive prefab under "Level/LevelN"; Instantiate keeps only its name and place,
            // giving an active "LevelN(Clone)".
            Resources.Add("Level/" + LevelName(i), Placeholder(LevelName(i)));
            // Level i gets 60.5 + 30i seconds (index 3: 150.5), a start point at x = 10i (index 3:
            // 30), alarm loss on indices 2, 5, 8, 11 and 14, and map-mark scale 1 + i/10 (index 3:
            // 1.3).
            levels[i] = new Gamemanager.Levels
            {
                _levelNumber = LevelName(i),
                _timeLimit = 60.5f + 30 * i,
                _gameObjective = $"Get out of cell block {i + 1} before the guards count heads",
                _referencePosition = Point(LevelName(i) + " Start", new Vector3(10 * i, 0, 0)),
                _alarmLose = i % 3 == 2,
                _playerMapMarkScale = new Vector3(1 + i / 10f, 1 + i / 10f, 1),
            };
        }
        var alarm = Make<AudioSource>("Alarm");
        alarm.clip = new AudioClip { name = "Siren" };
        var game = Make<Gamemanager>("Game Manager");
        game.gameplaybutton = new GameObject("Gameplay Buttons");
        game._enemyTakeDownButton = new GameObject("Takedown Button");
        game._classicLockReference = Make<ClassLockPicking>("Classic Lock");
        game._digitalLockReference = Make<DigitalLock>("Digital Lock");
        // Names must match the declared fields exactly, or GetField returns null and SetValue
        // throws. Each Dialogs name gets an inactive "<name> Dialog", so Find sees a dialog only
        // once it is shown. The masks are 256 (bit 8 alone) and -1 (every bit).
        Fill(game, ("_punchButton", new GameObject("Punch Button")), ("_batButton", new GameObject("Bat Button")),
            ("_dialogs", Enum.GetNames(typeof(Gamemanager.Dialogs)).Select(d => Placeholder(d + " Dialog")).ToArray()),
            ("_objectiveText", Make<UILabel>("Objective Text")), ("_notificationText", Make<UILabel>("Notification Text")),
            ("_nextButton", new GameObject("Next Button")), ("_playerMapMark", Point("Player Map Mark", Vector3.zero)),
            ("_enemiesKillCount", Make<UILabel>("Kill Count")), ("_countDownTimerCount", Make<UILabel>("Countdown")),
            ("_loadingScreen", Placeholder("Loading Screen")), ("_buttonClickSound", new AudioClip { name = "Click" }),
            ("_runningSprite", Make<UIButton>("Running Button")), ("_crouchingSprite", Make<UIButton>("Crouching Button")),
            ("_prisonLight", Make<Light>("Prison Light")), ("_alertColor", Color.red), ("_alertIntensityMax", 2f),
            ("_damping", 1.5f), ("_alarmAudioSource", alarm), ("_lockPickingState", (LayerMask)256),
            ("_normalState", (LayerMask)(-1)), ("_levels", levels));

        var enemy = Make<Enemy>("Enemy");
        enemy._enemyTakeDownLeftHand = Point("Takedown Left Hand", new Vector3(-0.2f, 1.5f, 1));
        enemy._enemyTakeDownRightHand = Point("Takedown Right Hand", new Vector3(0.2f, 1.5f, 1));
        enemy._enemyTakeDownRightHand.rotation = Quaternion.LookRotation(new Vector3(-1, 0, 0));

        // StateManager.Awake can still fetch the audio and animation scripts added after it,
        // because Awake runs only at the first PlayerLoop.Run.
        var player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<Animator>();
        player.AddComponent<StateManager>();
        player.AddComponent<InputHandler>()._enemyReference = enemy;
        var audio = player.AddComponent<CharacterAudioManager>();
        // One clip per Effects name, in enum order, so a played clip's name tells which effect it
        // was.
        Fill(audio, ("_audioShots", Clips(Enum.GetNames(typeof(CharacterAudioManager.Effects)))),
            ("_playerFootStepClips", Clips("Step 0", "Step 1", "Step 2", "Step 3")), ("_hitClips", Clips("Hit 0", "Hit 1", "Hit 2")),
            ("_crochingSoundThreshold", 0.5f), ("_walkingSoundThreshold", 0.4f), ("_runningThreshold", 0.3f),
            ("_punchSound", new AudioClip { name = "Punch" }), ("_neckBreakAudioClip", new AudioClip { name = "Neck Break" }));
        audio._generalAudioSource = Make<AudioSource>("General Audio");
        audio._shootingAudioSource = Make<AudioSource>("Shooting Audio");
        audio._footStepsAudioSource = Make<AudioSource>("Footsteps Audio");
        audio._animatorAudioSource = Make<AudioSource>("Animator Audio");
        player.AddComponent<HandleAnimations>();
        var shooting = player.AddComponent<HandleShooting>();
        Fill(shooting, ("_pistolAnimator", Make<Animator>("Pistol")));
        shooting._weaponAnimator = Make<Animator>("Weapon");
        shooting._fireRate = 0.1f;
        shooting._bulletSpawnPoint = Point("Bullet Spawn Point", new Vector3(0.3f, 1.4f, 0.6f));
        shooting._muzzleParticle = Make<ParticleSystem>("Muzzle");
        var ik = player.AddComponent<IkHandler>();
        ik._weaponHolder = Point("Weapon Holder", new Vector3(0.3f, 1.4f, 0.3f));
        ik._leftHandIkTarget = Point("Left Hand IK Target", new Vector3(0.1f, 1.4f, 0.5f));
        ik._rightHandIkTarget = Point("Right Hand IK Target", new Vector3(0.3f, 1.4f, 0.5f));
        // The stub Transform keeps world values only, so this parent is a plain reference and
        // moving it moves no target.
        ik._rightHandIkTarget.parent = Point("Right Hand IK Pivot", new Vector3(0.3f, 1.4f, 0.3f));
        player.AddComponent<PlayerWeaponManager>()._playerWeaponType = PlayerWeaponManager.WeaponType.Gun;

        var bullets = Make<Pool>("Bullets Pool");
        Fill(bullets, ("_prefab", Placeholder("Bullet")), ("_size", 10));
        // Pool.Awake turns the bullet into ten inactive "Bullet(Clone)" copies; the eleventh shot
        // reuses the first.
        Fill(Make<PoolInstanceManager>("Pools"), ("_pools", new[] { bullets }));
    }

    /// <summary>
    /// Find skips inactive objects, so a hidden or missing label throws a NullReferenceException.
    /// </summary>
    public static string Label(string name) => GameObject.Find(name).GetComponent<UILabel>().text;
    public static string[] Played(string source) =>
        GameObject.Find(source).GetComponent<AudioSource>().played.Select(c => c.name).ToArray();

    static T Make<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();
    static Transform Point(string name, Vector3 position)
    {
        var point = new GameObject(name).transform;
        point.position = position;
        return point;
    }
    /// <summary>An inactive blank object: a prefab's placeholder, or a window not yet shown.</summary>
    static GameObject Placeholder(string name)
    {
        // Inactive, so GameObject.Find returns nothing for it until SetActive(true).
        var placeholder = new GameObject(name);
        placeholder.SetActive(false);
        return placeholder;
    }
    static AudioClip[] Clips(params string[] names) => names.Select(n => new AudioClip { name = n }).ToArray();
    /// <summary>
    /// Only non-public instance fields are found, so public fields are assigned directly in Load
    /// instead.
    /// </summary>
    static void Fill(object component, params (string field, object value)[] fields)
    {
        foreach (var (field, value) in fields)
            component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
    }
}
