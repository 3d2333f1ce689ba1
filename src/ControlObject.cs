/*
 * Runs the in-match touch HUD: it passes on-screen button presses to the local player's Controller
 * and PlayerBehaviour, refreshes the health, helmet, kill and player-count displays each frame,
 * and manages two weapon slots and a bag of item ids. The master client spawns loot into tagged
 * slots when the room's MaxPlayers is 1. Once enough WaitingPlayer objects exist it counts
 * LeftTime down, and OnPhotonSerializeView streams that value to the other players. Dropped
 * weapons, items, ammo, helmets and bags go by RPC to the master client, which creates them as
 * scene objects. Healing uses share ScreenCount, ScreenStarter and their coroutine handles, so a
 * new use or any movement cancels the one in progress. PlayerDead scores the match, stores the
 * points in PlayerPrefs and drops everything carried.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;
/// <inheritdoc />
public class ControlObject : Photon.MonoBehaviour
{
    /// <summary>
    ///     Current run mode flag, while on the player keeps running forward
    /// </summary>
    private bool _running;

    #region Public Values

    /// <summary>
    ///     inventory ui layer
    /// </summary>
    public Transform InventoryLayer;

    /// <summary>
    ///     Effect object spawned over this canvas by FullBlinker
    /// </summary>
    public GameObject blinker;

    /// <summary>
    ///     Run mode toggle image, button on-off state represent like changing color
    /// </summary>
    public RawImage RunIcon;

    /// <summary>
    ///     Crouch toggle image, button pressed releaed change for crouch multipler image
    /// </summary>
    public RawImage Croucht;

    /// <summary>
    ///     Hold belongings layer for player
    /// </summary>
    public Transform BagHandlerIcon;

    /// <summary>
    ///     HP live bar
    /// </summary>
    public Image HealthBar;

    /// <summary>
    ///     HP, indicater, when heal taken, while healing waits holder image can see this
    /// </summary>
    public Image CounterImage;

    /// <summary>
    ///     View finder image spot for weapon scopes
    /// </summary>
    public RawImage ScopeUI;

    /// <summary>
    ///     Main player behaviour flow target, All player behaviours flows through this flag
    /// </summary>
    public PlayerBehaviour myPlayerBehav;

    /// <summary>
    ///     Main Movemet routine flag
    /// </summary>
    public Controller myManController;

    /// <summary>
    ///     Current expected health after healing process has done
    /// </summary>
    public Image HealthExpectBar;

    /// <summary>
    ///     How many kills you do on the game
    /// </summary>
    public int KillCount;

    public GameObject GrabCanvas;

    /// <summary>
    /// Weapon icons indexed by weapon number; PlaceWeaponIcon moves one onto a slot and DropWeapon
    /// hides it by scaling it to zero.
    /// </summary>
    public Transform[] GrabList;
    public bool Item1Has;
    public bool Item2Has;
    public Transform It1;
    public Transform It2;
    /// <summary>
    /// Weapon numbers held in slot 1 and slot 2; DropButton sets -1 when it empties a slot.
    /// </summary>
    public int IT1no;
    public int IT2no;
    /// <summary>
    /// 1 or 2, set by SwitchWeapon; once both slots are full, GrabWeapon replaces the weapon in
    /// this slot.
    /// </summary>
    public int SelectedWeaponSlot;
    public GameObject[] Weapons;
    /// <summary>
    /// Percent per Weapons entry; weaponPutter scales WeaponCount by it to decide how many of that
    /// weapon to spawn.
    /// </summary>
    public float[] WeaponPercents;
    public bool Bagged;
    /// <summary>
    /// Item id per bag slot, -1 when empty; the id indexes Items and ItemList, 4 to 8 are ammo
    /// types, 2 sets hasScope, 3 sets hasSilencer, and 0 and 1 start the two healing uses.
    /// </summary>
    public int[] Bag;
    public Texture[] Items;
    public Texture nllTexture;
    /// <summary>
    /// One picture per bag slot, with the same index as Bag.
    /// </summary>
    public RawImage[] ItemPics;
    public GameObject[] ItemList;
    /// <summary>
    /// Percent per ItemList entry, used by ItemPutter the way weaponPutter uses WeaponPercents.
    /// </summary>
    public float[] ItemPercent;
    public bool hasSilencer;
    public bool hasScope;
    /// <summary>
    /// Loot counts that Start derives from the number of LootSlot objects.
    /// </summary>
    public int ItemCount;
    public int WeaponCount;
    public RawImage ReloadT;
    public RawImage AimOnWeaponT;
    public RawImage ToggleT;
    public RawImage FireT;
    public Texture[] Crouchers;
    public Text InfoText;
    public Text PingText;
    public Text Kills;
    public Text Alives;
    public Texture[] Helmets;
    public RawImage HelmetIcon;
    public Image helmetLive;
    public string[] winmsgs;
    public string[] almstmsg;
    public Text EndMsg;
    public Text NickNameText;
    public Text QueryText;
    public Text TotalPointText;
    public Text TotalPlayerText;
    public GameObject MultipleButton;
    public Text HitScore;
    public Text KillScore;
    public Text RankScore;
    public GUITexture Mover;
    public GameObject[] Bloods;
    public Transform TestButton;
    public Transform FoundAnotherRoomMenu;
    /// <summary>
    /// The countdown starts once the WaitingPlayer objects number at least needplayer + 1;
    /// StartTest sets this to 0 so the master client alone is enough.
    /// </summary>
    public int needplayer;
    public RCC_MobileButtons mybts;
    public GameObject Car;
    public GameObject BulletCountertext;
    public GameObject BagObject;
    public TouchController touchCtrl;
    public Text KillOnScreen;
    public Text KillInfoTxt;
    public GameObject DanceButton;
    public GameObject BigMap;

    /// <summary>
    ///     Accumulated amount of damage made by a player during a match
    /// </summary>
    public float dmgTotal;

    /// <summary>
    /// Ammo amount that bulletCheck adds to the matching reserve when an ammo id is grabbed.
    /// </summary>
    public int GrabbedAmmo;
    public GameObject GameEndMenu;
    public GameObject GamePauseMenu;
    public Transform CamLockIcon;
    public Transform BloodBox;

    #endregion

    #region Photon Values

    /// <summary>
    ///     Parachute ui icon
    /// </summary>
    public GameObject parachuteIcon;

    /// <summary>
    ///     Seconds left until the match starts, synced from the master client
    /// </summary>
    public float LeftTime;

    /// <summary>
    ///     Player count when the room was closed, shared by the master client
    /// </summary>
    public int StartPlayerCount;

    #endregion

    #region Private Values

    private bool pillEffect;

    private GameObject[] WeaponSlots;
    private int[] BagTemp;
    /// <summary>
    /// Set once the master client sees enough waiting players; together with startedC it lets
    /// LeftTime count down.
    /// </summary>
    private bool Starting;
    private bool StartOnce;
    private bool startedC;
    /// <summary>
    /// Lets CountToStart run only once after the countdown ends.
    /// </summary>
    private bool JumpOnce;
    private bool UsingHealthCare;
    /// <summary>
    /// Elapsed time and total length of the current healing use; Update turns their ratio into
    /// CounterImage's fill, e.g. 1 s into a 4 s medkit gives 0.25.
    /// </summary>
    private float ScreenCount;
    private float ScreenStarter;
    private bool UsingPills;
    // The running waits, so that a cancel stops the very one that a use started.
    private IEnumerator HealthWait;
    private IEnumerator PillWait;
    /// <summary>
    /// Seconds of pill effect left, capped at 60; PillMe heals more when it is higher, and Update
    /// counts it down.
    /// </summary>
    private float pillCounter;
    private int AliveCount;
    private bool MapOpened;
    private Vector2 DeltaPos;
    private Vector2 ClickPos;
    private int FID;
    private WeaponTaker mysoundsource;
    private GameObject[] CarSlots;
    /// <summary>
    /// True while the inventory layer is shown; Walker zeroes movement then.
    /// </summary>
    private bool Invent;
    private bool IsBullet;
    private float queryMultipler;
    private float KillPoint;
    private float RankPoint;
    private float PointTotal;
    private bool paused;

    #endregion

    private void Start()
    {
        FID = -1;
        // ItemPutter sets MaxPlayers to 15 when it finishes, so this spawning branch runs only
        // while the room still has MaxPlayers 1. It reopens the room for others to join.
        if (PhotonNetwork.room.MaxPlayers == 1 && PhotonNetwork.player.isMasterClient)
        {
            PhotonNetwork.room.IsOpen = true;
            PhotonNetwork.room.IsVisible = true;
            // Example: 100 LootSlot objects give 100 / 2 - 5 = 45 weapons and 45 items.
            WeaponCount = GameObject.FindGameObjectsWithTag("LootSlot").Length / 2 - 5;
            ItemCount = GameObject.FindGameObjectsWithTag("LootSlot").Length / 2 - 5;
            PutObjects();
        }
        Croucht.texture = Crouchers[0];
        // Makes the starting bag three slots; slots beyond the length Bag had before are set to -1
        // and their icons shown.
        BagLenght(3);
        NickNameText.text = PlayerPrefs.GetString("NickName");
        StartCoroutine(openButton());
        // Kept so GetDamege can pick a flesh-hit clip from it.
        mysoundsource = GameObject.Find("Gameengine").GetComponent<WeaponTaker>();
    }

    private void OnApplicationFocus(bool pauseStatus)
    {
        // Losing focus (false) while the countdown still has more than one second left disconnects
        // from Photon.
        if (!pauseStatus && LeftTime > 1f)
        {
            PhotonNetwork.Disconnect();
        }
    }

    private IEnumerator openButton()
    {
        yield return new WaitForSeconds(60f);
        // After a minute with no other player in the room, offers the test button that StartTest
        // and NoThanks answer.
        if (PhotonNetwork.otherPlayers.Length == 0)
        {
            TestButton.gameObject.SetActive(true);
        }
    }

    public void GotKill(string VictimName)
    {
        KillCount++;
        Kills.text = KillCount.ToString();
        // Example: one kill shows "1 kill", three show "3 kills"; KillText clears it after 10
        // seconds.
        KillOnScreen.text = KillCount + (KillCount == 1 ? " kill" : " kills");
        StartCoroutine(KillText());
        // Sent to every client so each one shows the kill line through KillInfo.
        photonView.RPC("KillInfo", PhotonTargets.All, PlayerPrefs.GetString("NickName"), VictimName, myPlayerBehav.currentWeapon.name);
    }

    [PunRPC]
    private void KillInfo(string KillerName, string VictimName, string WeaponName)
    {
        // Each call starts its own 10-second clear through CleanKillInfo.
        KillInfoTxt.text = KillerName + " killed " + VictimName + " with " + WeaponName;
        StartCoroutine(CleanKillInfo());
    }

    private IEnumerator CleanKillInfo()
    {
        yield return new WaitForSeconds(10f);
        KillInfoTxt.text = string.Empty;
    }

    private IEnumerator KillText()
    {
        yield return new WaitForSeconds(10f);
        KillOnScreen.text = string.Empty;
    }

    /// <summary>
    /// Copies the old contents into BagTemp, then rebuilds Bag at length Ln. Slots that existed
    /// before keep their ids, and new slots start empty at -1 and show their BagHandlerIcon child.
    /// Example: growing from 3 to 6 keeps slots 0 to 2 and activates icons 3 to 5. Shrinking drops
    /// the trailing slots.
    /// </summary>
    public void BagLenght(int Ln)
    {
        int oldLength = Bag.Length;
        BagTemp = new int[oldLength];
        for (int i = 0; i < oldLength; i++)
        {
            BagTemp[i] = Bag[i];
        }

        Bag = new int[Ln];
        for (int slot = 0; slot < Ln; slot++)
        {
            if (slot >= oldLength)
            {
                Bag[slot] = -1;
                BagHandlerIcon.GetChild(slot).gameObject.SetActive(true);
            }
            else
            {
                Bag[slot] = BagTemp[slot];
            }
        }
    }

    /// <summary>
    /// True when at least one bag slot holds -1; the loop keeps going after a match but the result
    /// is the same.
    /// </summary>
    public bool HasSlot()
    {
        bool found = false;
        for (int i = 0; i < Bag.Length; i++)
        {
            if (Bag[i] == -1)
            {
                found = true;
            }
        }
        return found;
    }

    public void NoThanks()
    {
        TestButton.gameObject.SetActive(false);
    }

    public void StartTest()
    {
        // With needplayer 0 the master client counts as enough players. A LeftTime of 10 is below
        // 20, so the next Update closes the room and starts the countdown.
        needplayer = 0;
        LeftTime = 10f;
        TestButton.gameObject.SetActive(false);
    }

    public void CloseAnotherMenu()
    {
        FoundAnotherRoomMenu.gameObject.SetActive(false);
    }

    public void StartDancing()
    {
        myManController.GetComponent<DanceAnimator>().DanceMe();
    }

    [PunRPC]
    private void ShaereStartCount(int x)
    {
        // Received on non-master clients so PlayerDead can scale rank points by the starting
        // player count.
        StartPlayerCount = x;
    }

    private void Update()
    {
        if (myPlayerBehav.HelmetMultipler > 0f)
        {
            // Example: HelmetLive 30 gives a fill of 0.7.
            helmetLive.fillAmount = 1f - myPlayerBehav.HelmetLive / 100f;
        }
        Croucht.texture = myPlayerBehav.crouch ? Crouchers[1] : Crouchers[0];

        // The player object may be spawned after this canvas, so both references are looked up by
        // tag each frame until found.
        if (!myManController && GameObject.FindGameObjectWithTag("Player") != null)
        {
            myManController = GameObject.FindGameObjectWithTag("Player").GetComponent<Controller>();
        }
        if (!myPlayerBehav && GameObject.FindGameObjectWithTag("Player") != null)
        {
            myPlayerBehav = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerBehaviour>();
        }

        UICheck();

        if (PhotonNetwork.player.isMasterClient)
        {
            // The first time enough players are waiting, a Chopper is created if none exists;
            // Starting keeps this block from running again.
            if (!Starting && GameObject.FindGameObjectsWithTag("WaitingPlayer").Length >= needplayer + 1)
            {
                Starting = true;
                if (GameObject.FindGameObjectWithTag("Chopper") == null)
                {
                    Transform chopperPos = GameObject.Find("ChopperPos").transform;
                    GameObject chopperRoute = GameObject.Find("ChopperRoute");
                    chopperPos.position = chopperRoute.transform.position;
                    // The route point gets a random heading. The chopper is parented to it, moved
                    // back by the randomizer's range on its local z axis and turned to face the
                    // point, so it starts on a random side of the map.
                    chopperPos.eulerAngles = new Vector3(0f, Random.Range(0, 360), 0f);
                    GameObject chopper = PhotonNetwork.InstantiateSceneObject("Chopper", chopperPos.position, chopperPos.rotation, 0, null);
                    chopper.transform.parent = chopperPos;
                    chopper.transform.localPosition = new Vector3(0f, 0f, -chopperRoute.GetComponent<ChopperRandomizer>().range);
                    chopper.transform.LookAt(chopperPos.position);
                    // Keeps only the yaw from LookAt so the chopper stays level.
                    chopper.transform.localEulerAngles = new Vector3(0f, chopper.transform.localEulerAngles.y, 0f);
                }
                startedC = true;
            }

            // Below 20 seconds the room is closed and hidden once, since IsOpen turns false here.
            // The number of waiting players at that moment becomes StartPlayerCount and is sent to
            // the others.
            if (LeftTime < 20f && PhotonNetwork.room.IsOpen)
            {
                PhotonNetwork.room.IsOpen = false;
                PhotonNetwork.room.IsVisible = false;
                StartPlayerCount = GameObject.FindGameObjectsWithTag("WaitingPlayer").Length;
                photonView.RPC("ShaereStartCount", PhotonTargets.Others, StartPlayerCount);
            }

            // Clamps at zero; the countdown below only subtracts time while enough players are
            // still waiting.
            if (LeftTime <= 0f)
            {
                LeftTime = 0f;
                StartOnce = true;
            }

            if (startedC && Starting && GameObject.FindGameObjectsWithTag("WaitingPlayer").Length >= needplayer + 1)
            {
                LeftTime -= Time.deltaTime;
            }
        }
        else if (GameObject.FindGameObjectsWithTag("WaitingPlayer").Length < PhotonNetwork.otherPlayers.Length)
        {
            PhotonNetwork.ReconnectAndRejoin();
        }

        if (LeftTime <= 0f)
        {
            // JumpOnce makes CountToStart run once, even though LeftTime stays at zero for the
            // rest of the match.
            if (!JumpOnce)
            {
                CountToStart();
            }
            InfoText.text = string.Empty;
            // After the start, the live count is every Enemy plus Player object.
            Alives.text = (GameObject.FindGameObjectsWithTag("Enemy").Length + GameObject.FindGameObjectsWithTag("Player").Length).ToString();
            Starting = true;
        }
        else
        {
            // Shows the countdown text only below 99 seconds, floored, e.g. 12.7 shows "Game
            // Starts in 12".
            if (LeftTime < 99f)
            {
                InfoText.text = "Game Starts in " + Mathf.FloorToInt(LeftTime);
            }
            Alives.text = GameObject.FindGameObjectsWithTag("WaitingPlayer").Length.ToString();
            TotalPlayerText.text = "/" + Alives.text;
        }

        HealthBar.fillAmount = myPlayerBehav.life / 100f;

        // Any movement input during a medkit or pill use cancels both uses.
        if (UsingHealthCare || UsingPills)
        {
            ScreenCount += Time.deltaTime;
            CounterImage.fillAmount = ScreenCount / ScreenStarter;
            if (myManController.xAxis != 0f || myManController.yAxis != 0f)
            {
                cancelHealth();
                cancelPills();
            }
        }

        if (pillEffect)
        {
            // The health bar fades from green toward white as the effect runs out. At zero the
            // effect ends and CancelInvoke stops the repeating PillMe.
            if (pillCounter > 0f)
            {
                pillCounter -= Time.deltaTime;
                HealthBar.color = Color.Lerp(Color.white, Color.green, pillCounter / 60f);
            }
            else
            {
                pillCounter = 0f;
                HealthBar.color = Color.white;
                pillEffect = false;
                CancelInvoke();
            }
        }

        // Drag on touch zone 0 turns the camera; without a press the look delta is zero so the
        // camera stops.
        TouchZone lookZone = touchCtrl.GetZone(0);
        if (lookZone.UniPressed(false, false))
        {
            DeltaPos = lookZone.GetUniDragDelta(TouchCoordSys.SCREEN_CM, true);
        }
        else
        {
            DeltaPos = Vector2.zero;
        }
        Looker(DeltaPos);
    }

    public void MapFocuser()
    {
        if (MapOpened)
        {
            CloseMap();
        }
        else
        {
            OpenMap();
        }
    }

    private void OpenMap()
    {
        MapOpened = true;
        BigMap.SetActive(true);
    }

    private void CloseMap()
    {
        MapOpened = false;
        BigMap.SetActive(false);
    }

    private void CountToStart()
    {
        // Sends the player to the plane and hides the start area; JumpOnce is set first so Update
        // does not call this again.
        JumpOnce = true;
        myManController.GoToPlane();
        GameObject.Find("StartAreaFields").SetActive(false);
    }

    private void UICheck()
    {
        // With no weapon in either slot, the combat buttons are hidden; the check on ReloadT keeps
        // this from running every frame.
        if (!Item1Has && !Item2Has)
        {
            if (ReloadT.gameObject.activeInHierarchy)
            {
                AimOnWeaponT.gameObject.SetActive(false);
                ToggleT.gameObject.SetActive(false);
                FireT.gameObject.SetActive(false);
                ReloadT.gameObject.SetActive(false);
            }
        }
        else
        {
            // Aim and fire buttons follow whether a weapon is equipped, while toggle and reload
            // stay up whenever a slot holds a weapon.
            AimOnWeaponT.gameObject.SetActive(myPlayerBehav.equippedWeapon);
            FireT.gameObject.SetActive(myPlayerBehav.equippedWeapon);
            if (!ReloadT.gameObject.activeInHierarchy)
            {
                ToggleT.gameObject.SetActive(true);
                ReloadT.gameObject.SetActive(true);
            }
        }
    }

    public void PutObjects()
    {
        // weaponPutter spawns weapons, then starts CarPutter and ItemPutter, so every spawn uses
        // the slots still tagged LootSlot.
        StartCoroutine(weaponPutter());
        WeaponSlots = GameObject.FindGameObjectsWithTag("LootSlot");
    }

    /// <summary>
    ///     Takes a free loot slot at random, marks it as used and returns its position
    /// </summary>
    private Vector3 TakeRandomSlot()
    {
        // Retagging the chosen slot as Finish removes it from the next search, so no slot gets two
        // spawns. This needs at least one LootSlot left.
        WeaponSlots = GameObject.FindGameObjectsWithTag("LootSlot");
        GameObject slot = WeaponSlots[Random.Range(0, WeaponSlots.Length)];
        slot.tag = "Finish";
        return slot.transform.position;
    }

    private IEnumerator ItemPutter()
    {
        for (int x = 0; x < ItemList.Length; x++)
        {
            // For entries after the first, the range starts at the previous entry's share and ends
            // at that share plus this entry's. Example: ItemCount 40 with percents 25 and 20 gives
            // 0 to 10 for the first entry and 10 to 18 for the second, i.e. 10 and 8 spawns.
            int from = x == 0 ? 0 : Mathf.FloorToInt(ItemCount * ItemPercent[x - 1] / 100f);
            int to = x == 0
                ? Mathf.FloorToInt(ItemCount * ItemPercent[x] / 100f)
                : Mathf.FloorToInt(ItemCount * (ItemPercent[x - 1] / 100f)) + Mathf.FloorToInt(ItemCount * ItemPercent[x] / 100f);
            for (int i = from; i < to; i++)
            {
                Vector3 pos = TakeRandomSlot();
                PhotonNetwork.InstantiateSceneObject(ItemList[x].name, pos, Quaternion.identity, 0, null);
                yield return new WaitForSeconds(0.1f);
            }
        }
        // Raising MaxPlayers here closes the guard in Start, so loot is placed only once.
        PhotonNetwork.room.MaxPlayers = 15;
        Resources.UnloadUnusedAssets();
    }

    private IEnumerator weaponPutter()
    {
        for (int x = 0; x < Weapons.Length; x++)
        {
            // Same range calculation as ItemPutter, over WeaponCount and WeaponPercents.
            int from = x == 0 ? 0 : Mathf.FloorToInt(WeaponCount * WeaponPercents[x - 1] / 100f);
            int to = x == 0
                ? Mathf.FloorToInt(WeaponCount * WeaponPercents[x] / 100f)
                : Mathf.FloorToInt(WeaponCount * (WeaponPercents[x - 1] / 100f)) + Mathf.FloorToInt(WeaponCount * WeaponPercents[x] / 100f);
            for (int i = from; i < to; i++)
            {
                Vector3 pos = TakeRandomSlot();
                PhotonNetwork.InstantiateSceneObject(Weapons[x].name, pos, Quaternion.identity, 0, null);

                // Chooses an ammo item to place beside the weapon. Per bulletCheck, ids 4 to 8
                // feed the AR, SMG, SR, PS and SG reserves. Weapon 0 always gets ItemList[4],
                // placed two units higher; weapons not listed get no ammo.
                int ammoItem = -1;
                if (x == 3 || x == 4 || x == 9)
                {
                    ammoItem = 4;
                }
                if (x == 2 || x == 5)
                {
                    ammoItem = 5;
                }
                if (x == 7 || x == 8 || x == 11)
                {
                    ammoItem = 6;
                }
                if (x == 1 || x == 12)
                {
                    ammoItem = 7;
                }
                if (x == 6)
                {
                    ammoItem = 8;
                }

                if (x == 0)
                {
                    PhotonNetwork.InstantiateSceneObject(ItemList[4].name, pos + Random.insideUnitSphere + Vector3.up * 2f, Quaternion.identity, 0, null);
                }
                else if (ammoItem != -1)
                {
                    PhotonNetwork.InstantiateSceneObject(ItemList[ammoItem].name, pos + Random.insideUnitSphere, Quaternion.identity, 0, null);
                }
                yield return new WaitForSeconds(0.1f);
            }
        }
        // Cars and items are placed only after all weapons are down.
        StartCoroutine(CarPutter());
        StartCoroutine(ItemPutter());
    }

    private IEnumerator CarPutter()
    {
        // With a count of zero, CarPutter's loop body does not run.
        const int carCount = 0;
        for (int x = 0; x < carCount; x++)
        {
            CarSlots = GameObject.FindGameObjectsWithTag("CarSlot");
            CarSlots[Random.Range(0, CarSlots.Length)].tag = "Finish";
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void Inventory()
    {
        Invent = !Invent;
        // The layer is shown or hidden by scale rather than by deactivating it.
        InventoryLayer.localScale = Invent ? Vector3.one : Vector3.zero;
    }

    public void GrabWeapon(int no)
    {
        // Fills slot 1, then slot 2; with both full it drops the weapon in the selected slot and
        // puts the new one there. A first weapon is switched to only when slot 2 is also empty.
        if (!Item1Has)
        {
            IT1no = no;
            PlaceWeaponIcon(no, It1, 1);
            Item1Has = true;
            if (!Item2Has)
            {
                SwitchWeapon(no);
            }
        }
        else if (!Item2Has)
        {
            IT2no = no;
            PlaceWeaponIcon(no, It2, 2);
            Item2Has = true;
        }
        else if (SelectedWeaponSlot == 1)
        {
            GrabList[IT1no].localScale = Vector3.zero;
            DropWeapon(IT1no);
            SwitchWeapon(no);
            IT1no = no;
            PlaceWeaponIcon(no, It1, 1);
            Item1Has = true;
        }
        else if (SelectedWeaponSlot == 2)
        {
            GrabList[IT2no].localScale = Vector3.zero;
            DropWeapon(IT2no);
            SwitchWeapon(no);
            IT2no = no;
            PlaceWeaponIcon(no, It2, 2);
            Item2Has = true;
        }
    }

    /// <summary>
    ///     Moves the grabbed weapon icon onto a weapon slot and brings the slot's drop handle into view
    /// </summary>
    private void PlaceWeaponIcon(int no, Transform slot, int slotNo)
    {
        // The DropDragWeapon child learns which slot (1 or 2) its icon now sits in.
        GrabList[no].position = slot.position;
        GrabList[no].localScale = Vector3.one;
        GrabList[no].GetChild(0).GetComponent<DropDragWeapon>().WeaponNo = slotNo;
        SetSlotHandleX(slot, 0f);
    }

    /// <summary>
    /// PlaceWeaponIcon moves the handle to x 0 to show it, and DropButton moves it to x 90000 to
    /// push it off screen.
    /// </summary>
    private static void SetSlotHandleX(Transform slot, float x)
    {
        Transform handle = slot.GetChild(0);
        handle.localPosition = new Vector3(x, handle.localPosition.y, handle.localPosition.z);
    }

    private static void FadeSlot(Transform slot)
    {
        RawImage icon = slot.GetComponent<RawImage>();
        Color faded = icon.color;
        // Quarters the current alpha, so repeated calls compound: 1 becomes 0.25, then 0.0625.
        // SwitchWeapon's full-alpha colors reset it.
        faded.a /= 4f;
        icon.color = faded;
    }

    public void DropButton(int x)
    {
        // Dropping a slot switches to the other slot's weapon if there is one, otherwise it calls
        // Equiping.
        if (x == 1 && Item1Has)
        {
            if (Item2Has)
            {
                SwitchWeapon(IT2no);
            }
            else
            {
                Equiping();
            }
            DropWeapon(IT1no);
            IT1no = -1;
            Item1Has = false;
            SetSlotHandleX(It1, 90000f);
            FadeSlot(It1);
        }
        if (x == 2 && Item2Has)
        {
            if (Item1Has)
            {
                SwitchWeapon(IT1no);
            }
            else
            {
                Equiping();
            }
            DropWeapon(IT2no);
            IT2no = -1;
            Item2Has = false;
            SetSlotHandleX(It2, 90000f);
            FadeSlot(It2);
        }
    }

    public void DropWeapon(int no)
    {
        // Hides the icon and asks the master client to spawn the weapon at the player's feet.
        print(no);
        GrabList[no].localScale = Vector3.zero;
        photonView.RPC("weapondroprpc", PhotonTargets.MasterClient, no, myManController.transform.position);
    }

    [PunRPC]
    private void weapondroprpc(int itemNo, Vector3 pos)
    {
        // Ignores weapon numbers outside Weapons, such as the -1 of an emptied slot.
        if (itemNo < 0 || itemNo >= Weapons.Length)
        {
            return;
        }
        PhotonNetwork.InstantiateSceneObject(Weapons[itemNo].name, pos, Quaternion.identity, 0, null);
    }

    public void Jump()
    {
        myManController.Jumper();
    }

    public void CheckRun()
    {
        // Turns run mode off if it is on, since Run toggles.
        if (_running)
        {
            Run();
        }
    }

    public void Run()
    {
        _running = !_running;
        RunIcon.color = _running ? Color.green : Color.white;
    }

    public void Crouch()
    {
        myManController.Crouching = true;
    }

    public void Prone()
    {
        myManController.Proning = true;
    }

    public void JumpFromPlane()
    {
        myManController.JumpFromPlane();
    }

    public void AimOnWeapon()
    {
        myManController.AimOnWeapon = !myManController.AimOnWeapon;
        Transform aimLooker = myPlayerBehav.cameraBehaviour.AimLooker.transform;
        // Aiming reparents the AimLooker from the camera to the camera's parent, and leaving aim
        // moves it back. Either way its local position is reset to zero.
        if (myManController.AimOnWeapon)
        {
            myPlayerBehav.aim = true;
            AimOnWeaponT.color = Color.green;
            aimLooker.parent = myPlayerBehav.cam.parent;
        }
        else
        {
            AimOnWeaponT.color = Color.white;
            aimLooker.parent = myPlayerBehav.cam;
        }
        aimLooker.localPosition = Vector3.zero;

        if (myManController.AimOnWeapon && !myPlayerBehav.aim)
        {
            myManController.Aiming = true;
        }

        // With a scope and a scopable weapon, aiming narrows the view to 25 and widens far clip
        // and fog, then halves look sensitivity. Leaving aim restores 75 and 80 and doubles
        // sensitivity back. The halving and doubling cancel out only when both toggles pass this
        // check.
        if (hasScope && myPlayerBehav.currentWeapon.Scopable && myPlayerBehav)
        {
            Camera cam = myPlayerBehav.cam.GetComponent<Camera>();
            cam.nearClipPlane = 0.01f;
            if (myManController.AimOnWeapon)
            {
                cam.fieldOfView = 25f;
                cam.farClipPlane = 160f;
                RenderSettings.fogEndDistance = 155f;
                myPlayerBehav.cameraBehaviour.mouseSensitivity /= 2f;
            }
            else
            {
                cam.fieldOfView = 75f;
                cam.farClipPlane = 80f;
                RenderSettings.fogEndDistance = 80f;
                myPlayerBehav.cameraBehaviour.mouseSensitivity *= 2f;
            }
        }
    }

    public void Reload()
    {
        myManController.Reloading = true;
    }

    /// <summary>
    /// Turns off the scope overlay and resets field of view and aim state along with the equip
    /// request.
    /// </summary>
    public void Equiping()
    {
        myManController.Equiping = true;
        ScopeUI.enabled = false;
        Camera cam = myPlayerBehav.cam.GetComponent<Camera>();
        cam.fieldOfView = 75f;
        cam.nearClipPlane = 0.01f;
        myManController.AimOnWeapon = false;
    }

    public void SwitchWeapon(int x)
    {
        myManController.GetComponent<PlayerBehaviour>().SwitchWeapon(x);
        // Colors the selected slot green and the other red with faded alpha. If both slot numbers
        // equal x, the second branch runs last and slot 2 ends up selected.
        if (x == IT1no)
        {
            SelectedWeaponSlot = 1;
            It1.GetComponent<RawImage>().color = Color.green;
            It2.GetComponent<RawImage>().color = Color.red;
            FadeSlot(It2);
        }
        if (x == IT2no)
        {
            SelectedWeaponSlot = 2;
            It2.GetComponent<RawImage>().color = Color.green;
            It1.GetComponent<RawImage>().color = Color.red;
            FadeSlot(It1);
        }
    }

    public void StartShooting()
    {
        myManController.ShootNow();
    }

    public void StopShooting()
    {
        myManController.StopShooting();
    }

    public void GrabBag()
    {
        Bagged = true;
        myManController.GetBag();
        myManController.Bagged = true;
        // Picking up the bag grows the inventory from three to six slots.
        BagLenght(6);
    }

    public void GetOutOfCar()
    {
        myManController.GetOutCar();
    }

    public void HitPoint(float dmg)
    {
        dmgTotal += dmg;
    }

    public void GrabItem(int item)
    {
        // bulletCheck adds the reserve ammo before any slot is searched. Callers can use HasSlot
        // first, because a full bag stores nothing here.
        bulletCheck(item);
        for (int slot = 0; slot < Bag.Length; slot++)
        {
            if (Bag[slot] != -1)
            {
                continue;
            }

            Bag[slot] = item;
            if (item >= 4)
            {
                // Ammo slots get a counter child named BulletCountSlot plus the slot index;
                // DropItem finds and destroys it by that name.
                GameObject counter = Instantiate(BulletCountertext, transform.position, Quaternion.identity);
                counter.transform.parent = ItemPics[slot].transform;
                counter.transform.localPosition = Vector3.zero;
                counter.name = "BulletCountSlot" + slot;
                counter.GetComponent<BulletCountScript>().bulletType = item;
            }
            ItemPics[slot].texture = Items[item];
            if (item == 3)
            {
                hasSilencer = true;
            }
            if (item == 2)
            {
                hasScope = true;
            }
            break;
        }
    }

    public void FullBlinker()
    {
        // The flash is only created when no EditorOnly-tagged object exists.
        if (!GameObject.FindGameObjectWithTag("EditorOnly"))
        {
            GameObject flash = Instantiate(blinker, transform.position, Quaternion.identity);
            flash.transform.parent = transform;
            flash.transform.localPosition = Vector3.zero;
            flash.transform.localEulerAngles = Vector3.zero;
            flash.transform.localScale = Vector3.one;
        }
    }

    private void bulletCheck(int id)
    {
        // Adds GrabbedAmmo to the reserve that matches the ammo id; other ids change nothing.
        if (id == 4)
        {
            myPlayerBehav.ARAmmo += GrabbedAmmo;
        }
        if (id == 5)
        {
            myPlayerBehav.SMGAmmo += GrabbedAmmo;
        }
        if (id == 6)
        {
            myPlayerBehav.SRAmmo += GrabbedAmmo;
        }
        if (id == 7)
        {
            myPlayerBehav.PSAmmo += GrabbedAmmo;
        }
        if (id == 8)
        {
            myPlayerBehav.SGAmmo += GrabbedAmmo;
        }
    }

    [PunRPC]
    private void itemdroprpc(int itemNo, Vector3 pos)
    {
        // Ignores ids outside ItemList.
        if (itemNo < 0 || itemNo >= ItemList.Length)
        {
            return;
        }
        PhotonNetwork.InstantiateSceneObject(ItemList[itemNo].name, pos, Quaternion.identity, 0, null);
    }

    [PunRPC]
    private void bulletdroprpc(int itemNo, Vector3 pos, int count)
    {
        if (itemNo < 0 || itemNo >= ItemList.Length)
        {
            return;
        }
        GameObject dropped = PhotonNetwork.InstantiateSceneObject(ItemList[itemNo].name, pos, Quaternion.identity, 0, null);
        // The dropped ammo item carries the count split off by DropItem.
        dropped.GetComponent<ItemGround>().BulletCount = count;
        dropped.GetComponent<ItemGround>().BulletFix(count);
    }

    public void DropItem(int dropid)
    {
        int item = Bag[dropid];
        // Ids below 4 drop as plain items. Ammo ids take their reserve divided by the number of
        // bag slots holding the same id, floored. Example: 90 AR rounds over two AR slots drop 45
        // and keep 45.
        if (item < 4)
        {
            photonView.RPC("itemdroprpc", PhotonTargets.MasterClient, item, myManController.transform.position);
        }
        else
        {
            int dropCount = 0;
            float sameStacks = 0f;
            for (int i = 0; i < Bag.Length; i++)
            {
                if (Bag[i] == item)
                {
                    sameStacks++;
                }
            }

            if (item == 4)
            {
                dropCount = Mathf.FloorToInt(myPlayerBehav.ARAmmo * 1f / sameStacks);
                myPlayerBehav.ARAmmo -= dropCount;
            }
            if (item == 5)
            {
                dropCount = Mathf.FloorToInt(myPlayerBehav.SMGAmmo * 1f / sameStacks);
                myPlayerBehav.SMGAmmo -= dropCount;
            }
            if (item == 6)
            {
                dropCount = Mathf.FloorToInt(myPlayerBehav.SRAmmo * 1f / sameStacks);
                myPlayerBehav.SRAmmo -= dropCount;
            }
            if (item == 7)
            {
                dropCount = Mathf.FloorToInt(myPlayerBehav.PSAmmo * 1f / sameStacks);
                myPlayerBehav.PSAmmo -= dropCount;
            }
            if (item == 8)
            {
                dropCount = Mathf.FloorToInt(myPlayerBehav.SGAmmo * 1f / sameStacks);
                myPlayerBehav.SGAmmo -= dropCount;
            }
            if (item >= 4 && item <= 8)
            {
                Destroy(GameObject.Find("BulletCountSlot" + dropid));
            }
            photonView.RPC("bulletdroprpc", PhotonTargets.MasterClient, item, myManController.transform.position, dropCount);
        }

        Bag[dropid] = -1;
        ItemPics[dropid].texture = nllTexture;

        // Scope and silencer flags are recomputed from what is left, since another slot may still
        // hold one.
        hasSilencer = false;
        for (int i = 0; i < Bag.Length; i++)
        {
            if (Bag[i] == 3)
            {
                hasSilencer = true;
                break;
            }
        }
        hasScope = false;
        for (int i = 0; i < Bag.Length; i++)
        {
            if (Bag[i] == 2)
            {
                hasScope = true;
                break;
            }
        }
    }

    public void UseItem(int UseId)
    {
        // Any use in progress is cancelled first, so only one use runs at a time.
        cancelHealth();
        cancelPills();
        // The medkit (id 0) only starts below 75 life and takes 4 seconds; pills (id 1) take 2
        // seconds at any life.
        if (Bag[UseId] == 0 && myPlayerBehav.life < 75f)
        {
            UsingHealthCare = true;
            ScreenCount = 0f;
            ScreenStarter = 4f;
            // The enumerator is kept so cancelHealth stops this exact coroutine.
            HealthWait = HealthCount(UseId);
            StartCoroutine(HealthWait);
        }
        if (Bag[UseId] == 1)
        {
            UsingPills = true;
            ScreenCount = 0f;
            ScreenStarter = 2f;
            PillWait = PillCount(UseId);
            StartCoroutine(PillWait);
        }
    }

    private void cancelPills()
    {
        if (PillWait != null)
        {
            StopCoroutine(PillWait);
        }
        // Both uses share CounterImage and HealthExpectBar, so either cancel clears both bars.
        HealthExpectBar.fillAmount = 0f;
        CounterImage.fillAmount = 0f;
        UsingPills = false;
    }

    private void PillMe()
    {
        // Heals 5 × pillCounter / 60 per call, e.g. 2.5 at 30 seconds left. PillCount invokes it
        // every 3 seconds after a 1-second delay.
        if (myPlayerBehav.life <= 100f)
        {
            myPlayerBehav.life += 5f * pillCounter / 60f;
        }
    }

    private IEnumerator PillCount(int UseId)
    {
        yield return new WaitForSeconds(2f);
        // UsingPills is false if the use was cancelled during the wait, so nothing is consumed
        // then.
        if (UsingPills)
        {
            CounterImage.fillAmount = 0f;
            Bag[UseId] = -1;
            ItemPics[UseId].texture = nllTexture;
            // Each pill adds 30 seconds, up to 60.
            pillCounter = Mathf.Min(pillCounter + 30f, 60f);
            pillEffect = true;
            // A second pill adds to the counter; one repeat heals for both.
            CancelInvoke();
            InvokeRepeating("PillMe", 1f, 3f);
            UsingPills = false;
        }
    }

    public void cancelHealth()
    {
        if (HealthWait != null)
        {
            StopCoroutine(HealthWait);
        }
        HealthExpectBar.fillAmount = 0f;
        CounterImage.fillAmount = 0f;
        UsingHealthCare = false;
    }

    private IEnumerator HealthCount(int UseId)
    {
        // Shows the expected result up front: life plus 40, capped at 85. Example: 30 life shows
        // 0.7 and becomes 70; 60 life shows 0.85 and becomes 85.
        HealthExpectBar.fillAmount = myPlayerBehav.life + 40f <= 85f ? (myPlayerBehav.life + 40f) / 100f : 0.85f;
        yield return new WaitForSeconds(4f);
        // Skips healing and keeps the item if the use was cancelled while waiting.
        if (UsingHealthCare)
        {
            CounterImage.fillAmount = 0f;
            myPlayerBehav.life = myPlayerBehav.life + 40f <= 85f ? myPlayerBehav.life + 40f : 85f;
            Bag[UseId] = -1;
            HealthExpectBar.fillAmount = 0f;
            CounterImage.fillAmount = 0f;
            ItemPics[UseId].texture = nllTexture;
            UsingHealthCare = false;
        }
    }

    public void RewardedPoint()
    {
        // Shows double the points and deposits PointTotal again. With GiveScore's deposit, the
        // stored total rises by twice the points, matching the number shown.
        TotalPointText.text = Mathf.FloorToInt(PointTotal * 2f).ToString();
        TotalPointText.color = Color.green;
        PlayerPrefs.SetInt("rpdepot", PlayerPrefs.GetInt("rpdepot") + Mathf.FloorToInt(PointTotal));
    }

    private void GiveScore()
    {
        PlayerPrefs.SetInt("rpdepot", PlayerPrefs.GetInt("rpdepot") + Mathf.FloorToInt(PointTotal));
        // The win message is used when no Enemy objects remain, otherwise a near-miss message.
        EndMsg.text = GameObject.FindGameObjectsWithTag("Enemy").Length == 0
            ? winmsgs[Random.Range(0, winmsgs.Length)]
            : almstmsg[Random.Range(0, almstmsg.Length)];
        // When the stored ADS value is 2, the reward is granted at once and the multiply button is
        // hidden.
        if (PlayerPrefs.GetInt("ADS") == 2)
        {
            RewardedPoint();
            GetComponent<RewardedAds>().MultipleButton.SetActive(false);
        }
    }

    public void PlayerDead()
    {
        int enemies = GameObject.FindGameObjectsWithTag("Enemy").Length;
        // Place is the number of enemies left plus one, e.g. "#5" with four enemies.
        QueryText.text = "#" + (enemies + 1);
        HitScore.text = Mathf.FloorToInt(dmgTotal).ToString();
        KillScore.text = (KillCount * 50).ToString();
        // Example: 4 enemies left of 10 starting players gives rank 20 / (5 / 10) = 40 and a
        // multiplier of 1 - 4/10 = 0.6. With 2 kills (100) and 150 damage the total is 0.6 × 290 =
        // 174. With no enemies left, rank is 20 × StartPlayerCount and the multiplier is 2.
        RankPoint = 20f / ((1f + enemies * 1f) / StartPlayerCount);
        RankScore.text = Mathf.FloorToInt(RankPoint).ToString();
        KillPoint = KillCount * 50f;
        queryMultipler = enemies == 0 ? 2 : 1 - enemies * 1f / StartPlayerCount;
        PointTotal = queryMultipler * (KillPoint + RankPoint + dmgTotal);
        TotalPointText.text = Mathf.FloorToInt(PointTotal).ToString();
        GiveScore();
        GameEndMenu.SetActive(true);

        // Everything carried is dropped at the death position through the master-client RPCs.
        if (Item1Has)
        {
            DropWeapon(IT1no);
        }
        if (Item2Has)
        {
            DropWeapon(IT2no);
        }
        for (int slot = 0; slot < Bag.Length; slot++)
        {
            if (Bag[slot] != -1)
            {
                DropItem(slot);
            }
        }
        if (myManController.Bagged)
        {
            photonView.RPC("DropBags", PhotonTargets.MasterClient, myManController.transform.position);
        }
    }

    [PunRPC]
    private void DropBags(Vector3 Pos)
    {
        // ItemList[9] is the bag pickup, raised two units.
        PhotonNetwork.InstantiateSceneObject(ItemList[9].name, Pos + Vector3.up * 2f, Quaternion.identity, 0, null);
    }

    public void ResumePause()
    {
        GamePauseMenu.SetActive(!paused);
        paused = !paused;
    }

    public void ReturnMainMenu()
    {
        PlayerPrefs.SetInt("qt", 1);
        // When the stored ADS value is not 2 and an interstitial is loaded, the ad is shown and
        // the disconnect waits 3 seconds in RekTimer; otherwise it disconnects at once.
        if (PlayerPrefs.GetInt("ADS") != 2 && GetComponent<ReklamInterstitial>().Loaded)
        {
            GameObject.Find("MyGameCanvas").GetComponent<ControlObject>().GetComponent<ReklamInterstitial>().Show();
            StartCoroutine(RekTimer());
        }
        else
        {
            PhotonNetwork.Disconnect();
        }
    }

    private IEnumerator RekTimer()
    {
        yield return new WaitForSeconds(3f);
        PhotonNetwork.Disconnect();
    }

    public void Walker(Vector2 Values)
    {
        if (!myPlayerBehav)
        {
            return;
        }

        // Run mode forces full forward input while keeping sideways input. With the inventory open
        // all movement is zero.
        if (!Invent)
        {
            myPlayerBehav.xAxis = Values.x;
            myPlayerBehav.yAxis = _running ? 1f : Values.y;
        }
        else
        {
            myPlayerBehav.xAxis = 0f;
            myPlayerBehav.yAxis = 0f;
        }
    }

    public void CameLocker()
    {
        myPlayerBehav.cameraBehaviour.autoAim = !myPlayerBehav.cameraBehaviour.autoAim;
        RawImage lockIcon = CamLockIcon.GetComponent<RawImage>();
        RawImage lockMark = CamLockIcon.GetChild(0).GetComponent<RawImage>();
        // Auto-aim on shows a green icon with a red mark; off shows both white.
        if (!myPlayerBehav.cameraBehaviour.autoAim)
        {
            lockIcon.color = Color.white;
            lockMark.color = Color.white;
        }
        else
        {
            lockIcon.color = Color.green;
            lockMark.color = Color.red;
        }
    }

    public void Looker(Vector2 Values)
    {
        if (myManController)
        {
            myManController.camxAxis = Values.x;
            myManController.camyAxis = Values.y;
        }
    }

    public void GetDamege()
    {
        // Spawns a random blood overlay under BloodBox and plays a random flesh-hit clip from the
        // WeaponTaker found in Start.
        GameObject blood = Instantiate(Bloods[Random.Range(0, Bloods.Length)], BloodBox.position, Quaternion.identity);
        blood.transform.parent = BloodBox;
        GetComponent<AudioSource>().PlayOneShot(mysoundsource.FleshHit[Random.Range(0, mysoundsource.FleshHit.Length)]);
    }

    public void WearHelmet(int Level, float live)
    {
        // A helmet still worn with life left is dropped to the ground before the new one is put
        // on.
        if (myPlayerBehav.HelmetMultipler > 0f && myPlayerBehav.HelmetLive > 0f)
        {
            DropHelmet();
        }
        HelmetIcon.transform.localScale = Vector3.one;
        HelmetIcon.texture = Helmets[Level];
        myManController.WearHelmet(Level, live);
    }

    public void BreakHelmet()
    {
        myPlayerBehav.HelmetLive = 0f;
        helmetLive.fillAmount = 0f;
        myPlayerBehav.HelmetMultipler = 0f;
        HelmetIcon.transform.localScale = Vector3.zero;
        myManController.HelmetOff();
    }

    public void DropHelmet()
    {
        // Sends the helmet's life and multiplier to the master client for the ground copy, then
        // clears the local helmet and its bar.
        photonView.RPC("drophelmetRPC", PhotonTargets.MasterClient, myPlayerBehav.HelmetLive, myManController.transform.position, myPlayerBehav.HelmetMultipler);
        myManController.HelmetOff();
        myPlayerBehav.HelmetLive = 0f;
        helmetLive.fillAmount = 0f;
        myPlayerBehav.HelmetMultipler = 0f;
        HelmetIcon.transform.localScale = Vector3.zero;
    }

    [PunRPC]
    private void drophelmetRPC(float live, Vector3 pos, float level)
    {
        // The level comes with the call: the master client's own helmet is not the dropped one.
        GameObject helmet = PhotonNetwork.InstantiateSceneObject(ItemList[10 + Mathf.FloorToInt(level)].name, pos, Quaternion.identity, 0, null);
        // Example: a level of 1 spawns ItemList[11], which gets the dropped helmet's remaining
        // life.
        helmet.GetComponent<ItemGround>().HelmetLiver(live);
    }

    private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // The owner writes LeftTime and the others read it; one float each way, so both sides must
        // stay in the same order.
        if (stream.isWriting)
        {
            stream.SendNext(LeftTime);
        }
        else
        {
            LeftTime = (float)stream.ReceiveNext();
        }
    }
}
