/*
 * Runs one gameplay level. Awake reads the current level index from PlayerPrefs, places the player
 * at that level's reference transform, shows its objective with time frozen and instantiates the
 * level prefab from Resources. Each frame it counts the level timer down and, once the alarm is
 * raised, pulses the prison light. A win or loss goes through OnGameDecision, which freezes time,
 * shows a dialog, updates saved progress and acts only once. The remaining public methods are UI
 * handlers that toggle player state through static singletons, pause or resume with
 * Time.timeScale, and load other scenes.
 */
using UnityEngine;
using System;

public class Gamemanager : MonoBehaviour
{
    #region Variables
    /// <summary>
    /// Serializable so each entry can be edited in the inspector; _levels is indexed by the saved
    /// "Level" value.
    /// </summary>
    [Serializable]
    public class Levels
    {
        public string _levelNumber;
        public float _timeLimit;
        public string _gameObjective;
        public Transform _referencePosition;
        public bool _alarmLose;
        public  Vector3 _playerMapMarkScale;
    }

    /// <summary>
    /// Set once a win or loss is decided; it stops the countdown and blocks any later decision.
    /// </summary>
    private bool _gameDecision;
    /// <summary>
    /// True while the lock-picking view is active, which freezes the countdown.
    /// </summary>
    private bool _pickingLock;

    public static bool _nextLevel;


    [HeaderAttribute("General Interface Reference's")]
    [SerializeField]private GameObject _punchButton;
    [SerializeField]private GameObject _batButton;
    [SerializeField]private GameObject[] _dialogs;
    [SerializeField]private UILabel _objectiveText;
    [SerializeField]private UILabel _notificationText;
    [SerializeField]private GameObject _nextButton;
    [SerializeField]private Transform _playerMapMark;
    public GameObject _enemyTakeDownButton;
    [SerializeField]private UILabel _enemiesKillCount;
    [SerializeField]private UILabel _countDownTimerCount;
    float _timer = 2023;
    [SerializeField]private GameObject _loadingScreen;
    [SerializeField]private AudioClip _buttonClickSound;
    [SerializeField]private UIButton _runningSprite;
    [SerializeField]private UIButton _crouchingSprite;
    public ClassLockPicking _classicLockReference;
    public DigitalLock _digitalLockReference;

    [HeaderAttribute("Prison Alarm Lightning&Settings")]
    [SerializeField]private Light _prisonLight;
    [SerializeField]private Color _alertColor;
    [SerializeField]
    private float _alertIntensityMax;
    [SerializeField]private float _damping;
    [SerializeField]private AudioSource _alarmAudioSource;
    /// <summary>
    /// Static, so the value outlives a scene load; initializeLevel resets it to false at the start
    /// of every level.
    /// </summary>
    public static bool _alarmStatus = false;
    public GameObject gameplaybutton;

    private AudioSource _uiAudioSource;

    [HeaderAttribute("Main Camera Settings")]
    [SerializeField]private LayerMask _lockPickingState;
    [SerializeField]private LayerMask _normalState;
    private Camera _mainCamera;

    [HeaderAttribute("Gameplay Levels")]
    [SerializeField]private Levels[] _levels;

    /// <summary>
    /// Set in Awake by getReferences so other scripts can reach the manager.
    /// </summary>
    public  static Gamemanager _gameManagerInstance;
    public static Transform _playerTransform;

    [HideInInspector]
    public bool _loseOnAlarm;
    private bool _alarmLoseMessage;
    private bool _camLose;
    /// <summary>
    /// Dialog values index _dialogs, so that array must follow this order; Notification, for
    /// example, uses element 4.
    /// </summary>
    public enum Dialogs{Pause,Win,Lose,Objective,Notification};
    public enum GameStates{Win,Lose}
    #endregion
    #region Loading&Initialization
    void Awake()
    {
        // Restores normal time in case the scene was loaded while a pause, win or loss had it
        // frozen.
        Time.timeScale = 1;
        getReferences();
        initializeLevel();
    }
    private void initializeLevel()
    {
        // The Next button is hidden once the saved level index is 14 or more.
        _nextButton.SetActive(PlayerPrefs.GetInt("Level", 0) >= 14 ? false : true);
        _alarmStatus = false;
        int _currLevel = PlayerPrefs.GetInt("Level", 0);
        // The saved level index must be lower than _levels.Length.
        Levels _localLevel = _levels[_currLevel];
        _playerMapMark.transform.localScale = _localLevel._playerMapMarkScale;
        _loseOnAlarm = _localLevel._alarmLose;
        // getReferences must run before this, because it is what finds _playerTransform.
        _playerTransform.position = _localLevel._referencePosition.position;
        _playerTransform.rotation = _localLevel._referencePosition.rotation;
            // Pauses the game until OnObjectiveOK and shows the level's objective.
            displayObjectiveDialog(_localLevel._gameObjective);
     
        
        _timer = _localLevel._timeLimit;
        // The prefab is looked up by the level's _levelNumber string under the Resources "Level"
        // folder.
        GameObject _loadedLevel = Resources.Load("Level/" + _localLevel._levelNumber) as GameObject;
        Instantiate(_loadedLevel, Vector3.zero, Quaternion.identity);
 }
    #endregion
    #region Default
    void Start()
    {
       
        // The UI AudioSource is added at runtime, not assigned in the inspector.
        _uiAudioSource = gameObject.AddComponent<AudioSource>();
        _mainCamera = Camera.main;
    }
    void Update()
    {
        handlePrisonAlertLightning();
        countdownTimer();
    }
    #endregion

    #region Dialogs
    public void displayObjectiveDialog(string _text)
    {
        // A timeScale of 0 freezes code driven by Time.deltaTime, the countdown included; the
        // matching OK handler restores it to 1.
        Time.timeScale = 0;
        _objectiveText.text = _text;
        DialogWindow(Dialogs.Objective, true);
    }
    public void displayNotificaitonDialog(string _text)
    {
        Time.timeScale = 0;
        _notificationText.text = _text;
        DialogWindow(Dialogs.Notification, true);
    }


    #endregion

    #region Timer
    void countdownTimer()
    {
        if (_gameDecision ||_pickingLock)
            return;
        // The subtraction updates _timer before the cast, and the cast truncates toward zero:
        // 120.7 minus 0.02 gives 120.68, which shows as "120".
        int totalSeconds = (int)(_timer -= Time.deltaTime);
        // "D3" pads to three digits, so 45 shows as "045". Once less than one second remains, the
        // value truncates to 0 and the level is lost.
        if (totalSeconds > 0)
            _countDownTimerCount.text = totalSeconds.ToString("D3");
        else
        {
            _countDownTimerCount.text = "000";
            OnGameDecision(GameStates.Lose);
        }
    }
    #endregion
    #region Dialog Logic
    public void OnObjectiveOK()
    
    {
        Time.timeScale = 1;
        _uiAudioSource.PlayOneShot(_buttonClickSound);

        DialogWindow(Dialogs.Objective, false);
    }
    public void OnNotificationOK()
    {
        Time.timeScale = 1;
        _uiAudioSource.PlayOneShot(_buttonClickSound);
        DialogWindow(Dialogs.Notification, false);
    }
    public void OnGameDecision(GameStates _state)
    {
        // Only the first decision counts; later calls, such as the delayed loseGame after a win,
        // return here.
        if (_gameDecision)
            return;
        if (_state == GameStates.Win)
        {
            Time.timeScale = 0;
            // The unlock count rises by one only while it is at most the current level index plus
            // one. With Unlock 3 on level index 2 it becomes 4; replaying level index 0 leaves it
            // at 3. Unlock defaults to 1 and Level to 0.
            PlayerPrefs.SetInt("Unlock Levels", PlayerPrefs.GetInt("Unlock Levels", 1) <= PlayerPrefs.GetInt("Level", 0) + 1 ? PlayerPrefs.GetInt("Unlock Levels", 1) + 1 : PlayerPrefs.GetInt("Unlock Levels", 1));
            gameplaybutton.SetActive(false);
            DialogWindow(Dialogs.Win, true);
            // Each win adds 250 to the saved Cash.
            PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash", 0) + 250);
            ADManager.Cleared();
            print("Victory");
        }
        else
        {
            Time.timeScale = 0;
            gameplaybutton.SetActive(false);
            DialogWindow(Dialogs.Lose, true);
            ADManager.Failed();
            print("Lost");
        }

        // Set after both branches, so the countdown and further decisions stop either way.
        _gameDecision = true;
    }
    #endregion
    #region Lightning
    void handlePrisonAlertLightning()
    {
        if (!_alarmStatus)
            return;
        // An alarm loss is scheduled once, two seconds later, and only when the level loses on
        // alarm and setAlarm received a true camera flag; _alarmLoseMessage stops it being
        // scheduled again every frame.
        if (_loseOnAlarm && _camLose && !_alarmLoseMessage)
        {
            Invoke("loseGame", 2);
            _alarmLoseMessage = true;
        }
        // PingPong moves the intensity back and forth between 0 and _alertIntensityMax, with
        // _damping scaling the speed.
        _prisonLight.intensity = Mathf.PingPong(Time.time * _damping, _alertIntensityMax);
    }
    void loseGame()
    {
        OnGameDecision(GameStates.Lose);
        gameplaybutton.SetActive(false);
    }
    #endregion
    #region AlarmActivation
    public void OnWeapon()
    {
        HandleAnimations._instance.handleWeapons();
    }
    public void OnSwitchWeapon()
    {
        _uiAudioSource.PlayOneShot(_buttonClickSound);
        // Toggles between Fist and Bat, then swaps the buttons: the bat button shows while fists
        // are active, the punch button while the bat is active.
        PlayerWeaponManager._instance._playerWeaponType = PlayerWeaponManager._instance._playerWeaponType == PlayerWeaponManager.WeaponType.Fist ? PlayerWeaponManager.WeaponType.Bat : PlayerWeaponManager.WeaponType.Fist;
        if (PlayerWeaponManager._instance._playerWeaponType == PlayerWeaponManager.WeaponType.Fist)
        {
            _punchButton.SetActive(false);
            _batButton.SetActive(true);
        }
        else
        {
            _batButton.SetActive(false);
            _punchButton.SetActive(true);
        }
        PlayerWeaponManager._instance.stateSetup(PlayerWeaponManager._instance._playerWeaponType);


    }
    public void OnCrouching()
    {
        _uiAudioSource.PlayOneShot(_buttonClickSound);
        // Flips the crouch flag; the button tint is red while crouching.
        StateManager._instance._crouching = StateManager._instance._crouching ? false : true;
        _crouchingSprite.defaultColor = StateManager._instance._crouching ? Color.red : Color.white;
    }
    public void OnRunning()
    {
        _uiAudioSource.PlayOneShot(_buttonClickSound);
        // Flips the walk flag; red means running, that is, walk is false.
        StateManager._instance._walk = StateManager._instance._walk ? false : true;
        _runningSprite.defaultColor = StateManager._instance._walk ? Color.white : Color.red;
    }
#endregion

    private void getReferences()
    {
        _gameManagerInstance = this;
        _playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
    }

    /// <summary>
    /// Raises the alarm. A true _cameraStatus makes the alarm a loss when the level's _alarmLose is
    /// set.
    /// </summary>
    public void setAlarm(bool _cameraStatus = false)
    {
        _alarmStatus = true;
        _prisonLight.color = _alertColor;
        _camLose = _cameraStatus;
        _alarmAudioSource.Play();
    }
    public void OnPickLocking()
    {
        _pickingLock = true;
        // Swaps the camera culling mask to the lock-picking layers; OnPickLockingComplete restores
        // the normal mask.
        _mainCamera.cullingMask = _lockPickingState;
    }
    public void OnPickLockingComplete()
    {
        _pickingLock = false;
        _mainCamera.cullingMask = _normalState;
    }
    private void DialogWindow(Dialogs _localDialog, bool _windowStatus)
    {
     
            _dialogs[(int)_localDialog].SetActive(_windowStatus);
       
    }
    public void OnPause()
    {
        _uiAudioSource.PlayOneShot(_buttonClickSound);
        ADManager.Paused();
        gameplaybutton.SetActive(false);
        Time.timeScale = 0;
        DialogWindow(Dialogs.Pause, true);

    }
    public void setEnemyKillCountText(string _killCount)
    {
        _enemiesKillCount.text = _killCount;
    }
    public void OnResume()
    {
        _uiAudioSource.PlayOneShot(_buttonClickSound);
        Time.timeScale = 1;
        gameplaybutton.SetActive(true);
        DialogWindow(Dialogs.Pause, false);

    }
    public void OnRestart()
    {
        _uiAudioSource.PlayOneShot(_buttonClickSound);
        gameplaybutton.SetActive(true);
        // Reloading Gameplay runs Awake again, which restores timeScale and re-reads the saved
        // level.
        Application.LoadLevel("Gameplay");

    }
    public void OnMainMenu()
    {
        PlayerPrefs.SetInt("justads", 0);
        _uiAudioSource.PlayOneShot(_buttonClickSound);
        Application.LoadLevel("Splash");
    }
    public void OnNext()
    {
        gameplaybutton.SetActive(true);
        PlayerPrefs.SetInt("justads", 1);
        _uiAudioSource.PlayOneShot(_buttonClickSound);
        // Static, so the flag outlives the scene load.
        _nextLevel = true;
        Application.LoadLevel("Splash");
    }
}
