// The host's part: the prefabs, registered by name as the Resources folders hold them.
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class Prefabs
{
    /// <summary>
    /// Sizes the player prefabs, the driver models, the menu's character slots and the creator's
    /// buttons alike.
    /// </summary>
    public const int Characters = 13;
    /// <summary>
    /// The index is the weapon id given to WeaponGroundScript; WeaponAmmo here and WeaponPercents
    /// in Scenes line up with it entry for entry.
    /// </summary>
    public static readonly string[] WeaponNames = { "AR1", "Pistol", "SMG1", "AR2", "AR3", "SMG2", "Shotgun", "Sniper1", "Sniper2", "AR4", "Pan", "Sniper3", "Revolver" };
    // Ammo item of each weapon, as ControlObject.weaponPutter places it (-1: none).
    public static readonly int[] WeaponAmmo = { 4, 7, 5, 4, 4, 5, 8, 6, 6, 4, -1, 6, 7 };
    /// <summary>
    /// The position matters: Register treats 4 to 8 as ammo, 9 as the bag, 10 as the vest and 11 to
    /// 13 as helmets, and ItemPercent in Scenes lines up by the same index.
    /// </summary>
    public static readonly string[] ItemNames = { "HealthKit", "Pills", "Scope", "Silencer", "ARAmmo", "SMGAmmo", "SRAmmo", "PSAmmo", "SGAmmo", "Bag", "Vest", "Helmet1", "Helmet2", "Helmet3" };

    /// <summary>
    /// Null until Register runs.
    /// </summary>
    public static GameObject[] Players, GroundWeapons, GroundItems, Bloods, DriverModels, Crates;
    public static GameObject Chopper, AirDropChopper, GrabCanvas, Blinker, BulletCounter, CarCover, WindSound;
    /// <summary>
    /// Host's constructor calls Scenes.Register on every fresh start, and that calls Register; the
    /// flag makes the prefabs and their Resources entries be made once per process and reused
    /// afterwards.
    /// </summary>
    static bool built;

    public static void Register()
    {
        if (built) return;
        built = true;
        // All prefabs are made inside this one callback; Players come last because each player
        // reads WindSound, made earlier in it.
        Engine.Asset(() =>
        {
            GrabCanvas = Obj("GrabCanvas");
            GrabCanvas.Add<GrabMe>();
            GameObject scaler = Obj("Scaler", GrabCanvas);
            // A zero scale hides the icon until something scales the object up.
            scaler.transform.localScale = Vector3.zero;
            Obj("Icon", scaler);

            Blinker = Ui("Blinker");
            Ui("Flash", Blinker).Add<RawImage>();
            // FullBlinker goes on the Flash child, beside its RawImage, not on the root.
            Blinker.transform.GetChild(0).gameObject.Add<FullBlinker>();

            BulletCounter = Ui("BulletCounter");
            BulletCounter.Add<Text>();
            BulletCounter.Add<BulletCountScript>();

            CarCover = Obj("CarCover");
            CarCover.Add<CarCover>();

            WindSound = Obj("WindSound");
            WindSound.Add<AudioSource>().volume = 0f;
            WindSound.Add<WindSound>();

            Bloods = Each(2, i => { GameObject b = Ui("Blood" + i); b.Add<RawImage>(); return b; });
            DriverModels = Each(Characters, i => Obj("DriverModel" + i));

            GroundWeapons = Each(WeaponNames.Length, i =>
            {
                GameObject w = Obj(WeaponNames[i] + "_Ground");
                w.Add<PhotonView>();
                w.Add<BoxCollider>().isTrigger = true;
                // The id equals the weapon's index in WeaponNames.
                w.Add<WeaponGroundScript>().id = i;
                w.Add<RigidOptimizer>();
                return w;
            });

            GroundItems = Each(ItemNames.Length, i =>
            {
                GameObject it = Obj(ItemNames[i]);
                it.Add<PhotonView>();
                it.Add<BoxCollider>().isTrigger = true;
                ItemGround ground = it.Add<ItemGround>();
                ground.id = i;
                // Flags come from the index. Helmet2 (index 12) gets Helmet with Level 2, the Vest
                // (10) gets Level 0, and each ammo item from 4 to 8 carries 30 bullets.
                ground.Bag = i == 9;
                ground.Vest = i == 10;
                ground.Helmet = i >= 11;
                ground.Level = i >= 11 ? i - 10 : 0;
                ground.HelmetLive = 100f;
                ground.BulletCount = i >= 4 && i <= 8 ? 30 : 0;
                it.Add<RigidOptimizer>();
                return it;
            });

            // The same objects as the Helmet3 and Vest ground items, so the air drop drops those
            // prefabs.
            Crates = new[] { GroundItems[13], GroundItems[10] };

            Chopper = Obj("Chopper", tag: "Chopper");
            Chopper.Add<PhotonView>();
            Chopper.Add<BoxCollider>();
            Chopper ch = Chopper.Add<Chopper>();
            // Attach points are children at fixed local offsets from the chopper.
            ch.DropPos = Obj("DropPos", Chopper).At(0, -3, 0).transform;
            ch.CamAimPos = Obj("CamAimPos", Chopper).At(0, 5, -15).transform;
            ch.Pervane1 = Obj("Pervane1", Chopper).At(0, 3, 0).transform;
            ch.Pervane2 = Obj("Pervane2", Chopper).At(0, 2, -8).transform;

            AirDropChopper = Obj("AirDropChopper", tag: "AirDropChopper");
            AirDropChopper.Add<PhotonView>();
            AirDropChopper.Add<BoxCollider>();
            ChopperAirDrop air = AirDropChopper.Add<ChopperAirDrop>();
            air.DropPos = Obj("DropPos", AirDropChopper).At(0, -3, 0).transform;
            air.Pervane1 = Obj("Pervane1", AirDropChopper).At(0, 3, 0).transform;
            air.DropList = Crates;

            Players = Each(Characters, Player);
            return Chopper;
        });
        // Only players, ground weapons, ground items and the two choppers go into Resources; the
        // other prefabs are reached through these static fields.
        foreach (GameObject[] list in new[] { Players, GroundWeapons, GroundItems })
            foreach (GameObject p in list) Resources.Add(p);
        Resources.Add(Chopper);
        Resources.Add(AirDropChopper);
    }

    /// <summary>
    /// The parameter is the index from Each, so the prefabs are Player0 to Player12.
    /// </summary>
    static GameObject Player(int gender)
    {
        GameObject p = Obj("Player" + gender, tag: "WaitingPlayer");
        p.Add<PhotonView>();
        p.Add<CapsuleCollider>();
        PlayerBehaviour pb = p.Add<PlayerBehaviour>();
        pb.playerAnimator = p.Add<Animator>();
        pb.controller = p.Add<Controller>();
        pb.controller.DiveSound = WindSound;

        Clothes(p);
        p.Add<ClothSerializer>();
        DanceAnimator dance = p.Add<DanceAnimator>();
        dance.standart = Blank<RuntimeAnimatorController>("Standart");
        dance.dance = Blank<RuntimeAnimatorController>("Dance");
        // The animator starts on the standart controller, so DanceAnimator switches between this
        // one and the dance controller.
        pb.playerAnimator.runtimeAnimatorController = dance.standart;

        // The compass, camera and hand-held weapons hang under a pivot 1.7 units above the
        // player's origin.
        GameObject pivot = Obj("CamPivot", p).At(0, 1.7f, 0);
        // The compass rides with the player's view, so it turns from the player toward the circle.
        GameObject compass = Obj("Compass", pivot);
        compass.Add<Compass>();
        Obj("CompassArrow", compass, false);
        GameObject cam = Obj("PlayerCamera", pivot, tag: "MainCamera");
        Camera camera = cam.Add<Camera>();
        camera.fieldOfView = 75f;
        camera.farClipPlane = 80f;
        pb.cam = cam.transform;
        pb.cameraBehaviour = cam.Add<CameraBehaviour>();
        pb.cameraBehaviour.AimLooker = Obj("AimLooker", cam);

        GameObject hands = Obj("Weapons", cam);
        // Each hand-held weapon starts inactive and takes its numbers from WeaponAmmo. Ammo 6
        // makes a scoped weapon with damage 80 and a 5-round magazine; any other value gives 20
        // and 30. Sniper1 (index 7) gets 80 and 5, and the Pan (index 10, ammo -1) falls back to
        // ammo type 4 with 20 and 30.
        pb.weapons = Each(WeaponNames.Length, i =>
        {
            WeaponBase w = Obj(WeaponNames[i], hands, false).Add<WeaponBase>();
            w.ammoType = WeaponAmmo[i] == -1 ? 4 : WeaponAmmo[i];
            w.Scopable = WeaponAmmo[i] == 6;
            w.damage = WeaponAmmo[i] == 6 ? 80f : 20f;
            w.magazine = WeaponAmmo[i] == 6 ? 5 : 30;
            return w;
        });

        HUDBehaviour hud = p.Add<HUDBehaviour>();
        GameObject hudPanel = Ui("HUD", p);
        hud.weaponAmmo = Label("WeaponAmmo", hudPanel);
        hud.weaponIcon = Picture("WeaponIcon", hudPanel);
        hud.centerCross = Picture("CenterCross", Ui("CrossPanel", Ui("CrossCanvas", p)));
        return p;
    }

    /// <summary>The clothes a character can wear, each hidden until ClothPicker picks it.</summary>
    public static void Clothes(GameObject owner)
    {
        // Shared by every player prefab and the creator scene's Preview, so both carry the same
        // ClothPicker lists.
        GameObject clothes = Obj("Clothes", owner);
        ClothPicker picker = owner.Add<ClothPicker>();
        picker.Hairs = Cloth("Hair", 2, clothes);
        picker.Tops = Cloth("Top", 2, clothes);
        picker.Pants = Cloth("Pant", 2, clothes);
        picker.Shoes = Cloth("Shoe", 2, clothes);
        picker.Bags = Cloth("Bag", 1, clothes);
        picker.Packs = Cloth("Pack", 1, clothes);
        picker.Vests = Cloth("Vest", 1, clothes);
        picker.Helmets = Cloth("Helmet", 3, clothes);
        picker.Masks = Cloth("Mask", 1, clothes);
        picker.Glases = Cloth("Glass", 1, clothes);
    }

    /// <summary>
    /// Parts are named kind plus index and start inactive, so Cloth("Helmet", 3, parent) gives
    /// Helmet0, Helmet1 and Helmet2.
    /// </summary>
    static GameObject[] Cloth(string kind, int count, GameObject parent)
    {
        return Each(count, i =>
        {
            GameObject c = Obj(kind + i, parent, false);
            c.Add<SkinnedMeshRenderer>();
            return c;
        });
    }
}
