// Pausing and leaving the game, and the small effects of the game scene.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LeavingTests : Play
{
    [Fact]
    public void PauseAndAChosenReturnToTheMenuShowAnAdAndNoError()
    {
        EnterGame();
        // Each ResumePause press toggles the pause menu.
        Run("press MyGameCanvas ResumePause");
        Assert.True(Active("GamePauseMenu"));
        Run("press MyGameCanvas ResumePause");
        Assert.False(Active("GamePauseMenu"));
        // Returning shows an interstitial within 2.5 s while the game scene stays. A second later
        // the menu loads with no error layer and no saved ErrorMsg.
        Run("press MyGameCanvas ReturnMainMenu", "seconds 2.5");
        Assert.True(Logged("Interstitial ad shown"));
        Assert.Equal("Game", Scene());
        Run("seconds 1", "frames 3");
        Assert.Equal("Menu", Scene());
        Run("frames 2");
        Assert.False(Active("ErrorLayer"));
        Assert.False(PlayerPrefs.HasKey("ErrorMsg"));
    }

    [Fact]
    public void LeavingTheAppDuringTheCountdownLosesTheConnectionWithItsMessage()
    {
        EnterGame();
        Run("net join Bob", "frames 2");
        Assert.False(Active("TestButton"));
        // Losing app focus goes to the menu, which shows the connection-lost message and is
        // connected again within 1 s.
        Run("focus false", "frames 3");
        Assert.Equal("Menu", Scene());
        Run("frames 2");
        Assert.True(Active("ErrorLayer"));
        Assert.Equal("Connection Lost, check your internet connection.", Get<MenuEngine>("MenuEngine").ErrorText.text);
        Run("seconds 1");
        Assert.True(PhotonNetwork.connected);
    }

    [Fact]
    public void ReturnToMenuLeavesTheRoom()
    {
        EnterGame();
        // ReturnToMenu leaves the room within three frames, and a frame later the menu reports
        // itself connected.
        Run("press Gameengine ReturnToMenu", "frames 3");
        Assert.Equal("Menu", Scene());
        Assert.Null(PhotonNetwork.room);
        Run("frames 1");
        Assert.True(Get<WorkerMenu>("MenuEngine").connected);
    }

    [Fact]
    public void TheSmallEffectsDoWhatTheirFilesSay()
    {
        EnterGame();
        Run("seconds 10", "frames 1");
        // After 10 s the cloth target is disabled and the pinger's alpha follows PingPong(time,
        // 1): 0.3 at 10.3 s, 0.7 at 11.3 s. Sprite2 matches the main camera's rotation, and Swing
        // has turned.
        Assert.False(Get<ClothAvaken>("ClothAvaken").myTarget.enabled);
        Assert.Equal(Mathf.PingPong(Time.time, 1), Get<PingPonger>("PingPonger").myImg.color.a, 3);
        Assert.Equal(Camera.main.transform.rotation, Find("Sprite2").transform.rotation);
        Assert.NotEqual(Quaternion.identity, Find("Swing").transform.rotation);
        GameObject item = Find("HealthKit(Clone)");
        Rigidbody body = item.GetComponent<Rigidbody>();
        // A ground item starts with x and z frozen. Touching Ground removes its Rigidbody and
        // RigidOptimizer, and the start cleaner is gone by then.
        Assert.Equal(RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ, body.constraints & (RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ));
        Run("collide HealthKit(Clone) Ground", "frames 1");
        Assert.Null(item.GetComponent<Rigidbody>());
        Assert.Null(item.GetComponent<RigidOptimizer>());
        Assert.DoesNotContain(Engine.SceneObjects(), g => g.name == "StartItemCleaner");
        // A blinker lasts less than 3.1 s, and none of these steps logs an error.
        Canvas.FullBlinker();
        Run("frames 1");
        Assert.NotNull(Find("Blinker(Clone)"));
        Run("seconds 3.1");
        Assert.DoesNotContain(Engine.SceneObjects(), g => g.name == "Blinker(Clone)");
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheStartItemCleanerRemovesGroundItemsInItsFieldForThreeSeconds()
    {
        EnterGame();
        Run("frames 1");
        GameObject item = Engine.SceneObjects().First(g => g.GetComponent<ItemGround>());
        // An item staying in the cleaner's field is removed within a frame, and the cleaner itself
        // is gone after 3 s.
        Run("trigger stay StartItemCleaner " + item.name, "frames 1");
        Assert.False(item);
        Run("seconds 3");
        Assert.DoesNotContain(Engine.SceneObjects(), g => g.name == "StartItemCleaner");
    }
}
