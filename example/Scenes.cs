// The host's part: each scene built in code from the objects that the scripts look up by name or
// tag and the inspector values that they read. Missing art is a blank placeholder.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Build;

public static class Scenes
{
    /// <summary>
    /// Passed to VersionCheck in the menu scene.
    /// </summary>
    public const string VersionCode = "1.0.7";
    public const string StoreAddress = "https://play.google.com/store/apps/details";

    public static void Register()
    {
        // Prefabs come first because the scene builders read its static fields when a scene loads.
        Prefabs.Register();
        SceneManager.AddScene(0, WorkerMenu.SceneNameMenu, Menu);
        SceneManager.AddScene(1, "Loading", Loading);
        SceneManager.AddScene(2, WorkerMenu.SceneNameGame, Game);
        SceneManager.AddScene(4, "CharacterCreator", CharacterCreator);
    }

    static void Menu()
    {
        // Every menu script sits on this one object.
        GameObject engine = Obj("MenuEngine");
        engine.Add<AudioSource>();
        MenuEngine menu = engine.Add<MenuEngine>();
        engine.Add<WorkerMenu>();
        engine.Add<VersionCheck>().versionCode = VersionCode;
        UpdateNotes notes = engine.Add<UpdateNotes>();
        FuelTimer fuel = engine.Add<FuelTimer>();
        engine.Add<ReklamInterstitial>();

        GameObject canvas = Ui("MenuCanvas");
        // Lines and LineCounters both have four entries, so their indexes line up.
        menu.Lines = Each(4, i => Picture("Line" + i, canvas));
        menu.LineCounters = new float[4];
        // Only Text0 starts with text ("Play"); the other five start empty.
        menu.Texts = Each(6, i => Label("Text" + i, canvas, i == 0 ? "Play" : string.Empty));
        GameObject cams = Obj("CamSelector");
        Obj("MenuCam", cams).Add<Camera>();
        // MatchCam starts inactive; both cameras sit under CamSelector, which the menu receives as
        // a transform.
        Obj("MatchCam", cams, false).Add<Camera>();
        menu.CamSelector = cams.transform;
        // The name field is the name layer: SubmitName closes it with the other layers.
        menu.Layers = Each(4, i => Ui(new[] { "SettingsLayer", "NameField", "AboutLayer", "ErrorLayer" }[i], canvas, false).transform);
        menu.ErrorText = Label("ErrorText", menu.Layers[3].gameObject);
        GameObject chars = Obj("Chars");
        // One inactive slot per character, reached through Chars by child index.
        for (int i = 0; i < Prefabs.Characters; i++) Obj("Char" + i, chars, false);
        menu.Chars = chars.transform;
        // NameField is the same object as Layers[1], not a second one.
        menu.NameField = menu.Layers[1].gameObject;
        menu.NamePicker = Ui("NamePicker", menu.NameField).Add<InputField>();
        menu.QualitySlider = Ui("QualitySlider", menu.Layers[0].gameObject).Add<Slider>();
        menu.QualityInfo = Label("QualityInfo", menu.Layers[0].gameObject);
        menu.GraphInfo = Label("GraphInfo", menu.Layers[0].gameObject);
        menu.SensSlider = Ui("SensSlider", menu.Layers[0].gameObject).Add<Slider>();
        menu.SensText = Label("SensText", menu.Layers[0].gameObject);
        menu.MatchBackGround = Ui("MatchBackGround", canvas, false);
        menu.TryTimer = Label("TryTimer", menu.MatchBackGround);

        fuel.Maxlives = 5;
        fuel.LiveText = Label("LiveText", canvas);
        fuel.TimeText = Label("TimeText", canvas);

        notes.UpdateNoteField = Ui("UpdateNoteField", canvas).transform;
        // The notes object starts inactive under UpdateNoteField.
        Ui("Notes", notes.UpdateNoteField.gameObject, false);
        notes.myTog = Ui("NotesToggle", canvas).Add<Toggle>();

        GameObject popUps = Ui("PopUps", canvas);
        popUps.Add<MenuPopEngine>();
        // Both pop-ups start inactive under PopUps, which holds MenuPopEngine.
        GameObject news = Ui("P0", popUps, false);
        Ui("DontShowToggle", news).Add<Toggle>();
        GameObject update = Ui("update_error", popUps, false);
        Ui("UpdateButton", update);

        GameObject ads = Ui("ADSPanel_1", canvas);
        Ui("AdsWait", ads, false);

        Ui("InstagramButton", canvas).Add<OpenUrl>().myURL = "https://www.instagram.com/";
        Ui("RateDialog", canvas).Add<DialogCloser>();
    }

    static void Loading()
    {
        Loading loading = Obj("Loading").Add<Loading>();
        // Three fixed tips, shown through the single Tip label.
        loading.tips = new[] { "Stay inside the safe zone.", "A bag gives three more slots.", "A helmet softens head hits." };
        loading.tip = Label("Tip", Ui("LoadingCanvas"));
    }

    static void CharacterCreator()
    {
        GameObject engine = Obj("CharacterCreatorEngine");
        CameraFocuser focuser = engine.Add<CameraFocuser>();
        GameObject canvas = Ui("CreatorCanvas");
        focuser.MenuPanel = Ui("MenuPanel", canvas);
        focuser.Characters = Each(Prefabs.Characters, i =>
        {
            GameObject c = Ui("CharButton" + i, canvas);
            // The Lock reads PlayerPrefs when the scene is built: it is active only when no "char"
            // plus index key is stored. With "char3" stored, CharButton3's lock starts inactive.
            Ui("Lock", c, !PlayerPrefs.HasKey("char" + i));
            return c.transform;
        });

        // The preview gets the same clothes set as the player prefabs.
        Prefabs.Clothes(Obj("Preview"));

        GameObject market = Ui("Market", canvas);
        Purchaser purchaser = market.Add<Purchaser>();
        Ui("MarketButton", market);
        Ui("MarketCloth", market, false);
        purchaser.Infit = Ui("InfinityLivesOffer", canvas);
        purchaser.ads = Ui("NoAdsOffer", canvas);
    }

    static void Game()
    {
        Obj("WorldCreatorTerrain").Add<Terrain>();
        Obj("Ground").Add<BoxCollider>();

        // The route centre, ChopperPos and PlaneBound share the point (250, 150, 250).
        GameObject route = Obj("ChopperRoute").At(250, 150, 250);
        ChopperRandomizer randomizer = route.Add<ChopperRandomizer>();
        randomizer.range = 300f;
        randomizer.myc = Color.red;
        Obj("ChopperPos").At(250, 150, 250);
        GameObject bound = Obj("PlaneBound").At(250, 150, 250);
        // Scene view ids are fixed by hand, 1 to 5: canvas 1, game engine 2, PlaneBound 3, door 4
        // and car 5.
        bound.View(3);
        bound.Add<BoxCollider>().isTrigger = true;
        bound.Add<PlaneJumper>();

        GameObject startArea = Obj("StartAreaFields").At(40, 0, 40);
        startArea.Add<BoxCollider>().isTrigger = true;
        Obj("StartItemCleaner", startArea).Add<StartItemCleaner>();
        GameObject poses = Obj("StartPoses");
        // Four poses at x 40, 42, 44 and 46 with z 40, next to the start area's centre (40, 0,
        // 40).
        Transform[] startPoses = Each(4, i => Obj("Pose" + i, poses).At(40 + i * 2, 0, 40).transform);
        GameObject loot = Obj("Loot");
        // Eighty slots in ten columns of eight rows, 15 apart: slot 0 sits at (60, 0, 60), slot 9
        // at (195, 0, 60) and slot 79 at (195, 0, 165).
        for (int i = 0; i < 80; i++) Obj("LootSlot" + i, loot, tag: "LootSlot").At(60 + (i % 10) * 15, 0, 60 + (i / 10) * 15);

        // The circles lie in their parent's x/y plane, which the parent turns onto the ground.
        GameObject circles = Obj("Circles").At(250, 0, 250);
        // Turning 90 degrees about x lays the local x/y plane on the world x/z plane, so scales of
        // 400 and 200 set each circle's extent on the ground; the electric circle is twice the
        // target's size.
        circles.transform.localEulerAngles = new Vector3(90, 0, 0);
        GameObject big = Obj("ElectricCircle", circles);
        big.transform.localScale = new Vector3(400, 400, 1);
        big.Add<CapsuleCollider>().isTrigger = true;
        SafeCircle safe = big.Add<SafeCircle>();
        safe.Multipler = 1;
        GameObject target = Obj("TargetCircle", circles);
        target.transform.localScale = new Vector3(200, 200, 1);
        target.Add<CapsuleCollider>().isTrigger = true;
        target.Add<TargetCircle>();

        GameObject gameengine = Obj("Gameengine");
        gameengine.View(2);
        WeaponTaker taker = gameengine.Add<WeaponTaker>();
        // Sounds and sprites are blank placeholders, named by index where there are several.
        taker.Doors = Blanks<AudioClip>("Door", 2);
        taker.EmptyPlayerModels = Prefabs.DriverModels;
        taker.NormalCross = Blank<Sprite>("NormalCross");
        taker.LockedCrossHair = Blank<Sprite>("LockedCrossHair");
        taker.RecoilCross = Blank<Sprite>("RecoilCross");
        taker.FleshHit = Blanks<AudioClip>("FleshHit", 3);

        GameObject canvas = Ui("MyGameCanvas");
        ControlObject co = canvas.Add<ControlObject>();
        // The canvas carries both ControlObject and view id 1.
        canvas.View(1);
        canvas.Add<AudioSource>();
        RewardedAds rewarded = canvas.Add<RewardedAds>();
        canvas.Add<ReklamInterstitial>();
        Picture("CrossHairBig", canvas);
        // Same names as the menu's ads panel, with AdsWait inactive.
        Ui("AdsWait", Ui("ADSPanel_1", canvas), false);

        WorkerInGame worker = gameengine.Add<WorkerInGame>();
        // The transforms of the player prefabs, in character index order.
        worker.playerPrefab = Each(Prefabs.Characters, i => Prefabs.Players[i].transform);
        worker.Poses = startPoses;
        worker.CircleBig = big.transform;
        worker.CircleTarget = target.transform;
        worker.Times = new float[] { 135, 90, 75 };
        worker.CircleSpeed = 5f;
        worker.mySafe = safe;
        // Four zero vectors to start with.
        worker.VectorArgs = new Vector3[4];
        worker.TimerIcon = Picture("TimerIcon", canvas);
        worker.TimerText = Label("TimerText", canvas);
        worker.AirDropChopper = Prefabs.AirDropChopper;

        co.InventoryLayer = Ui("InventoryLayer", canvas).transform;
        // A zero scale hides the inventory, and with it the bag slots built under it.
        co.InventoryLayer.localScale = Vector3.zero;
        co.blinker = Prefabs.Blinker;
        co.RunIcon = Raw("RunIcon", canvas);
        co.Croucht = Raw("CrouchIcon", canvas);
        GameObject bag = Ui("BagHandlerIcon", co.InventoryLayer.gameObject);
        co.BagHandlerIcon = bag.transform;
        // Six bag slots start inactive, and each DragDropItem's slot equals its index.
        co.ItemPics = Each(6, i =>
        {
            RawImage pic = Raw("BagSlot" + i, bag, false);
            pic.gameObject.Add<DragDropItem>().slot = i;
            return pic;
        });
        co.HealthBar = Picture("HealthBar", canvas);
        co.CounterImage = Picture("CounterImage", canvas);
        // Fills start at zero, as the helmet bar does below.
        co.CounterImage.fillAmount = 0f;
        co.HealthExpectBar = Picture("HealthExpectBar", canvas);
        co.HealthExpectBar.fillAmount = 0f;
        co.ScopeUI = Raw("ScopeUI", canvas);
        co.GrabCanvas = Prefabs.GrabCanvas;
        GameObject weaponSlots = Ui("WeaponSlots", canvas);
        // One icon per weapon, named by its index ("0" to "12") under WeaponSlots, hidden by a
        // zero scale, each with a DropDragWeapon child.
        co.GrabList = Each(Prefabs.WeaponNames.Length, i =>
        {
            GameObject icon = Ui(i.ToString(), weaponSlots);
            icon.transform.localScale = Vector3.zero;
            Ui("Drop" + i, icon).Add<DropDragWeapon>();
            return icon.transform;
        });
        co.It1 = Raw("It1", weaponSlots).transform;
        // Both handles sit 90000 units along x from their parent.
        Ui("Handle1", co.It1.gameObject).At(90000, 0, 0);
        co.It2 = Raw("It2", weaponSlots).transform;
        Ui("Handle2", co.It2.gameObject).At(90000, 0, 0);
        co.IT1no = -1;
        co.IT2no = -1;
        co.Weapons = Prefabs.GroundWeapons;
        // WeaponPercents lines up with WeaponNames (Pan 6, Sniper3 4), and ItemPercent further
        // down lines up with ItemNames (HealthKit 14, Helmet3 4).
        co.WeaponPercents = new float[] { 10, 8, 8, 8, 8, 8, 8, 6, 6, 8, 6, 4, 8 };
        // The bag starts with no entries.
        co.Bag = new int[0];
        // One blank icon texture per item, in ItemNames order.
        co.Items = Blanks<Texture>("ItemIcon", Prefabs.ItemNames.Length);
        co.nllTexture = Blank<Texture>("Empty");
        co.ItemList = Prefabs.GroundItems;
        co.ItemPercent = new float[] { 14, 10, 6, 6, 10, 8, 6, 8, 6, 6, 6, 6, 4, 4 };
        co.ReloadT = Raw("ReloadButton", canvas, false);
        co.AimOnWeaponT = Raw("AimOnWeaponButton", canvas, false);
        co.ToggleT = Raw("ToggleButton", canvas, false);
        co.FireT = Raw("FireButton", canvas, false);
        co.Crouchers = Blanks<Texture>("Crouch", 2);
        co.InfoText = Label("InfoText", canvas);
        co.PingText = Label("PingText", canvas);
        co.Kills = Label("Kills", canvas, "0");
        co.Alives = Label("Alives", canvas);
        co.Helmets = Blanks<Texture>("HelmetIcon", 4);
        co.HelmetIcon = Raw("HelmetIcon", canvas);
        // The helmet icon is hidden by a zero scale.
        co.HelmetIcon.transform.localScale = Vector3.zero;
        co.HelmetIcon.gameObject.Add<DragDropHelmet>();
        co.helmetLive = Picture("HelmetLive", canvas);
        co.helmetLive.fillAmount = 0f;
        co.winmsgs = new[] { "Winner winner!", "Last one standing!" };
        co.almstmsg = new[] { "So close, try again.", "Almost there!" };
        GameObject end = Ui("GameEndMenu", canvas, false);
        co.GameEndMenu = end;
        co.EndMsg = Label("EndMsg", end);
        co.NickNameText = Label("NickNameText", end);
        co.QueryText = Label("QueryText", end);
        co.TotalPointText = Label("TotalPointText", end);
        co.TotalPlayerText = Label("TotalPlayerText", end);
        co.MultipleButton = Ui("MultipleButton", end);
        // ControlObject and RewardedAds hold the same button object.
        rewarded.MultipleButton = co.MultipleButton;
        co.HitScore = Label("HitScore", end);
        co.KillScore = Label("KillScore", end);
        co.RankScore = Label("RankScore", end);
        co.GamePauseMenu = Ui("GamePauseMenu", canvas, false);
        co.Mover = Ui("Mover", canvas).Add<GUITexture>();
        co.Bloods = Prefabs.Bloods;
        co.BloodBox = Ui("BloodBox", canvas).transform;
        co.TestButton = Ui("TestButton", canvas, false).transform;
        co.FoundAnotherRoomMenu = Ui("FoundAnotherRoomMenu", canvas, false).transform;
        co.needplayer = 4;
        co.BulletCountertext = Prefabs.BulletCounter;
        co.BagObject = Ui("BagObject", canvas);
        co.KillOnScreen = Label("KillOnScreen", canvas);
        co.KillInfoTxt = Label("KillInfoTxt", canvas);
        co.DanceButton = Ui("DanceButton", canvas, false);
        co.CamLockIcon = Raw("CamLockIcon", canvas).transform;
        Raw("CamLockMark", co.CamLockIcon.gameObject);
        co.parachuteIcon = Ui("ParachuteButton", canvas, false);
        co.LeftTime = 100f;

        GameObject touch = Obj("TouchController");
        co.touchCtrl = touch.Add<TouchController>();
        // GameTouchControl is handed the TouchController on its own object.
        touch.Add<GameTouchControl>().ctrl = co.touchCtrl;

        // Only the Text component is disabled; the object stays active, so Show prints it with
        // "disabled".
        Label("LoadingTextOpen", canvas).enabled = false;
        GameObject preparing = Ui("PreparingMsg", canvas);
        Label("PreparingText", preparing, "Preparing the plane...");

        GameObject doorCanvas = Ui("DoorCanvas_", canvas);
        doorCanvas.Add<DoorCanvas>();
        Ui("OpenDoorButton", doorCanvas, false);
        // The door has its own trigger, view id 4 and a DoorPanel child with another trigger.
        GameObject door = Obj("Door").At(60, 0, 40);
        door.View(4);
        door.Add<BoxCollider>().isTrigger = true;
        door.Add<Doors>();
        Obj("DoorPanel", door).Add<BoxCollider>().isTrigger = true;

        GameObject carCanvas = Ui("CarCanvas", canvas);
        Ui("GetOutButton", carCanvas);
        Ui("Pedals", carCanvas, false);
        GameObject rcc = Ui("RCCCanvas", canvas);
        co.mybts = rcc.Add<RCC_MobileButtons>();
        // The car is built by Car and handed to ControlObject.
        co.Car = Car();

        GameObject map = Ui("MiniMap", canvas);
        // The mini map and the big map each get their own markers but point at the same two circle
        // transforms.
        NewMap newMap = map.Add<NewMap>();
        newMap.MapImage = Raw("MapImage", map);
        newMap.Needle = Ui("Needle", map).transform;
        newMap.x = Ui("MapX", map).Add<Scrollbar>();
        newMap.z = Ui("MapZ", map).Add<Scrollbar>();
        newMap.TargetCirle = target.transform;
        newMap.TargetCircleUI = Ui("TargetCircleUI", map).transform;
        newMap.ElectricCirle = big.transform;
        newMap.ElectricCircleUI = Ui("ElectricCircleUI", map).transform;
        co.BigMap = Ui("BigMap", canvas, false);
        NewBigMap bigMap = co.BigMap.Add<NewBigMap>();
        bigMap.MapImage = Raw("BigMapImage", co.BigMap);
        bigMap.Needle = Ui("BigNeedle", co.BigMap).transform;
        bigMap.TargetCirle = target.transform;
        bigMap.TargetCircleUI = Ui("BigTargetCircleUI", co.BigMap).transform;
        bigMap.ElectricCirle = big.transform;
        bigMap.ElectricCircleUI = Ui("BigElectricCircleUI", co.BigMap).transform;

        // Built last, after the Prefabs fields it reads are set.
        Effects();
    }

    static GameObject Car()
    {
        // The car stands at (50, 0, 40), beside the start area, with view id 5.
        GameObject car = Obj("Car").At(50, 0, 40);
        car.View(5);
        car.Add<Rigidbody>().mass = 1200f;
        car.Add<AudioSource>();
        car.Add<SphereCollider>().isTrigger = true;
        CarDrive drive = car.Add<CarDrive>();
        CarGround ground = car.Add<CarGround>();
        // Wheels sit at x ±1 and z ±1.5, and each wheel's transform field points at that wheel's
        // own object.
        drive.FL = Obj("FL", car).At(-1, 0, 1.5f).Add<WheelCollider>();
        drive.FR = Obj("FR", car).At(1, 0, 1.5f).Add<WheelCollider>();
        drive.RL = Obj("RL", car).At(-1, 0, -1.5f).Add<WheelCollider>();
        drive.RR = Obj("RR", car).At(1, 0, -1.5f).Add<WheelCollider>();
        drive.FLp = drive.FL.transform;
        drive.FRp = drive.FR.transform;
        drive.RLp = drive.RL.transform;
        drive.RRp = drive.RR.transform;
        drive.EnginePower = 30000f;
        drive.BrakePower = 20000f;
        drive.SteerAngle = 30f;
        drive.maxSpeed = 120f;
        // Com sits half a unit below the car's origin.
        drive.Com = Obj("Com", car).At(0, -0.5f, 0).transform;
        drive.CoverPos = Obj("CoverPos", car).At(0, 1, 0).transform;
        ground.CarCover = Prefabs.CarCover;
        ground.DriverPos = Obj("DriverPos", car).At(-0.4f, 0.5f, 0).transform;
        ground.CamPos = Obj("CamPos", car).At(0, 3, -6).transform;
        // Two exit slots, at x -2 and x 2 on either side.
        ground.OutSlots = new[] { Obj("OutSlot0", car).At(-2, 0, 0).transform, Obj("OutSlot1", car).At(2, 0, 0).transform };
        GameObject prompt = Obj("EnterPrompt", car).At(0, 2, 0);
        ground.Scaler1 = Obj("Scaler1", prompt).transform;
        ground.Icon1 = Obj("Icon1", ground.Scaler1.gameObject).transform;
        ground.Scaler2 = Obj("Scaler2", prompt).transform;
        ground.Icon2 = Obj("Icon2", ground.Scaler2.gameObject).transform;
        // The explosion object starts inactive.
        ground.ExplosionObjet = Obj("Explosion", car, false);
        ground.BodyDriver = Obj("BodyDriver", car).At(-0.4f, 1, 0);
        ground.ExploAudio = Blank<AudioClip>("Explosion");
        return car;
    }

    /// <summary>The small effects, each on an object of its own.</summary>
    static void Effects()
    {
        GameObject fx = Obj("Effects");
        Effects effects = fx.Add<Effects>();
        // The same Blood0 prefab that ControlObject receives through Prefabs.Bloods.
        effects.BloodEffect = Prefabs.Bloods[0];
        PingPonger ping = Ui("PingPonger", fx).Add<PingPonger>();
        // The RawImage goes on PingPonger's own object.
        ping.myImg = ping.gameObject.Add<RawImage>();
        GameObject wheeze = Obj("Wheezing", fx);
        wheeze.Add<AudioSource>();
        wheeze.Add<WheezingScript>().Sounds = Blanks<AudioClip>("Wheeze", 2);
        GameObject cloth = Obj("ClothAvaken", fx);
        ClothAvaken avaken = cloth.Add<ClothAvaken>();
        // The renderer ClothAvaken targets sits on its own object, and Hide starts true.
        avaken.myTarget = cloth.Add<SkinnedMeshRenderer>();
        avaken.Hide = true;
        Obj("Sprite1", fx).Add<h001_findCam>();
        Obj("Sprite2", fx).Add<h002_findCam>();
        Obj("Sprite3", fx).Add<h003_findCam>();
        Obj("Swing", fx).Add<h002_swing>();
        TerrainRand rand = Obj("TerrainRand", fx).Add<TerrainRand>();
        // The prefab is the first ground item, HealthKit.
        rand.prefab = Prefabs.GroundItems[0];
        Obj("CharOffset", fx).Add<CharOffset>().Offset = 0.1f;
    }
}
