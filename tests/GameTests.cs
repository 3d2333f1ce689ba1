// The game scene's jobs, each started as the player starts it, through the host's game scene.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : Play
{
    [Fact]
    public void EnteringWithoutAConnectionGoesBackAndConnectedSpawnsTheSavedCharacter()
    {
        // Loading Game directly, before EnterGame, returns to Menu within two frames.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Game");
        Run("frames 2");
        Assert.Equal("Menu", Scene());
        // Gender 2 is saved first, so the spawned prefab is Player2. The player starts tagged
        // WaitingPlayer at one of the engine's Poses.
        PlayerPrefs.SetInt("Gender", 2);
        EnterGame();
        Assert.Equal("Player2(Clone)", Me.name);
        Assert.Equal("WaitingPlayer", Me.tag);
        Assert.True(Me.photonView.isMine);
        Assert.Contains(Get<WorkerInGame>("Gameengine").Poses, p => p.position == Me.transform.position);
        // The canvas holds the same controller object as the player.
        Assert.Same(Me.controller, Canvas.myManController);
    }

    [Fact]
    public void TheRoomsMakerSpreadsTheLootThenOpensTheRoom()
    {
        EnterGame();
        Run("seconds 10");
        // After 10 s, the places tagged Finish match one for one the ground weapons plus the items
        // whose x is a multiple of 15, and no two share a position.
        GameObject[] used = GameObject.FindGameObjectsWithTag("Finish");
        int weapons = Engine.SceneObjects().Count(g => g.GetComponent<WeaponGroundScript>() != null);
        int items = Engine.SceneObjects().Count(g => g.GetComponent<ItemGround>() != null && g.transform.position.x % 15 == 0);
        Assert.Equal(35, Canvas.WeaponCount);
        // Each weapon type gets the floor of its percent of 35: 10% gives 3.5, floored to 3, so
        // the total can fall short of 35.
        Assert.Equal(Canvas.WeaponPercents.Sum(p => Mathf.FloorToInt(35 * p / 100f)), weapons);
        Assert.Equal(weapons + items, used.Length);
        Assert.Equal(used.Length, used.Select(u => u.transform.position).Distinct().Count());
        Assert.Contains(Engine.SceneObjects(), g => g.name == "ARAmmo(Clone)");
        // The room takes up to 15 players and is open.
        Assert.Equal(15, PhotonNetwork.room.MaxPlayers);
        Assert.True(PhotonNetwork.room.IsOpen);
    }

    [Fact]
    public void TheTestMatchCountsDownClosesTheRoomAndBoardsEveryone()
    {
        EnterGame();
        // The test button stays hidden through 59 s and shows by 60.1 s.
        Run("seconds 59");
        Assert.False(Active("TestButton"));
        Run("seconds 1.1");
        Assert.True(Active("TestButton"));
        // Starting the test match shows a countdown from 9 and one chopper. A second later the
        // room is closed and the starting count is 1.
        Run("press MyGameCanvas StartTest", "frames 2");
        Assert.Equal("Game Starts in 9", Canvas.InfoText.text);
        Assert.Single(GameObject.FindGameObjectsWithTag("Chopper"));
        Run("seconds 1");
        Assert.False(PhotonNetwork.room.IsOpen);
        Assert.Equal(1, Canvas.StartPlayerCount);
        // When the countdown ends, the player is tagged Player, sits in the plane and is counted
        // alive, and the start area is hidden.
        Run("seconds 9");
        Assert.Equal("Player", Me.tag);
        Assert.True(Me.controller.InPlane);
        Assert.Equal("1", Canvas.Alives.text);
        Assert.False(Active("StartAreaFields"));
    }

    [Fact]
    public void ThePlaneTakesOffAndThePlayerJumpsFallsAndLands()
    {
        EnterGame();
        // After boarding, the parachute button shows within 1 s and the chopper moves, carrying
        // the player within 1 unit of DropPos.
        Board();
        Run("seconds 1");
        Assert.True(Active("ParachuteButton"));
        Vector3 chopper = Find("Chopper(Clone)").transform.position;
        Run("seconds 1");
        Assert.NotEqual(chopper, Find("Chopper(Clone)").transform.position);
        Assert.True(Vector3.Distance(Find("DropPos").transform.position, Me.transform.position) < 1f);
        // Jumping leaves the plane and hides the parachute button. The diving sound is kept so its
        // end can be checked.
        Run("press MyGameCanvas JumpFromPlane", "frames 2");
        Assert.False(Me.controller.InPlane);
        Assert.False(Active("ParachuteButton"));
        WindSound dive = Get<WindSound>("DivingSound");
        // 5.1 s after leaving the plane bound, the chopper is tagged Finish and the engine records
        // it gone.
        Run("trigger exit PlaneBound Chopper(Clone)", "seconds 5.1");
        Assert.Equal("Finish", Find("Chopper(Clone)").tag);
        Assert.True(Get<WorkerInGame>("Gameengine").ChopperGone);
        // 3 s later the player is at height 0 and the sound has Landed set. A second after that
        // the sound object is destroyed and converts to false.
        Run("seconds 3");
        Assert.Equal(0f, Me.transform.position.y);
        Assert.True(dive.Landed);
        Run("seconds 1");
        Assert.False(dive);
    }

    [Fact]
    public void TheZoneShrinksByStagesAndHurtsOutside()
    {
        EnterGame();
        Land();
        WorkerInGame zone = Get<WorkerInGame>("Gameengine");
        // The target's scale is kept to check the first shrink against it.
        Transform big = zone.CircleBig, target = zone.CircleTarget;
        Vector3 targetScale = target.localScale;
        // Outside the electric circle for 2.05 s, the big circle has shrunk below 400, life is
        // down 2 to 98, and the compass arrow shows.
        Run("trigger exit ElectricCircle " + Me.name, "seconds 2.05");
        Assert.True(big.localScale.x < 400f);
        Assert.Equal(98f, Me.life);
        Assert.True(Active("CompassArrow"));
        Vector3 toCircle = target.position - Me.transform.position;
        // The compass points at the target: atan2 of the x and z offsets in degrees, moved into 0
        // to 360. A target due +x gives 90, and one due -x gives -90 + 360 = 270.
        Assert.Equal((System.Math.Atan2(toCircle.x, toCircle.z) * 180 / System.Math.PI + 360) % 360, Find("Compass").transform.eulerAngles.y, 1.0);
        // Inside both circles InSafe is set and the arrow hides.
        Run("trigger enter TargetCircle " + Me.name, "trigger enter ElectricCircle " + Me.name, "frames 1");
        Assert.True(Me.InSafe);
        Assert.False(Active("CompassArrow"));
        // After 45 more seconds, stage 1 halves the target and adds 0.5 on z. The timer is between
        // 120 and 135, its text shows whole seconds, its icon fills Timer / 135 (121.5 gives 0.9),
        // and the electric circle's Multipler is 0.
        Run("seconds 45");
        Assert.Equal(1f, zone.stage);
        Assert.Equal(targetScale / 2f + new Vector3(0, 0, 0.5f), target.localScale);
        Assert.InRange(zone.Timer, 120f, 135f);
        Assert.Equal(Mathf.FloorToInt(zone.Timer).ToString(), zone.TimerText.text);
        Assert.Equal(zone.Timer / 135f, zone.TimerIcon.fillAmount, 3);
        Assert.Equal(0f, Get<SafeCircle>("ElectricCircle").Multipler);
    }

    [Fact]
    public void AtStageTwoASupplyChopperDropsOneCrateInTheCircleAndLeaves()
    {
        EnterGame();
        Land();
        // 220 s after landing the zone is at stage 2 and a supply chopper exists.
        Run("seconds 220");
        Assert.Equal(2f, Get<WorkerInGame>("Gameengine").stage);
        GameObject supply = Find("AirDropChopper(Clone)");
        // 9.1 s after the chopper enters the target circle, exactly one Helmet3 or Vest is above
        // height 50. 171 s later the chopper is gone.
        Run("trigger enter TargetCircle AirDropChopper(Clone)", "seconds 9.1");
        Assert.Single(Engine.SceneObjects(), g => g.transform.position.y > 50 && (g.name == "Helmet3(Clone)" || g.name == "Vest(Clone)"));
        Run("seconds 171");
        Assert.False(supply);
    }

    [Fact]
    public void ItemsFillTheBagSlotsAndABagMakesSix()
    {
        EnterGame();
        Run("seconds 10");
        Grab("ARAmmo(Clone)");
        // The first grab fills bag slot 0 with item 4, shows its icon and adds 30 AR rounds. The
        // slot's count text updates a frame later.
        Assert.Equal(4, Canvas.Bag[0]);
        Assert.Equal("ItemIcon4", Canvas.ItemPics[0].texture.name);
        Assert.Equal(30, Me.ARAmmo);
        Run("frames 1");
        Assert.Equal("30", Find("BulletCountSlot0").GetComponent<Text>().text);
        // With the three starting slots full, the scope stays on the ground and a blinker shows.
        Grab("HealthKit(Clone)");
        Grab("Pills(Clone)");
        GameObject scope = Find("Scope(Clone)");
        Grab("Scope(Clone)");
        Assert.True(scope);
        Assert.NotNull(Find("Blinker(Clone)"));
        // The bag raises the slots to 6 and is worn, so the scope now fits.
        Grab("Bag(Clone)");
        Assert.Equal(6, Canvas.Bag.Length);
        Assert.True(Me.GetComponent<ClothSerializer>().HasBag);
        Grab("Scope(Clone)");
        Assert.True(Canvas.hasScope);
        // A second pack brings the rounds to 60. Dropping slot 0 takes away the 30 it held and
        // sets the slot to -1.
        Grab("ARAmmo(Clone)");
        Assert.Equal(60, Me.ARAmmo);
        Run("press MyGameCanvas DropItem 0");
        Assert.Equal(30, Me.ARAmmo);
        Assert.Equal(-1, Canvas.Bag[0]);
    }

    [Fact]
    public void AShortDragUsesAnItemAndALongOneDropsIt()
    {
        EnterGame();
        Run("seconds 10");
        Grab("Pills(Clone)");
        Grab("Scope(Clone)");
        Run("press MyGameCanvas Inventory");
        // Pills are in slot 0 and the scope in slot 1. A short 50-pixel drag counts as a use, and
        // the slot empties after 2.1 s.
        DragDropItem first = Get<DragDropItem>("BagSlot0");
        first.Dragin();
        Run("pointer 50 0", "frames 1");
        first.Leftin();
        Run("seconds 2.1");
        Assert.Equal(-1, Canvas.Bag[0]);
        DragDropItem second = Get<DragDropItem>("BagSlot1");
        second.Dragin();
        // A 900-pixel drag drops the item at once, and dropping the scope clears hasScope.
        Run("pointer 900 0", "frames 1");
        second.Leftin();
        Assert.Equal(-1, Canvas.Bag[1]);
        Assert.False(Canvas.hasScope);
    }

    [Fact]
    public void AHealthKitHealsToEightyFivePillsHealOverTimeAndMovingCancelsBoth()
    {
        EnterGame();
        Run("seconds 10");
        Grab("HealthKit(Clone)");
        Grab("HealthKit(Clone)");
        // A kit used at life 60 brings life to 85 after 4.1 s and empties slot 0.
        Me.life = 60f;
        Run("press MyGameCanvas UseItem 0", "seconds 4.1");
        Assert.Equal(85f, Me.life);
        Assert.Equal(-1, Canvas.Bag[0]);
        Me.life = 30f;
        Run("press MyGameCanvas UseItem 1", "seconds 1");
        // Moving 1 s into the second kit cancels it: 4 s later life is still 30 and slot 1 still
        // holds item 0.
        Run("press MyGameCanvas Walker 0,1");
        Run("seconds 4");
        Assert.Equal(30f, Me.life);
        Assert.Equal(0, Canvas.Bag[1]);
        // A cancelled wait ends: a new use within its 4 s heals only after its own.
        Run("press MyGameCanvas Walker 0,0", "frames 1", "press MyGameCanvas UseItem 1", "seconds 1");
        Run("press MyGameCanvas Walker 0,1", "frames 1", "press MyGameCanvas Walker 0,0", "frames 1");
        Run("press MyGameCanvas UseItem 1", "seconds 3.5");
        Assert.Equal(30f, Me.life);
        Run("seconds 0.6");
        Assert.Equal(70f, Me.life);
        // The same for pills; a second pill while they work adds no second repeat.
        Grab("Pills(Clone)");
        Grab("Pills(Clone)");
        // Both used slots were emptied, so the two pills (item 1) go to slots 0 and 1.
        Assert.Equal(new[] { 1, 1, -1 }, Canvas.Bag);
        Run("press MyGameCanvas UseItem 0", "seconds 1");
        Run("press MyGameCanvas Walker 0,1", "frames 1", "press MyGameCanvas Walker 0,0", "frames 1");
        Run("press MyGameCanvas UseItem 0", "seconds 1.5");
        Assert.Equal(1, Canvas.Bag[0]);
        Run("seconds 0.6", "press MyGameCanvas UseItem 1", "seconds 2.1");
        Assert.Equal(-1, Canvas.Bag[1]);
        // Life set to 30 while the pills work rises to between 34 and 35 over 3 s.
        Me.life = 30f;
        Run("seconds 3");
        Assert.InRange(Me.life, 34f, 35f);
    }

    [Fact]
    public void TwoWeaponSlotsTheSelectedGreenAThirdReplacesItADropPutsItBack()
    {
        EnterGame();
        Run("seconds 10");
        Grab("AR1_Ground(Clone)");
        Grab("Pistol_Ground(Clone)");
        // The AR takes the first weapon slot (id 0) and the pistol the second (id 1). The first
        // stays selected and green.
        Assert.Equal(new[] { 0, 1 }, new[] { Canvas.IT1no, Canvas.IT2no });
        Assert.Equal(Color.green, Canvas.It1.GetComponent<RawImage>().color);
        Run("press MyGameCanvas SwitchWeapon 1");
        Assert.Equal("Pistol", Me.currentWeapon.name);
        Assert.Equal(Color.green, Canvas.It2.GetComponent<RawImage>().color);
        // With the pistol's slot selected, a third weapon replaces it: the slot gets id 2, and the
        // SMG is held and active.
        Grab("SMG1_Ground(Clone)");
        Assert.Equal(2, Canvas.IT2no);
        Assert.Equal("SMG1", Me.currentWeapon.name);
        Assert.True(Me.currentWeapon.gameObject.activeSelf);
        int ground = Engine.SceneObjects().Count(g => g.name == "AR1_Ground(Clone)");
        // DropButton 1 empties the first slot and puts one more AR on the ground.
        Run("press MyGameCanvas DropButton 1", "frames 1");
        Assert.False(Canvas.Item1Has);
        Assert.Equal(ground + 1, Engine.SceneObjects().Count(g => g.name == "AR1_Ground(Clone)"));
    }

    [Fact]
    public void AHelmetIsWornWearsOutBreaksAndDropsWithItsWear()
    {
        EnterGame();
        Board();
        // A level-2 helmet worn at 100 shows its icon at full scale and on the body.
        Canvas.WearHelmet(2, 100f);
        Run("frames 1");
        Assert.Equal(Vector3.one, Canvas.HelmetIcon.transform.localScale);
        Assert.True(Me.GetComponent<ClothPicker>().HelmetState);
        // A hit of 40 with 2 as the third argument would take 80, and the helmet cuts that to a
        // third, so life is about 73.33 and the helmet bar drops to 0.8.
        Me.HitbyPlayer(2, 40f, 2f);
        Assert.Equal(100f - 80f / 3f, Me.life, 3);
        Run("frames 1");
        Assert.Equal(0.8f, Canvas.helmetLive.fillAmount, 3);
        // Dropping the helmet leaves a Helmet2 on the ground with HelmetLive 20.
        Canvas.DropHelmet();
        Assert.Equal(20f, Engine.SceneObjects().Last(g => g.name == "Helmet2(Clone)").GetComponent<ItemGround>().HelmetLive);
        // Another player's drop keeps its own level.
        Run("net rpc MyGameCanvas drophelmetRPC 50 3,0,3 3.0");
        Assert.Equal(50f, Engine.SceneObjects().Single(g => g.name == "Helmet3(Clone)" && g.transform.position == new Vector3(3, 0, 3)).GetComponent<ItemGround>().HelmetLive);
        // A level-1 helmet at 10 breaks on a hit of 10: its multiplier drops to 0 and the icon
        // shrinks to zero.
        Canvas.WearHelmet(1, 10f);
        Me.HitbyPlayer(2, 10f, 2f);
        Assert.Equal(0f, Me.HelmetMultipler);
        Assert.Equal(Vector3.zero, Canvas.HelmetIcon.transform.localScale);
        // The vest is touched and grabbed directly, and a frame later the body shows it.
        Engine.Contact(Find("Vest(Clone)"), Me.gameObject, "OnTriggerEnter");
        Find("Vest(Clone)").GetComponent<ItemGround>().Grab();
        Run("frames 1");
        Assert.True(Me.GetComponent<ClothPicker>().VestState);
    }
}
