using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a level through the example's scene as the level menu and the engine would.
/// </summary>
public abstract class SceneTest
{
    protected static Gamemanager Game => Gamemanager._gameManagerInstance;
    protected static StateManager States => StateManager._instance;
    protected static GameObject Player => GameObject.FindGameObjectWithTag("Player");
    protected static Animator PlayerAnimator => Player.GetComponent<Animator>();

    protected static void Start(int level = 0, bool pressObjectiveOK = true)
    {
        PlayerPrefs.DeleteAll();
        Input.ResetInputAxes();
        PlayerPrefs.SetInt("Level", level);
        GameplayScene.Load();
        PlayerLoop.Run(1);
        if (pressObjectiveOK)
            Game.OnObjectiveOK();
    }
    protected static bool Open(Gamemanager.Dialogs dialog) => GameObject.Find(dialog + " Dialog");
}
