// The game scene's jobs around fighting, moving, cars and leaving.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FightTests : Play
{
    /// <summary>Another player's copy, boarded with everyone, standing at the given place.</summary>
    GameObject Enemy(float x, float z)
    {
        // The spawn command takes x, 0 and z with Bob as the last argument, so the copy stands at
        // height 0. Find then looks it up under that name, and callers that want it elsewhere move
        // it afterwards.
        Run("net join Bob", "net spawn Bob Player1 " + x + " 0 " + z + " Bob", "net rpc Bob GoToPlaneRPC", "frames 1");
        return Find("Bob");
    }

    /// <summary>
    /// Waits 10 s for the ground loot, takes a 30-round pack and the AR, then reloads so the whole
    /// pack goes into the magazine, which the HUD shows as "30 / 0".
    /// </summary>
    void Armed()
    {
        Run("seconds 10");
        Grab("ARAmmo(Clone)");
        Grab("AR1_Ground(Clone)");
        Run("press MyGameCanvas Reload", "frames 1");
    }

    [Fact]
    public void ShotsUseTheMagazineHitWhatIsAimedAtAndReloadFromThePool()
    {
        EnterGame();
        Armed();
        Assert.Equal("30 / 0", Me.GetComponent<HUDBehaviour>().weaponAmmo.text);
        // The target is 20 units along the camera's line. The spawn puts it at height 0, so its
        // full position, height included, is set next to keep it in the line of fire.
        Vector3 ahead = Me.cam.position + Me.cam.forward * 20f;
        GameObject enemy = Enemy(ahead.x, ahead.z);
        enemy.transform.position = ahead;
        // Fire is held for 0.3 s. Recoil above 0 shows the weapon fired before the release.
        Run("press MyGameCanvas StartShooting", "seconds 0.3");
        Assert.True(Me.currentWeapon.currentRecoil > 0f);
        Run("press MyGameCanvas StopShooting", "frames 3");
        // The magazine held 30 after the reload, so the shots fired are 30 minus what is left. A
        // range is used so the test does not rest on exactly how many shots fit in 0.3 s.
        int shots = 30 - Me.currentWeapon.bullets;
        Assert.InRange(shots, 2, 4);
        // Every shot is expected to hit for 20, so the total is shots times 20: three shots give
        // 60.
        Assert.Equal(shots * 20f, Canvas.dmgTotal);
        Assert.Equal(Me.currentWeapon.bullets + " / 0", Me.GetComponent<HUDBehaviour>().weaponAmmo.text);
        // A second pack fills the empty pool, and the reload tops the magazine back to 30 from it:
        // after 3 shots the HUD shows "30 / 27".
        Grab("ARAmmo(Clone)");
        Run("press MyGameCanvas Reload", "frames 1");
        Assert.Equal("30 / " + (30 - shots), Me.GetComponent<HUDBehaviour>().weaponAmmo.text);
    }

    [Fact]
    public void TheScopeNarrowsTheViewAndAutoAimLocksOnTheNearestEnemy()
    {
        EnterGame();
        Run("seconds 10");
        Grab("Scope(Clone)");
        Grab("Sniper1_Ground(Clone)");
        Camera cam = Me.cam.GetComponent<Camera>();
        // Aiming with a scope narrows the field of view to 25 and sets look sensitivity to 0.5.
        // The second press returns the view to 75.
        Run("press MyGameCanvas AimOnWeapon");
        Assert.Equal(25f, cam.fieldOfView);
        Assert.Equal(0.5f, Me.cameraBehaviour.mouseSensitivity);
        Run("press MyGameCanvas AimOnWeapon");
        Assert.Equal(75f, cam.fieldOfView);
        // 30 units ahead and 5 to the right is about 9.5 degrees (atan of 5/30) off the camera's
        // line, so the enemy is not dead ahead before the lock.
        Vector3 ahead = Me.cam.position + Me.cam.forward * 30f + Me.cam.transform.rotation * Vector3.right * 5f;
        Enemy(ahead.x, ahead.z).transform.position = ahead;
        // The lock is expected to mark the aim as done once, turn the lock icon green, take Bob as
        // the HUD's world object and turn the player to within 10 degrees of him.
        Run("press MyGameCanvas CameLocker", "frames 2");
        Assert.True(Me.cameraBehaviour.AimOnce);
        Assert.Equal(Color.green, Canvas.CamLockIcon.GetComponent<RawImage>().color);
        Assert.Equal("Bob", Me.GetComponent<HUDBehaviour>().WorldObject.name);
        Assert.True(Vector3.Angle(Me.transform.forward, ahead - Me.transform.position) < 10f);
    }

    [Fact]
    public void DeathShowsTheEndScreenDropsTheLootAndARewardedAdDoublesThePointsOnce()
    {
        EnterGame();
        Armed();
        Board();
        // A hit of 30 with 1 as the third argument takes exactly 30. Life goes from 100 to 70, one
        // blood mark is added and the health bar reads 0.7.
        Me.HitbyPlayer(2, 30f, 1f);
        Run("frames 1");
        Assert.Equal(70f, Me.life);
        Assert.Equal(1, Canvas.BloodBox.childCount);
        Assert.Equal(0.7f, Canvas.HealthBar.fillAmount, 3);
        // Ground weapons are counted before the death so the loot drop can be checked as exactly
        // one more.
        int weapons = Engine.SceneObjects().Count(g => g.GetComponent<WeaponGroundScript>());
        // 80 is more than the 70 left, so this hit kills. The player loses the Player tag, ranks
        // #1 and gets one of the win messages.
        Me.HitbyPlayer(2, 80f, 1f);
        Run("frames 1");
        Assert.True(Active("GameEndMenu"));
        Assert.Equal("Untagged", Me.tag);
        Assert.Equal("#1", Canvas.QueryText.text);
        Assert.Contains(Canvas.EndMsg.text, Canvas.winmsgs);
        Assert.Equal(weapons + 1, Engine.SceneObjects().Count(g => g.GetComponent<WeaponGroundScript>()));
        // The points shown are also saved to rpdepot. The ad button is pressed twice, yet the
        // shown and saved points double only once, and the button hides.
        int points = int.Parse(Canvas.TotalPointText.text);
        Assert.Equal(points, PlayerPrefs.GetInt("rpdepot"));
        Run("press MyGameCanvas ShowAd", "press MyGameCanvas ShowAd");
        Assert.Equal((points * 2).ToString(), Canvas.TotalPointText.text);
        Assert.Equal(points * 2, PlayerPrefs.GetInt("rpdepot"));
        Assert.False(Active("MultipleButton"));
    }

    [Fact]
    public void AKillCountsForTheShooterAndTheLastEnemyGoneIsAWin()
    {
        EnterGame();
        Armed();
        // Bob is placed at 45, 40 and boarded before the player boards, so his death leaves the
        // player as the last one.
        GameObject bob = Enemy(45, 40);
        Board();
        // The RPC runs on Bob's copy with 1 and "Bob" as arguments. The kill line names this
        // player as killer with the AR taken by Armed, and one kill scores 50.
        Run("net rpc Bob DeadRPC 1 \"Bob\"", "frames 2");
        Assert.Equal("Untagged", bob.tag);
        Assert.Equal("1", Canvas.Kills.text);
        Assert.Equal("1 kill", Canvas.KillOnScreen.text);
        Assert.Equal("Ali killed Bob with AR1", Canvas.KillInfoTxt.text);
        Assert.True(Active("GameEndMenu"));
        Assert.Equal("50", Canvas.KillScore.text);
        Assert.Contains(Canvas.EndMsg.text, Canvas.winmsgs);
        // The kill line clears itself after 10 s, and the extra 0.1 s leaves a margin.
        Run("seconds 10.1");
        Assert.Empty(Canvas.KillInfoTxt.text);
    }

    [Fact]
    public void TheStickWalksRunKeepsGoingCrouchSwitchesTheIconAndTheInventoryStopsWalking()
    {
        EnterGame();
        Vector3 start = Me.transform.position;
        // Full forward on the stick for 1 s covers 5 units (checked to one decimal), so walking
        // runs at 5 units a second.
        Run("press MyGameCanvas Walker 0,1");
        Run("seconds 1");
        Assert.Equal(5f, Vector3.Distance(start, Me.transform.position), 1);
        // With Run on, releasing the stick still leaves forward input at 1 and the run icon green,
        // so running keeps going on its own.
        Run("press MyGameCanvas Run");
        Run("press MyGameCanvas Walker 0,0");
        Assert.Equal(1f, Me.yAxis);
        Assert.Equal(Color.green, Canvas.RunIcon.color);
        // CheckRun then Crouch switches to crouching, and the crouch icon takes the Crouch1
        // texture.
        Run("press MyGameCanvas CheckRun", "press MyGameCanvas Crouch", "frames 2");
        Assert.True(Me.crouch);
        Assert.Equal("Crouch1", Canvas.Croucht.texture.name);
        // While the inventory is open, stick input is ignored: a 1,1 push leaves the side axis at
        // 0. The inventory layer is at full scale.
        Run("press MyGameCanvas Inventory");
        Run("press MyGameCanvas Walker 1,1");
        Assert.Equal(0f, Me.xAxis);
        Assert.Equal(Vector3.one, Canvas.InventoryLayer.localScale);
        // Three frames after the jump the player is in the air, and 2 s later the jump has ended.
        Run("press MyGameCanvas Jump", "frames 3");
        Assert.True(Me.controller.Jumping && Me.transform.position.y > 0f);
        Run("seconds 2");
        Assert.False(Me.controller.Jumping);
    }

    [Fact]
    public void TheMenusSensitivityIsSavedShownAndTurnsTheGamesCamera()
    {
        // The menu slider set to 2 is saved as Sens and shown as 100, which is 50 times the value.
        Run("frames 1", "set SensSlider Slider.value 2", "press MenuEngine SensChanger");
        Assert.Equal(2f, PlayerPrefs.GetFloat("Sens"));
        Assert.Equal("100", Get<MenuEngine>("MenuEngine").SensText.text);
        EnterGame();
        float yaw = Me.transform.eulerAngles.y;
        // The pointer is pressed at 100,100 and dragged 63 pixels right. The expected turn is 63 ×
        // 2.54 / 320 × saved sensitivity 2 × 30, about 30.0 degrees, checked to one decimal.
        Run("pointer 100 100 down", "frames 2", "pointer 163 100 down", "frames 2", "pointer 163 100");
        Assert.Equal(yaw + 63f * 2.54f / 320f * 2f * 30f, Me.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void TheMapsFollowThePlayerAndTheBigMapOpensAndCloses()
    {
        EnterGame();
        Run("frames 2");
        NewMap mini = Get<NewMap>("MiniMap");
        // The minimap's horizontal value is the player's x over 500, for example 0.5 at x = 250.
        // The target circle's scale is 200 × 2.4 = 480.
        Assert.Equal(Me.transform.position.x / 500f, mini.x.value, 3);
        Assert.Equal(200 * 2.4f, mini.TargetCircleUI.localScale.x, 2);
        Run("press MyGameCanvas MapFocuser", "frames 2");
        Assert.True(Active("BigMap"));
        Transform needle = Find("BigNeedle").transform;
        // On the big map the needle sits at -50 plus a fifth of the player's x and z, so x = 250,
        // z = 0 puts it at 0, -50. The target circle sits at its origin.
        Assert.Equal(new Vector3(-50 + Me.transform.position.x / 5, -50 + Me.transform.position.z / 5, 0), needle.localPosition);
        Assert.Equal(new Vector3(0, 0, 0), Find("BigTargetCircleUI").transform.localPosition);
        Run("press MyGameCanvas MapFocuser");
        Assert.False(Active("BigMap"));
    }

    [Fact]
    public void ACarTakesADriverAndAPassengerTurnsPedalsIntoTorqueAndExplodes()
    {
        EnterGame();
        Land();
        // Touching the car's trigger grows its Scaler1 past 0.9, and the first CarCover found is
        // expected to point at this car's CarDrive.
        Run("trigger enter Car " + Me.name, "frames 5");
        CarGround car = Get<CarGround>("Car");
        Assert.True(car.Scaler1.localScale.x > 0.9f);
        Assert.Equal(car.GetComponent<CarDrive>(), Engine.SceneObjects().First(g => g.GetComponent<CarCover>()).GetComponent<CarCover>().myCar);
        Vector3 walking = Me.transform.position;
        // Getting out while not in a car must not move the player.
        Run("press MyGameCanvas GetOutOfCar", "frames 1");
        Assert.Equal(walking, Me.transform.position);
        // Seat 1 is the driver's. Driving starts, the pedals show, DriverPos gets one child and
        // the driver's body takes the AimHelpObj tag.
        Run("press Car GetIn 1", "frames 1");
        Assert.True(Me.controller.Driving);
        Assert.True(Active("Pedals"));
        Assert.Equal(1, car.DriverPos.childCount);
        Assert.Equal("AimHelpObj", car.BodyDriver.tag);
        // Full gas and full left steer for two frames give rear-left torque of 30000 times the
        // frame time and a front-left angle of -30 degrees. The player follows DriverPos.
        Run("set RCCCanvas RCC_MobileButtons.gasInput 1", "set RCCCanvas RCC_MobileButtons.steerInput -1", "frames 2");
        CarDrive drive = car.GetComponent<CarDrive>();
        Assert.Equal(30000f * Host.FrameTime, drive.RL.motorTorque, 1);
        Assert.Equal(-30f, drive.FL.steerAngle);
        Assert.Equal(car.DriverPos.position, Me.transform.position);
        // Leaving the driver's seat puts the player at the first out slot and empties DriverPos.
        // Seat 2 takes a passenger who does not drive and leaves at the second out slot.
        Run("press MyGameCanvas GetOutOfCar", "frames 1");
        Assert.False(Me.controller.Driving);
        Assert.False(Active("Pedals"));
        Assert.Equal(car.OutSlots[0].position, Me.transform.position);
        Assert.Equal(0, car.DriverPos.childCount);
        Run("press Car GetIn 2", "frames 1");
        Assert.True(car.Slot2 && !Me.controller.Driving);
        Run("press MyGameCanvas GetOutOfCar", "frames 1");
        Assert.Equal(car.OutSlots[1].position, Me.transform.position);
        Run("press Car GetIn 1", "frames 1");
        // Damage adds up: 499 leaves the car whole, and one more, 500 in all, explodes it. That
        // kills the driver in seat 1 and ends the game without logged errors.
        car.CarHitted(2, 499f);
        Assert.False(car.Exploded);
        car.CarHitted(2, 1f);
        Run("frames 1");
        Assert.Empty(Engine.Errors);
        Assert.True(car.Exploded && Active("Explosion"));
        Assert.Equal(0f, Me.life);
        Assert.True(Active("GameEndMenu"));
    }

    [Fact]
    public void ADoorSwingsAwayFromThePlayerAndASecondPressClosesIt()
    {
        EnterGame();
        Land();
        // The player is put beside the door before entering its trigger, which shows the open
        // button.
        Me.transform.position = new Vector3(58, 0, 40);
        Run("trigger enter Door " + Me.name);
        Assert.True(Active("OpenDoorButton"));
        // Each press gets 1 s to turn the panel: the first to 90 degrees, the second back to 0.
        // Leaving the trigger hides the button.
        Run("press DoorCanvas_ OpenDoor", "seconds 1");
        Assert.Equal(90f, Find("DoorPanel").transform.localEulerAngles.y, 1);
        Run("press DoorCanvas_ OpenDoor", "seconds 1");
        Assert.Equal(0f, Find("DoorPanel").transform.localEulerAngles.y, 1);
        Run("trigger exit Door " + Me.name);
        Assert.False(Active("OpenDoorButton"));
    }

    [Fact]
    public void TheOwnPlayerDancesUntilAnyMove()
    {
        EnterGame();
        Run("frames 1");
        // The dance button shows a frame after entering. Dancing swaps the animator controller to
        // Dance, and a stick move swaps it back to Standart and ends the dance.
        Assert.True(Active("DanceButton"));
        Run("press MyGameCanvas StartDancing", "frames 1");
        Assert.Equal("Dance", Me.playerAnimator.runtimeAnimatorController.name);
        Run("press MyGameCanvas Walker 0,1");
        Run("frames 2");
        Assert.Equal("Standart", Me.playerAnimator.runtimeAnimatorController.name);
        Assert.False(Me.GetComponent<DanceAnimator>().dancing);
    }

    [Fact]
    public void ClothesArriveThroughTheStreamAndWornGearShows()
    {
        // Top 1 is saved before entering, so the own player wears Tops[1].
        PlayerPrefs.SetInt("Top", 1);
        EnterGame();
        Run("frames 2");
        Assert.True(Me.GetComponent<ClothPicker>().Tops[1].activeSelf);
        Me.GetComponent<ClothSerializer>().HasHelmet = true;
        // The stream goes from the own player to Bob. The object named Bob is checked to take on
        // the streamed top 1 and helmet with hair 0 hidden, and after 1 s the streamed position.
        Run("net join Bob", "net spawn Bob Player1 45 0 40 Bob", "net stream " + Me.name + " Bob", "frames 2");
        GameObject bob = Find("Bob");
        ClothPicker bobs = bob.GetComponent<ClothPicker>();
        Assert.True(bobs.Tops[1].activeSelf && !bobs.Tops[0].activeSelf);
        Assert.True(bobs.HelmetState);
        Assert.False(bobs.Hairs[0].GetComponent<SkinnedMeshRenderer>().enabled);
        Run("seconds 1");
        Assert.True(Vector3.Distance(Me.transform.position, bob.transform.position) < 0.1f);
    }
}
