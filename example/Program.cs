using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: plays the saved level for two seconds of running and shooting, and prints what the
/// player sees and hears. Usage: dotnet run --project example -- [level 0-14]
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // The level menu saves the chosen level before it loads the Gameplay scene.
        PlayerPrefs.SetInt("Level", args.Length > 0 ? int.Parse(args[0]) : 0);
        GameplayScene.Load();
        PlayerLoop.Run(1);
        Console.WriteLine("Objective: " + GameplayScene.Label("Objective Text"));
        Console.WriteLine("Countdown: " + GameplayScene.Label("Countdown"));
        Gamemanager._gameManagerInstance.OnObjectiveOK();

        Input.SetAxis("Vertical", 1);
        Input.SetButton("Fire1", true);
        PlayerLoop.Run(100);

        Console.WriteLine("Countdown after two seconds: " + GameplayScene.Label("Countdown"));
        var dialogs = Enum.GetNames(typeof(Gamemanager.Dialogs)).Where(d => GameObject.Find(d + " Dialog"));
        Console.WriteLine("Open dialogs: " + string.Join(", ", dialogs.DefaultIfEmpty("none")));
        var player = GameObject.FindGameObjectWithTag("Player");
        var shooting = player.GetComponent<HandleShooting>();
        Console.WriteLine($"Bullets left: {shooting._currentBullts} of {shooting._magzineSize}");
        foreach (var source in new[] { "Game Manager", "General Audio", "Shooting Audio", "Footsteps Audio", "Animator Audio", "Alarm" })
            Console.WriteLine($"{source} played: {string.Join(", ", GameplayScene.Played(source).DefaultIfEmpty("nothing"))}");
        string level = GameplayScene.LevelName(PlayerPrefs.GetInt("Level", 0)) + "(Clone)";
        Console.WriteLine("Level object made: " + (GameObject.Find(level) ? level : "none"));
        Console.WriteLine("Player stands at " + player.transform.position);
    }
}
