/*
 * Downloads a store page at startup and checks that its text contains versionCode. If the text
 * lacks it, or the request fails, VersionOk becomes false and the second child under the "PopUps"
 * object is shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class VersionCheck : MonoBehaviour
{
    public string versionCode;
    /// <summary>
    /// This stays false until the download finishes, so reading it earlier does not reflect the
    /// check.
    /// </summary>
    public bool VersionOk;

    void Start()

    {
        string url = "https://play.google.com/store/apps/details?id=com.MileRix.BattleGame";
        WWW www = new WWW(url);
        StartCoroutine(WaitForRequest(www));
    }

    /// <summary>
    /// Yielding the WWW object pauses the coroutine until the download ends. The error and text are
    /// only meaningful after that.
    /// </summary>
    IEnumerator WaitForRequest(WWW www)
     
    {
        // Wait for download to complete
        yield return www;


        if (www.error == null)
        {
            Debug.Log("WWW Ok!: " + www.text);
            // The match is a plain substring search over the whole page text.
            if (www.text.Contains(versionCode))
            {
                print("Version Ok");
                VersionOk = true;
            }
            else
            {
                print("Nope");
                VersionOk = false;
                // This expects a GameObject named PopUps that has at least two children.
                GameObject.Find("PopUps").transform.GetChild(1).gameObject.SetActive(true);
            }
        }
        else {
            Debug.Log("WWW Error: " + www.error);
           
               
            print("Nope");
                VersionOk = false;
            GameObject.Find("PopUps").transform.GetChild(1).gameObject.SetActive(true);
        }
    }

  }
