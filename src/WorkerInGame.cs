/*
 * Runs a networked match scene with a shrinking safe circle. On load it returns to the menu if
 * Photon is not connected; otherwise it spawns the local player and hands it to the game canvas.
 * Once ChopperGone is set, the master client counts Timer down, shrinks CircleBig toward
 * CircleTarget, and starts the next stage in SetCircle when the two meet. Timer, StartTimer, both
 * circle transforms and stage are streamed through OnPhotonSerializeView. Other clients ease their
 * circles toward the received values and repeat the safe-state reset when the stage changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Photon;

public class WorkerInGame : Photon.MonoBehaviour
{
    public Transform[] playerPrefab;
    public Transform[] Poses;
    public Transform CircleBig, CircleTarget;
    /// <summary>
    /// Holds the received circle state as target position, target scale, big position, big scale,
    /// so it needs at least four elements.
    /// </summary>
    public float[] Times;
    public float CircleSpeed;
    /// <summary>
    /// Seconds left before the circle starts shrinking in the current stage.
    /// </summary>
    public float Timer = 1f;
    /// <summary>
    /// The value Timer started from in this stage; it is the divisor for the icon's fill fraction.
    /// </summary>
    private float StartTimer = 1f;

    public float stage;
    public bool Smalling;
    public SafeCircle mySafe;
    public Vector3[] VectorArgs;
    public bool ChopperGone;
    public Image TimerIcon;
    public Text TimerText;
    public GameObject AirDropChopper;

    // Use this for initialization
    public void Awake()
    {
        if (!PhotonNetwork.connected)
        {
            SceneManager.LoadScene(WorkerMenu.SceneNameMenu);
            return;
        }

        // Detail density grows 0.2 per quality level, for example level 0 gives 0.2 and level 3
        // gives 0.8.
        GameObject.Find("WorldCreatorTerrain").GetComponent<Terrain>().detailObjectDensity = 0.2f + QualitySettings.GetQualityLevel() * 0.2f;

        // The stored Gender value indexes playerPrefab, so it must be a valid index there; the
        // spawn point is a random entry of Poses.
        GameObject GrpObj = (GameObject)(PhotonNetwork.Instantiate(playerPrefab[PlayerPrefs.GetInt("Gender")].name, Poses[Random.Range(0, Poses.Length)].position, Quaternion.identity, 0));

        if (GrpObj.GetPhotonView().isMine)
        {
            GameObject.Find("MyGameCanvas").GetComponent<ControlObject>().myManController = GrpObj.GetComponent<Controller>();
            GameObject.Find("MyGameCanvas").GetComponent<ControlObject>().myPlayerBehav = GrpObj.GetComponent<PlayerBehaviour>();
        }
    }

    void Update()
    {
        if (ChopperGone)
        {
            if (PhotonNetwork.isMasterClient)
            {
                // The countdown stops while shrinking, so the next stage's timer only runs once
                // SetCircle has reset it.
                if (Timer > 0 && !Smalling)
                    Timer -= Time.deltaTime;

                if (Timer <= 0)
                    Smalling = true;

                if (Timer < 0)
                    Timer = 0;

                if (Smalling)
                {
                    SafeCircle();
                }

                // MoveTowards lands exactly on its target once the remaining gap is within one
                // step, so this equality check is eventually met after shrinking.
                if (CircleBig.position == CircleTarget.position && CircleBig.localScale == CircleTarget.localScale)
                    SetCircle();
            }
            else
            {
                // Each frame closes about deltaTime*20 of the gap, roughly a third at 60 frames
                // per second, which smooths between network updates.
                CircleTarget.transform.localPosition = Vector3.Lerp(CircleTarget.transform.localPosition, VectorArgs[0], Time.deltaTime * 20f);
                CircleTarget.transform.localScale = Vector3.Lerp(CircleTarget.transform.localScale, VectorArgs[1], Time.deltaTime * 20f);
                CircleBig.transform.localPosition = Vector3.Lerp(CircleBig.transform.localPosition, VectorArgs[2], Time.deltaTime * 20f);
                CircleBig.transform.localScale = Vector3.Lerp(CircleBig.transform.localScale, VectorArgs[3], Time.deltaTime * 20f);
            }

            // Fill goes from 1 at the start of a stage to 0 when shrinking begins.
            TimerIcon.fillAmount = Timer / StartTimer;
            TimerText.text = Mathf.FloorToInt(Timer).ToString();
        }

    }

    /// <summary>
    /// The seven values must be read back in the same order and with the same types as they are sent.
    /// Otherwise the casts on the reading side fail or assign values to the wrong fields.
    /// </summary>
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            stream.SendNext(Timer);
            stream.SendNext(StartTimer);
            stream.SendNext(CircleTarget.transform.localPosition);
            stream.SendNext(CircleTarget.transform.localScale);
            stream.SendNext(CircleBig.transform.localPosition);
            stream.SendNext(CircleBig.transform.localScale);
            stream.SendNext(stage);
        }
        else
        {
            Timer = (float)stream.ReceiveNext();
            StartTimer = (float)stream.ReceiveNext();
            VectorArgs[0] = (Vector3)stream.ReceiveNext();
            VectorArgs[1] = (Vector3)stream.ReceiveNext();
            VectorArgs[2] = (Vector3)stream.ReceiveNext();
            VectorArgs[3] = (Vector3)stream.ReceiveNext();
            // Only the master client runs SetCircle: a new stage takes its damage step here and
            // clears the own player's safe state as it does there.
            float sentStage = (float)stream.ReceiveNext();
            if (sentStage != stage)
            {
                stage = sentStage;
                // Stage 1 gives a multiplier of 0, stage 2 gives 1.
                mySafe.Multipler = stage - 1;
                CircleTarget.GetComponent<CapsuleCollider>().enabled = false;
                StartCoroutine(OutSafe());
            }
        }
    }

    void SetCircle()
    {
        Smalling = false;
        stage += 1;

        // The air drop is sent once, when the second stage begins, and only by the master client.
        if(stage == 2 && PhotonNetwork.isMasterClient)
        {
                SendAirDrop();
        }

        mySafe.Multipler = stage - 1;
        // Stage 1 gives 45 + 90 = 135 seconds, stage 2 gives 90, and stage 3 gives 75, so later
        // waits shrink toward 45.
        Timer = 45f + 90f / (stage);
        StartTimer = Timer;

        Vector3 BigFrt = CircleTarget.transform.localPosition;
        // Halves the target's x and y scale and keeps z at 1, for example 100 becomes 50.
        CircleTarget.transform.localScale = new Vector3(CircleTarget.transform.localScale.x / 2, CircleTarget.transform.localScale.y / 2, 1f);
        // The new centre lies within three times the new x scale of the old centre, so with scale
        // 50 it can move up to 150 units. z is then flattened to 0.
        CircleTarget.transform.localPosition = BigFrt + (Random.insideUnitSphere * CircleTarget.transform.localScale.x*3f);
        CircleTarget.transform.localPosition = new Vector3(CircleTarget.transform.localPosition.x, CircleTarget.transform.localPosition.y, 0f);
        CircleTarget.GetComponent<CapsuleCollider>().enabled = false;
        StartCoroutine(OutSafe());
    }

    void SendAirDrop()
    {
        // Parents the spawn marker to the route, gives it a random heading, and places it 450
        // local units back along that heading.
        GameObject.Find("ChopperPos").transform.parent = GameObject.Find("ChopperRoute").transform;
        GameObject.Find("ChopperPos").transform.localEulerAngles = new Vector3(0, Random.Range(0, 360), 0);
        GameObject.Find("ChopperPos").transform.localPosition = new Vector3(0, 0, -450);
        // A scene object belongs to the room rather than to this client.
        PhotonNetwork.InstantiateSceneObject(AirDropChopper.name, GameObject.Find("ChopperPos").transform.position, GameObject.Find("ChopperPos").transform.rotation, 0, null);
    }

    IEnumerator OutSafe()
    {
        // Clears InSafe on the object tagged Player. The target collider stays off for 0.1 seconds
        // before it is enabled again.
        GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerBehaviour>().InSafe = false;
        yield return new WaitForSeconds(0.1f);
        CircleTarget.GetComponent<CapsuleCollider>().enabled = true;
    }

    void SafeCircle()
    {
        // Scale changes CircleSpeed units per second on x and y, while position moves 2.5 times as
        // fast. With CircleSpeed 10 that is 10 and 25 units per second.
        CircleBig.transform.localScale = new Vector3(Mathf.MoveTowards(CircleBig.localScale.x, CircleTarget.transform.localScale.x, Time.deltaTime * CircleSpeed), Mathf.MoveTowards(CircleBig.localScale.y, CircleTarget.transform.localScale.y, Time.deltaTime * CircleSpeed), 1f);
        CircleBig.transform.localPosition = Vector3.MoveTowards(CircleBig.transform.localPosition, CircleTarget.transform.localPosition, Time.deltaTime * CircleSpeed * 2.5f);
    }

    public void ReturnToMenu()
    {
        // we will leave this room and also LeaveRoom triggers "back to main menu"
        PhotonNetwork.LeaveRoom();
    }

    #region Photon Messages

    public void OnMasterClientSwitched(PhotonPlayer player)
    {
        Debug.Log("OnMasterClientSwitched: " + player);

        string message;
        // The message is printed only when this object also carries an InRoomChat component.
        InRoomChat chatComponent = GetComponent<InRoomChat>();  // if we find a InRoomChat component, we print out a short message

        if (chatComponent != null)
        {
            // to check if this client is the new master...
            if (player.IsLocal)
            {
                message = "You are Master Client now.";
            }
            else
            {
                message = player.NickName + " is Master Client now.";
            }


            print(message);
        }
    }

    public void OnLeftRoom()
    {
        Debug.Log("OnLeftRoom (local)");
        GameObject.Find("LoadingTextOpen").GetComponent<Text>().enabled = true;
        // back to main menu        
        SceneManager.LoadScene(WorkerMenu.SceneNameMenu);
    }

    public void OnDisconnectedFromPhoton()
    {
        Debug.Log("OnDisconnectedFromPhoton");
        GameObject.Find("LoadingTextOpen").GetComponent<Text>().enabled = true;
        // back to main menu        
        PlayerPrefs.SetString("ErrorMsg", "Connection Lost, check your internet connection.");
        SceneManager.LoadScene(WorkerMenu.SceneNameMenu);
    }

    public void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        Debug.Log("OnPhotonInstantiate " + info.sender);    // you could use this info to store this or react
    }

    public void OnPhotonPlayerConnected(PhotonPlayer player)
    {
        Debug.Log("OnPhotonPlayerConnected: " + player);
        // Each newly connected player triggers NoThanks on the game canvas's ControlObject.
        GameObject.Find("MyGameCanvas").GetComponent<ControlObject>().NoThanks();
    }

    public void OnPhotonPlayerDisconnected(PhotonPlayer player)
    {
        Debug.Log("OnPlayerDisconneced: " + player);
    }

    public void OnFailedToConnectToPhoton()
    {
        Debug.Log("OnFailedToConnectToPhoton");
        // Shows the loading text before the menu scene loads.
        GameObject.Find("LoadingTextOpen").GetComponent<Text>().enabled = true;
        // back to main menu        
        SceneManager.LoadScene(WorkerMenu.SceneNameMenu);
    }

    #endregion

}
