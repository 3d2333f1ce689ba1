// The menu scene's jobs, each started as the player starts it.
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    /// <summary>
    /// Looked up on each use, so after a Launch the asserts read the MenuEngine found at that
    /// moment.
    /// </summary>
    MenuEngine Menu { get { return Get<MenuEngine>("MenuEngine"); } }

    [Fact]
    public void FirstLaunchSavesDefaultsAndLaterLaunchesRestoreTheLevel()
    {
        // First launch with 2500 memory saves Sens 1 and char0 as owned, a quality limit of 3 and
        // level 2, shown as Medium. The sensitivity text is 50 times the value.
        Run("memory 2500 0", "frames 1");
        Assert.Equal(1f, PlayerPrefs.GetFloat("Sens"));
        Assert.Equal(1, PlayerPrefs.GetInt("char0"));
        Assert.Equal(3, PlayerPrefs.GetInt("QualityLimit"));
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.Equal("Graphic : Medium", Menu.GraphInfo.text);
        Assert.Equal("50", Menu.SensText.text);
        Assert.True(Active("Char0"));
        // A saved Quality of 1 is restored at the next launch even with 8000 memory, and the saved
        // limit of 3 stays.
        PlayerPrefs.SetInt("Quality", 1);
        Launch(PrefsFile);
        Run("memory 8000 0", "frames 1");
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.Equal(3, PlayerPrefs.GetInt("QualityLimit"));
    }

    [Fact]
    public void NicknameIsAskedSavedAndShown()
    {
        Run("frames 1");
        Assert.True(Active("NameField"));
        // The submitted name is saved and shown with 0 SP. An empty name is replaced by Player and
        // one to three digits.
        Run("set NamePicker InputField.text Ali", "press MenuEngine SubmitName");
        Assert.Equal("Ali", PlayerPrefs.GetString("NickName"));
        Assert.Equal("Ali", Menu.Texts[4].text);
        Assert.Equal("0 SP", Menu.Texts[5].text);
        Assert.False(Active("NameField"));
        Run("set NamePicker InputField.text ", "press MenuEngine SubmitName");
        Assert.Matches("^Player[0-9]{1,3}$", PlayerPrefs.GetString("NickName"));
    }

    [Fact]
    public void QualityAboveTheLimitIsRefusedAndWithinItIsApplied()
    {
        // With 1700 memory, picking 4 turns the info red and applying keeps the saved Quality at
        // 1. Picking 2 is within the limit, so it is applied and saved.
        Run("memory 1700 0", "frames 1", "press MenuEngine OpenLayer 0", "set QualitySlider Slider.value 4", "press MenuEngine ChangeQuality");
        Assert.Equal(Color.red, Menu.QualityInfo.color);
        Run("press MenuEngine ApplyQuality");
        Assert.Equal(1, PlayerPrefs.GetInt("Quality"));
        Run("press MenuEngine CloseLayers", "set QualitySlider Slider.value 2", "press MenuEngine ChangeQuality", "press MenuEngine ApplyQuality");
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.Equal(2, PlayerPrefs.GetInt("Quality"));
        Assert.NotEmpty(Menu.QualityInfo.text);
        // The quality message clears after 4 s.
        Run("seconds 4.1");
        Assert.Empty(Menu.QualityInfo.text);
    }

    [Fact]
    public void LayersOpenOneAtATimeAndALostConnectionShowsItsErrorOnce()
    {
        // Opening layer 1 shows only that one of the four, and CloseLayers hides all.
        Run("frames 1", "press MenuEngine OpenLayer 1");
        Assert.Equal(new[] { false, true, false, false }, Menu.Layers.Select(l => l.gameObject.activeSelf));
        Run("press MenuEngine CloseLayers");
        Assert.DoesNotContain(Menu.Layers, l => l.gameObject.activeSelf);
        // A saved ErrorMsg opens layer 3 with its text and is removed. With qt also saved, no
        // error shows and both keys are removed.
        PlayerPrefs.SetString("ErrorMsg", "Connection Lost");
        Run("frames 1");
        Assert.True(Menu.Layers[3].gameObject.activeSelf);
        Assert.Equal("Connection Lost", Menu.ErrorText.text);
        Assert.False(PlayerPrefs.HasKey("ErrorMsg"));
        Run("press MenuEngine CloseLayers");
        PlayerPrefs.SetString("ErrorMsg", "Connection Lost");
        PlayerPrefs.SetInt("qt", 1);
        Run("frames 1");
        Assert.False(Menu.Layers[3].gameObject.activeSelf);
        Assert.False(PlayerPrefs.HasKey("ErrorMsg") || PlayerPrefs.HasKey("qt"));
    }

    [Fact]
    public void MatchmakingCountsDownCancelsAndEndsInARoomOfItsOwn()
    {
        // A press right at start does nothing. A second later a press starts matching, the button
        // reads Cancel, and one second in the try timer reads 0:44 to 0:53. Another press cancels.
        Run("press MenuEngine StartMatch");
        Assert.False(Active("MatchBackGround"));
        Run("seconds 1", "press MenuEngine StartMatch", "seconds 1");
        Assert.Equal("Cancel", Menu.Texts[0].text);
        Assert.Matches("^0:(4[4-9]|5[0-3])$", Menu.TryTimer.text);
        Run("press MenuEngine StartMatch");
        Assert.Equal("Play", Menu.Texts[0].text);
        // Once cancelled, the scene stays Menu through 50 s.
        Run("seconds 50");
        Assert.Equal("Menu", Scene());
        // Cancelled and started again within 3 s: one chain of tries, not the old retry beside it.
        Run("press MenuEngine StartMatch", "seconds 1", "press MenuEngine StartMatch", "press MenuEngine StartMatch", "seconds 4.5");
        // RandomCount is 13 after 4.5 s, and the game scene comes between 35.5 and 41.5 s after
        // that.
        Assert.Equal(13, Get<WorkerMenu>("MenuEngine").RandomCount);
        Run("seconds 35.5");
        Assert.Equal("Menu", Scene());
        Run("seconds 6");
        Assert.Equal("Game", Scene());
    }

    [Fact]
    public void VersionCheckPassesOnTheStorePageAndOtherwiseOpensTheUpdatePopUp()
    {
        Run("frames 2");
        // The default launch page passes the version check. A launch on another.html fails it and
        // opens update_error.
        Assert.True(Get<VersionCheck>("MenuEngine").VersionOk);
        Assert.False(Active("update_error"));
        Launch(PrefsFile, "another.html");
        Run("frames 2");
        Assert.False(Get<VersionCheck>("MenuEngine").VersionOk);
        Assert.True(Active("update_error"));
    }

    [Fact]
    public void UpdateNotesShowUntilClosedWithTheToggleOn()
    {
        Run("frames 1");
        // Close hides the notes for this launch. With the toggle on when closed, they stay closed
        // at the next launch.
        Assert.True(Active("Notes"));
        Run("press MenuEngine Close");
        Assert.False(Active("Notes"));
        Launch(PrefsFile);
        Run("frames 1", "set NotesToggle Toggle.isOn true", "press MenuEngine Close");
        Launch(PrefsFile);
        Run("frames 1");
        Assert.False(Active("Notes"));
    }

    [Fact]
    public void PopUpsOpenUntilDismissed()
    {
        Run("frames 1");
        // P0 opens at start, and closing it with the toggle on keeps it closed on the next launch.
        // With the toggle off the P0 key is deleted, and UpdateGame opens the store page.
        Assert.True(Active("P0"));
        Assert.False(Active("update_error"));
        Run("set DontShowToggle Toggle.isOn true", "press PopUps DontShow DontShowToggle", "press PopUps CloseTab 0");
        Assert.False(Active("P0"));
        Launch(PrefsFile);
        Run("frames 1");
        Assert.False(Active("P0"));
        Find("P0").SetActive(true);
        Run("set DontShowToggle Toggle.isOn false", "press PopUps DontShow DontShowToggle", "press PopUps UpdateGame");
        Assert.False(PlayerPrefs.HasKey("P0"));
        Assert.True(Logged("OpenURL: market://details?id="));
    }

    [Fact]
    public void LivesRefillByTheFortyMinuteBlocksSinceTheLastSave()
    {
        Run("frames 1");
        Assert.Equal(5, Get<FuelTimer>("MenuEngine").Lives);
        System.DateTime then = System.DateTime.Now.AddMinutes(-50);
        // Only the hour and minute are saved, so if 50 minutes ago falls on the previous day the
        // test returns without checking.
        if (then.Day != System.DateTime.Now.Day) return;
        PlayerPrefs.SetInt("Lives", 2);
        PlayerPrefs.SetFloat("LastHour", then.Hour);
        PlayerPrefs.SetFloat("LastMin", then.Minute);
        // 50 minutes since the save with 2 lives gives one 40-minute block, so a third life. Being
        // 10 minutes into the next block, the countdown shows +1 29:ss.
        Launch(PrefsFile);
        Run("frames 1");
        FuelTimer fuel = Get<FuelTimer>("MenuEngine");
        Assert.Equal(3, fuel.Lives);
        Assert.Equal("x 3", fuel.LiveText.text);
        Assert.Matches("^\\+1 29:[0-9]+$", fuel.TimeText.text);
        // Back 25 minutes later, the countdown goes on from where it was.
        PlayerPrefs.SetFloat("LastMin", PlayerPrefs.GetFloat("LastMin") - 25);
        Launch(PrefsFile);
        Run("frames 1");
        fuel = Get<FuelTimer>("MenuEngine");
        Assert.InRange(fuel.LeftTime, 240f, 300f);
        // A life earned while playing is not counted again at the next start.
        Run("seconds 301");
        // Waiting out 301 s earns and saves a fourth life. With the save moved 10 more minutes
        // back, the next start still has 4.
        Assert.Equal(4, PlayerPrefs.GetInt("Lives"));
        PlayerPrefs.SetFloat("LastMin", PlayerPrefs.GetFloat("LastMin") - 10);
        Launch(PrefsFile);
        Run("frames 1");
        Assert.Equal(4, Get<FuelTimer>("MenuEngine").Lives);
        // Three hours on, the full lives are saved.
        PlayerPrefs.SetFloat("LastHour", PlayerPrefs.GetFloat("LastHour") - 3);
        Launch(PrefsFile);
        Run("frames 1");
        // 180 minutes hold 4 whole blocks, more than the one life missing, and the count stops at
        // 5.
        Assert.Equal(5, PlayerPrefs.GetInt("Lives"));
        Assert.Equal("x 5", Get<FuelTimer>("MenuEngine").LiveText.text);
        // Pressing q deletes the saved Lives.
        Run("key q", "frames 1");
        Assert.False(PlayerPrefs.HasKey("Lives"));
    }

    [Fact]
    public void EverySecondVisitShowsAnInterstitialUnlessAdsAreBought()
    {
        // No ad on the first visit. On the second, AdsWait shows by 3.1 s and the ad by 5.2 s, and
        // then the wait hides.
        Run("seconds 4");
        Assert.False(Logged("Interstitial ad shown"));
        Launch(PrefsFile);
        Run("seconds 3.1");
        Assert.True(Active("AdsWait"));
        Run("seconds 2.1");
        Assert.True(Logged("Interstitial ad shown"));
        Assert.False(Active("AdsWait"));
        Assert.True(Get<ReklamInterstitial>("MenuEngine").Loaded);
        // With ADS at 2 neither the third nor the fourth visit shows an ad, though the fourth is a
        // showing visit.
        PlayerPrefs.SetInt("ADS", 2);
        Launch(PrefsFile);
        Run("seconds 4");
        Launch(PrefsFile);
        Run("seconds 6");
        Assert.False(Logged("Interstitial ad shown"));
    }

    [Fact]
    public void LinksOpenAndDialogsClose()
    {
        // The Instagram link is logged as opened, and the rate dialog closes.
        Run("frames 1", "press InstagramButton OpenUrls", "press RateDialog CloseMe");
        Assert.True(Logged("OpenURL: https://www.instagram.com/"));
        Assert.False(Active("RateDialog"));
    }

    [Fact]
    public void CharacterScreenLoadsThroughTheLoadingScreenAndWearsTheSavedClothes()
    {
        PlayerPrefs.SetInt("Hair", 1);
        // Opening the character screen passes through Loading, whose tip is one of its tips, then
        // CharacterCreator. The preview wears only the saved hair 1, with the helmet hidden and no
        // gear.
        Run("frames 1", "press MenuEngine OpenCharacter", "frames 1");
        Assert.Equal("Loading", Scene());
        Loading loading = Get<Loading>("Loading");
        Run("frames 1");
        Assert.Contains(loading.tip.text, loading.tips);
        Assert.Equal("CharacterCreator", Scene());
        Run("frames 1");
        ClothPicker preview = Get<ClothPicker>("Preview");
        Assert.True(preview.Hairs[1].activeSelf);
        Assert.False(preview.Hairs[0].activeSelf);
        Assert.False(preview.Helmets[0].GetComponent<SkinnedMeshRenderer>().enabled);
        Assert.False(preview.HelmetState || preview.BagState || preview.VestState);
    }

    [Fact]
    public void MobileAdsStartThroughTheClientFactory()
    {
        Run("frames 1");
        Assert.True(Logged("Mobile ads initialized"));
    }

    [Fact]
    public void StoreRestoresNoReceiptsRefusesPurchasesAndGrantsProcessedOnes()
    {
        // With no receipts restored, the unowned char9 is removed and Gender falls back from 9 to
        // 0.
        PlayerPrefs.SetInt("char9", 1);
        PlayerPrefs.SetInt("Gender", 9);
        Run("frames 1", "press MenuEngine OpenCharacter", "frames 3");
        Assert.False(PlayerPrefs.HasKey("char9"));
        Assert.Equal(0, PlayerPrefs.GetInt("Gender"));
        // Buying through the button is refused and logged, and no points are added.
        Run("press Market BuyProduct 500sp");
        Assert.True(Logged("Purch Failed : 500sp"));
        Assert.Equal(0, PlayerPrefs.GetInt("rpdepot"));
        Purchaser store = Get<Purchaser>("Market");
        // Processed purchases are granted: 5000sp adds 5000 points, noads saves ADS 2 and hides
        // the offer, and dark_girl hides CharButton9's first child.
        store.ProcessPurchase(new PurchaseEventArgs(new Product("5000sp", ProductType.Consumable, true)));
        store.ProcessPurchase(new PurchaseEventArgs(new Product("noads", ProductType.NonConsumable, true)));
        store.ProcessPurchase(new PurchaseEventArgs(new Product("dark_girl", ProductType.NonConsumable, true)));
        Assert.Equal(5000, PlayerPrefs.GetInt("rpdepot"));
        Assert.Equal(2, PlayerPrefs.GetInt("ADS"));
        Assert.False(Active("NoAdsOffer"));
        Assert.False(Find("CharButton9").transform.GetChild(0).gameObject.activeSelf);
        Run("press Market OpenMarketCloth");
        Assert.True(Active("MarketCloth"));
        // Closing the cloth market leaves the menu panel hidden too.
        Run("press Market CloseMarketCloth");
        Assert.False(Active("MarketCloth") || Active("MenuPanel"));
    }
}
