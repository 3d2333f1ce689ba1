using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The menu's matchmaking: connects, then tries a random room every 3 seconds while RandomCount
/// lasts; with none left it makes a room of its own, which ControlObject fills with loot and opens.
/// </summary>
public class WorkerMenu : Photon.MonoBehaviour
{
    public static string SceneNameMenu = "Menu";
    public static string SceneNameGame = "Game";

    public bool connected;
    public int RandomCount;
    bool trying;
    IEnumerator retry;

    void Start()
    {
        PhotonNetwork.playerName = PlayerPrefs.GetString("NickName");
        if (!PhotonNetwork.connected)
        {
            PhotonNetwork.ConnectUsingSettings("1.0");
        }
        else
        {
            connected = true;
        }
    }

    public void OnConnectedToMaster()
    {
        connected = true;
    }

    public void RandomTry()
    {
        trying = true;
        PhotonNetwork.JoinRandomRoom();
    }

    public void StopTry()
    {
        trying = false;
        // A new search must not run beside the old one's pending retry.
        if (retry != null)
        {
            StopCoroutine(retry);
        }
        if (PhotonNetwork.room != null)
        {
            PhotonNetwork.LeaveRoom();
        }
    }

    public void OnPhotonRandomJoinFailed(object[] codeAndMsg)
    {
        if (!trying)
        {
            return;
        }
        RandomCount--;
        if (RandomCount > 0)
        {
            retry = TryAgain();
            StartCoroutine(retry);
        }
        else
        {
            // MaxPlayers 1 tells ControlObject that this client made the room alone.
            trying = false;
            PhotonNetwork.CreateRoom(null, new RoomOptions { MaxPlayers = 1 }, null);
        }
    }

    IEnumerator TryAgain()
    {
        yield return new WaitForSeconds(3f);
        if (trying)
        {
            PhotonNetwork.JoinRandomRoom();
        }
    }

    public void OnJoinedRoom()
    {
        SceneManager.LoadScene(SceneNameGame);
    }
}
