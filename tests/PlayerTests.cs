/*
 * Exercises the player's components inside a loaded gameplay scene. Each test calls Start to load
 * a level and dismiss the objective dialog, then drives Input and PlayerLoop frames. It reads the
 * results back from StateManager fields, animator parameters and the per-source audio log in
 * GameplayScene.Played. Engine state is static and Start resets PlayerPrefs and input, so asserts
 * later in a test depend on the state left by the earlier steps.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest
{
    [Fact]
    public void AudioPlaysEachSoundOnItsSource()
    {
        Start();
        var audio = Player.GetComponent<CharacterAudioManager>();
        audio.playGunSound();
        audio.playEffect(CharacterAudioManager.Effects.Aim);
        audio.NeckBreak();
        audio.playHitClips();
        audio.PlaySound(0);
        audio.PlaySound(1);
        // Each call lands on one named source, so Shooting Audio holds only the gun sound and the
        // random hit clip is checked by its prefix alone.
        Assert.Equal(new[] { "Shoot" }, GameplayScene.Played("Shooting Audio"));
        var general = GameplayScene.Played("General Audio");
        Assert.Equal(new[] { "Aim", "Neck Break" }, general.Take(2));
        Assert.StartsWith("Hit ", general[2]);
        Assert.Equal(new[] { "Punch" }, GameplayScene.Played("Animator Audio"));
    }

    [Fact]
    public void FootstepsCycleAtEachGaitsThresholdAndOnlyOnTheGround()
    {
        Start();
        var audio = Player.GetComponent<CharacterAudioManager>();
        // Counts footStepsSoundManager calls until the footsteps log grows, returning 0 if 100
        // calls add nothing; that 0 is how the airborne case is detected.
        int CallsToNextStep()
        {
            int before = GameplayScene.Played("Footsteps Audio").Length;
            for (int calls = 1; calls <= 100; calls++)
            {
                audio.footStepsSoundManager();
                if (GameplayScene.Played("Footsteps Audio").Length > before)
                    return calls;
            }
            return 0;
        }
        States._onGround = true;
        // With only the ground flag set, each step needs 31 calls, and the five steps cycle
        // through four clips back to Step 0.
        Assert.Equal(new[] { 31, 31, 31, 31, 31 }, Enumerable.Range(0, 5).Select(_ => CallsToNextStep()));
        Assert.Equal(new[] { "Step 0", "Step 1", "Step 2", "Step 3", "Step 0" }, GameplayScene.Played("Footsteps Audio"));
        States._walk = true;
        // Walking lengthens the interval to 41 calls.
        Assert.Equal(41, CallsToNextStep());
        States._crouching = true;
        // The walk flag is still set here, so 51 is the interval with both walking and crouching
        // on.
        Assert.Equal(51, CallsToNextStep());
        States._onGround = false;
        Assert.Equal(0, CallsToNextStep());
    }

    [Fact]
    public void AnimatorFollowsMovementAndKeepsForwardWhileFighting()
    {
        Start();
        float Forward() => PlayerAnimator.GetFloat(AnimatorHashes._forward);
        // With running disabled, 60 frames let forward and sideways settle on the raw axes, 0.8
        // and -0.5.
        States._canRun = false;
        Input.SetAxis("Vertical", 0.8f);
        Input.SetAxis("Horizontal", -0.5f);
        PlayerLoop.Run(60);
        Assert.Equal(0.8f, Forward(), 3);
        Assert.Equal(-0.5f, PlayerAnimator.GetFloat(AnimatorHashes._sideways), 3);

        // Once running is allowed, forward reaches 1 even though the axis stays 0.8. After
        // OnRunning it settles at 0.5, and it stays there after a second call while aiming.
        States._canRun = true;
        PlayerLoop.Run(60);
        Assert.Equal(1, Forward(), 3);
        Game.OnRunning();
        PlayerLoop.Run(60);
        Assert.Equal(0.5f, Forward(), 3);
        Game.OnRunning();
        Input.SetButton("Fire2", true);
        PlayerLoop.Run(60);
        Assert.Equal(0.5f, Forward(), 3);

        // Layer 3 playing state "2" sets the fighting flag, and forward holds 0.5 with input
        // cleared. Back in Idle, it drops to 0.
        PlayerAnimator.Play("2", 3);
        Input.ResetInputAxes();
        PlayerLoop.Run(60);
        Assert.True(States._fighting);
        Assert.Equal(0.5f, Forward(), 3);
        PlayerAnimator.Play("Idle", 3);
        PlayerLoop.Run(60);
        Assert.Equal(0, Forward(), 3);

        Game.OnCrouching();
        PlayerLoop.Run(1);
        Assert.True(PlayerAnimator.GetBool(AnimatorHashes._crouching));
    }

    [Fact]
    public void ReloadStartsOncePerReload()
    {
        Start();
        // The second startReload comes while the animator reports reloading, so the reload sound
        // is logged once.
        HandleAnimations._instance.startReload();
        Assert.True(PlayerAnimator.GetBool(AnimatorHashes._reload));
        PlayerAnimator.SetBool(AnimatorHashes._reloading, true);
        PlayerLoop.Run(1);
        HandleAnimations._instance.startReload();
        Assert.Equal(new[] { "ReloadGun" }, GameplayScene.Played("General Audio"));
    }

    [Fact]
    public void GunShootsFromThePoolAtTheFireRateAndReloadsWhenEmpty()
    {
        Start();
        var shooting = Player.GetComponent<HandleShooting>();
        // A single frame of Fire1 fires one bullet: 30 becomes 29, the muzzle particles and the
        // pistol's shoot flag turn on, and the clone spawns at the spawn point aimed within 0.1
        // degrees of the look hit.
        Input.SetButton("Fire1", true);
        PlayerLoop.Run(1);
        Assert.Equal(29, shooting._currentBullts);
        Assert.True(shooting._muzzleParticle.isPlaying);
        Assert.True(GameObject.Find("Pistol").GetComponent<Animator>().GetBool(AnimatorHashes._shoot));
        var bullet = GameObject.Find("Bullet(Clone)").transform;
        Assert.Equal(shooting._bulletSpawnPoint.position, bullet.position);
        Assert.True(Vector3.Angle(bullet.forward, States._lookHitPosition - bullet.position) < 0.1f);
        // No shot in frames 2 to 5; the second one comes by frame 8.
        PlayerLoop.Run(4);
        Assert.Equal(29, shooting._currentBullts);
        PlayerLoop.Run(3);
        Assert.Equal(28, shooting._currentBullts);
        Assert.Equal(2, GameplayScene.Played("Shooting Audio").Length);

        // Fire1 is released for a frame so that the next press on an empty magazine plays
        // Empty_Gun. Within 8 more frames the reload sound plays and the magazine is back at 30.
        shooting._currentBullts = 0;
        Input.SetButton("Fire1", false);
        PlayerLoop.Run(1);
        Input.SetButton("Fire1", true);
        PlayerLoop.Run(1);
        Assert.Equal(new[] { "Empty_Gun" }, GameplayScene.Played("General Audio"));
        PlayerLoop.Run(8);
        Assert.Equal(new[] { "Empty_Gun", "ReloadGun" }, GameplayScene.Played("General Audio"));
        Assert.Equal(30, shooting._currentBullts);

        // After OnSwitchWeapon, 20 frames of held Fire1 fire nothing, so the count and the
        // shooting log are unchanged.
        Game.OnSwitchWeapon();
        PlayerLoop.Run(20);
        Assert.Equal(30, shooting._currentBullts);
        Assert.Equal(2, GameplayScene.Played("Shooting Audio").Length);
    }

    [Fact]
    public void AimingRaisesIkWeightsOnlyTowardPointsAhead()
    {
        Start();
        var ik = Player.GetComponent<IkHandler>();
        var shoulder = PlayerAnimator.GetBoneTransform(HumanBodyBones.RightShoulder);
        // The shoulder is placed at a known point so the weapon holder can be checked against it.
        shoulder.position = new Vector3(0.2f, 1.4f, 0);
        Input.SetButton("Fire2", true);
        PlayerLoop.Run(60);
        Assert.InRange(ik._lookWeight, 0.99f, 1);
        Assert.Equal(ik._lookWeight, PlayerAnimator.lookAtWeight);
        Assert.Equal(ik._lookWeight, PlayerAnimator.GetIKPositionWeight(AvatarIKGoal.RightHand));
        Assert.Equal(shoulder.position, ik._weaponHolder.position);
        Assert.Equal(States._lookPosition, PlayerAnimator.lookAtPosition);
        // An override target replaces the look position within one frame.
        ik._overrideLookTarget = GameObject.Find("Enemy").transform;
        PlayerLoop.Run(1);
        Assert.Equal(ik._overrideLookTarget.position, PlayerAnimator.lookAtPosition);

        // Reloading level 1 and turning the player toward (1, 0, -1) keeps the look weight under
        // 0.01 despite 60 frames of aiming.
        Start(1);
        Player.transform.rotation = Quaternion.LookRotation(new Vector3(1, 0, -1));
        Input.SetButton("Fire2", true);
        PlayerLoop.Run(60);
        Assert.InRange(Player.GetComponent<IkHandler>()._lookWeight, 0, 0.01f);
    }

    [Fact]
    public void TakedownPutsTheHandsOnTheEnemyDuringBreakNeck()
    {
        Start();
        Game.OnSwitchWeapon();
        var enemy = GameObject.Find("Enemy").GetComponent<Enemy>();
        // The animator's IK weight floats, 0.4 and 0.7, become the hand weights, and the hands go
        // to the enemy's takedown transforms.
        PlayerAnimator.Play("Break Neck", 0);
        PlayerAnimator.SetFloat(AnimatorHashes._leftHandIKWeight, 0.4f);
        PlayerAnimator.SetFloat(AnimatorHashes._rightHandIKWeight, 0.7f);
        PlayerLoop.Run(1);
        Assert.True(States._takingDown);
        Assert.Equal(enemy._enemyTakeDownLeftHand.position, PlayerAnimator.GetIKPosition(AvatarIKGoal.LeftHand));
        Assert.Equal(0.4f, PlayerAnimator.GetIKPositionWeight(AvatarIKGoal.LeftHand));
        Assert.Equal(enemy._enemyTakeDownRightHand.rotation, PlayerAnimator.GetIKRotation(AvatarIKGoal.RightHand));
        Assert.Equal(0.7f, PlayerAnimator.GetIKRotationWeight(AvatarIKGoal.RightHand));

        PlayerAnimator.Play("Idle", 0);
        PlayerLoop.Run(1);
        Assert.False(States._takingDown);
    }

    [Fact]
    public void MovementLoopFeedsTheStatesLookPointsAndFootsteps()
    {
        Start();
        Input.SetAxis("Horizontal", 0.5f);
        Input.SetAxis("Vertical", -1);
        Input.SetButton("Fire2", true);
        Input.SetButton("Fire1", true);
        // One frame copies the axes and buttons into States and sets the look position to (0, 1.5,
        // 97).
        PlayerLoop.Run(1);
        Assert.Equal((0.5f, -1f, true, true, true), (States._horizontal, States._vertical, States._aiming, States._shoot, States._onGround));
        Assert.Equal(new Vector3(0, 1.5f, 97), States._lookPosition);
        Assert.Equal(States._lookPosition, States._lookHitPosition);
        // With the camera pitched down, 30 frames later the hit point sits at height 0 and z -1.5,
        // and exactly one footstep has played.
        Camera.main.transform.rotation = Quaternion.LookRotation(new Vector3(0, -1, 1));
        PlayerLoop.Run(30);
        Assert.Equal(0, States._lookHitPosition.y, 4);
        Assert.Equal(-1.5f, States._lookHitPosition.z, 4);
        Assert.Equal(new[] { "Step 0" }, GameplayScene.Played("Footsteps Audio"));

        // Lifting the player to a height of 5 clears the ground flag, and 40 frames add no
        // footsteps.
        Player.transform.position = new Vector3(0, 5, 0);
        PlayerLoop.Run(40);
        Assert.False(States._onGround);
        Assert.Single(GameplayScene.Played("Footsteps Audio"));
    }
}
