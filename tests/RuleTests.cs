// The rules and branches that the jobs rest on, related cases grouped.
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// Each test gets a fresh host from Play's constructor, with a new temporary prefs file. It drives
/// the host through Run commands, sets fields directly where a state is hard to reach, and then
/// checks PlayerPrefs, component fields or scene objects. Match tests call EnterGame first, then
/// Board or Land; Land calls Board itself.
/// </summary>
public class RuleTests : Play
{
    [Theory]
    [InlineData(900, 0, "Fastest")]
    [InlineData(1200, 1, "Low")]
    [InlineData(1700, 2, "Medium")]
    [InlineData(2500, 3, "High")]
    [InlineData(6000, 4, "Fantastic")]
    public void TheQualityLimitFollowsTheMemorySize(int memory, int limit, string label)
    {
        Run("memory " + memory + " 0", "frames 1");
        Assert.Equal(limit, PlayerPrefs.GetInt("QualityLimit"));
        // Quality sits one step under the limit, floored at 0. For example, 900 gives limit 0 and
        // quality 0, and 2500 gives limit 3 and quality 2.
        Assert.Equal(Math.Max(0, limit - 1), PlayerPrefs.GetInt("Quality"));
        Assert.Equal(Math.Max(0, limit - 1), QualitySettings.GetQualityLevel());
        // The array is indexed by the limit, so it picks the label of the level just set. Limit 3
        // expects text ending in "Medium".
        Assert.EndsWith(new[] { "Fastest", "Fastest", "Low", "Medium", "High" }[limit], Get<MenuEngine>("MenuEngine").GraphInfo.text);
    }

    [Theory]
    [InlineData(20, 2, 1200)]
    [InlineData(200, 5, 2400)]
    public void LivesRefillByElapsedTime(int minutesAgo, int lives, int secondsLeft)
    {
        Run("frames 1");
        DateTime then = DateTime.Now.AddMinutes(-minutesAgo);
        // Only hour and minute are stored, so a time on the previous day can't be expressed and
        // the case is skipped.
        if (then.Day != DateTime.Now.Day) return;
        PlayerPrefs.SetInt("Lives", 2);
        PlayerPrefs.SetFloat("LastHour", then.Hour);
        PlayerPrefs.SetFloat("LastMin", then.Minute);
        // Relaunching with the same prefs file acts as a later start, which reads the stored time
        // back.
        Launch(PrefsFile);
        Run("frames 1");
        FuelTimer fuel = Get<FuelTimer>("MenuEngine");
        Assert.Equal(lives, fuel.Lives);
        // The stored time has whole minutes only, so up to 61 seconds less than the exact value is
        // accepted.
        Assert.InRange(fuel.LeftTime, secondsLeft - 61, secondsLeft);
    }

    [Theory]
    [InlineData(30, 70)]
    [InlineData(80, 80)]
    public void AHealthKitHealsFortyUpToEightyFiveAndOnlyUnderSeventyFive(float life, float healed)
    {
        EnterGame();
        Run("seconds 10");
        Grab("HealthKit(Clone)");
        // Life is set after the grab and before use, so the grab can't alter the starting value;
        // 30 becomes 70, while 80 stays unchanged.
        Me.life = life;
        Run("press MyGameCanvas UseItem 0", "seconds 4.1");
        Assert.Equal(healed, Me.life);
    }

    [Fact]
    public void DroppedAmmoIsSplitBetweenTheStacksOfItsType()
    {
        EnterGame();
        Run("seconds 10");
        Grab("SMGAmmo(Clone)");
        Grab("SMGAmmo(Clone)");
        Grab("SMGAmmo(Clone)");
        // Three stacks are held, and 50 rounds split three ways gives 16. Dropping slot 1 leaves
        // 50 - 16 = 34 and puts a 16-round pile on the ground.
        Me.SMGAmmo = 50;
        Run("press MyGameCanvas DropItem 1", "frames 2");
        Assert.Equal(34, Me.SMGAmmo);
        Assert.Contains(Engine.SceneObjects(), g => g.name == "SMGAmmo(Clone)" && g.GetComponent<ItemGround>().BulletCount == 16);
        Assert.DoesNotContain(Engine.SceneObjects(), g => g.name == "BulletCountSlot1");
    }

    [Theory]
    [InlineData(4, 1, 2, 35f, 131)]
    [InlineData(4, 0, 1, 10f, 2 * (50 + 80 + 10))]
    public void TheScoreCountsRankKillsDamageAndTheWin(int start, int enemies, int kills, float damage, int total)
    {
        EnterGame();
        // Each enemy joins, spawns and boards, so it counts as alive when this player dies.
        for (int i = 0; i < enemies; i++) Run("net join Bob", "net spawn Bob Player1 45 0 40 Bob", "net rpc Bob GoToPlaneRPC");
        Board();
        Canvas.StartPlayerCount = start;
        Canvas.KillCount = kills;
        Canvas.dmgTotal = damage;
        Canvas.PlayerDead();
        // Rank is the number of enemies still in the match plus one.
        Assert.Equal("#" + (enemies + 1), Canvas.QueryText.text);
        // In the win case the expected total is 2 * 140 = 280.
        Assert.Equal(total.ToString(), Canvas.TotalPointText.text);
        Assert.Contains(Canvas.EndMsg.text, enemies == 0 ? Canvas.winmsgs : Canvas.almstmsg);
    }

    [Fact]
    public void TheZoneDamageDoublesWithEachStage()
    {
        EnterGame();
        Land();
        SafeCircle safe = Get<SafeCircle>("ElectricCircle");
        safe.Multipler = 3f;
        // With a multiplier of 3, just over three seconds outside the circle costs 3 * 4 = 12
        // life. Back inside, life stays at 88.
        Run("trigger exit ElectricCircle " + Me.name, "seconds 3.05");
        Assert.Equal(100f - 3 * 4f, Me.life);
        Run("trigger enter ElectricCircle " + Me.name, "seconds 2");
        Assert.Equal(88f, Me.life);
    }

    [Fact]
    public void TheDoorOpensAwayFromEitherSide()
    {
        EnterGame();
        Land();
        // This position puts the player on one side of the door, which opens to 270 degrees. With
        // Reverse set, open, close and open again ends at 90 degrees.
        Me.transform.position = new Vector3(62, 0, 40);
        Run("trigger enter Door " + Me.name, "press DoorCanvas_ OpenDoor", "seconds 1");
        Assert.Equal(270f, Find("DoorPanel").transform.localEulerAngles.y, 1);
        Get<Doors>("Door").Reverse = true;
        Run("press DoorCanvas_ OpenDoor", "seconds 1", "press DoorCanvas_ OpenDoor", "seconds 1");
        Assert.Equal(90f, Find("DoorPanel").transform.localEulerAngles.y, 1);
    }

    [Fact]
    public void TheCarsTorqueBrakeAndSpeedLimit()
    {
        EnterGame();
        Run("frames 1");
        CarDrive car = Get<CarDrive>("Car");
        float dt = Host.FrameTime;
        // Torques are scaled by frame time; with the handbrake untouched, each rear wheel gets
        // 20000 * 10 * dt.
        Assert.Equal(20000f * 10f * dt, car.RL.brakeTorque, 1);
        car.handbrakeInput = 0f;
        car.BrakeInput = -0.5f;
        car.motorInput = 1f;
        car.Awd = true;
        Run("frames 1");
        Assert.Equal(20000f * 0.5f * dt, car.RR.brakeTorque, 1);
        Assert.Equal(20000f * 0.5f * dt, car.FL.brakeTorque, 1);
        Assert.Equal(30000f * dt, car.FL.motorTorque, 1);
        // Setting 120 / 3.2 = 37.5 on z reaches the speed where motor torque drops to zero on
        // every wheel checked.
        car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 120f / 3.2f);
        Run("frames 1");
        Assert.Equal(0f, car.RL.motorTorque);
        Assert.Equal(0f, car.FR.motorTorque);
    }

    [Fact]
    public void EveryStreamReadsBackWhatItWrote()
    {
        EnterGame();
        Board();
        Run("seconds 1");
        Canvas.LeftTime = 42f;
        WorkerInGame worker = Get<WorkerInGame>("Gameengine");
        worker.Timer = 77f;
        CarDrive car = Get<CarDrive>("Car");
        car.SteerInput = 0.25f;
        ClothSerializer cloth = Me.GetComponent<ClothSerializer>();
        cloth.HasVest = true;
        cloth.Pants = 1;
        // The spawned chopper brings the Supply object that is serialized below.
        Run("net join Bob", "net spawn Bob AirDropChopper 0 100 0 Supply", "frames 1");
        foreach (string name in new[] { "MyGameCanvas", "Gameengine", "Car", Me.name, "Chopper(Clone)", "Supply" })
        {
            // Each view's own output is fed back into it, so a field written in a different order
            // than it is read would show up as a changed value or a logged error.
            PhotonView view = Find(name).GetComponent<PhotonView>();
            object[] data = view.Serialize();
            Assert.NotEmpty(data);
            view.Deserialize(data, null);
        }
        Assert.Empty(Engine.Errors);
        Assert.Equal(42f, Canvas.LeftTime);
        Assert.Equal(77f, worker.Timer);
        Assert.Equal(worker.CircleBig.localScale, worker.VectorArgs[3]);
        Assert.Equal(0.25f, car.SteerInput);
        Assert.True(cloth.HasVest);
        Assert.Equal(1, cloth.Pants);
    }

    /// <summary>
    /// A minimal controller that only lists products; purchases do nothing.
    /// </summary>
    class StoreWithReceipts : IStoreController
    {
        public ProductCollection products { get; set; }
        public void InitiatePurchase(string productId) { }
    }

    [Fact]
    public void AStoreThatHoldsReceiptsRestoresWhatWasBought()
    {
        Run("frames 1", "press MenuEngine OpenCharacter", "frames 3");
        StoreWithReceipts store = new StoreWithReceipts();
        // Every id but pirate gets true as its third argument, and only pirate's key char12 stays
        // unset.
        store.products = new ProductCollection(Array.ConvertAll(new[] { "noads", "infinitylives", "dark_girl", "ely_soldier", "pirate" },
            id => new Product(id, ProductType.NonConsumable, id != "pirate")));
        Get<Purchaser>("Market").OnInitialized(store, null);
        Assert.Equal(2, PlayerPrefs.GetInt("ADS"));
        Assert.Equal(1, PlayerPrefs.GetInt("Infinity"));
        Assert.Equal(1, PlayerPrefs.GetInt("char5"));
        Assert.Equal(1, PlayerPrefs.GetInt("char10"));
        Assert.False(PlayerPrefs.HasKey("char12"));
        Assert.False(Active("InfinityLivesOffer"));
    }
}
