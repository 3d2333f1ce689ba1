/*
 * Loads an interstitial ad through Google Mobile Ads at startup and requests a fresh one each time
 * the shown ad is closed. Show only displays an ad that has finished loading: it turns on the
 * first child of the ADSPanel_1 object, waits two seconds, and then shows the ad. Closing the ad
 * hides that child again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.UI;

public class ReklamInterstitial : MonoBehaviour
{
    private  InterstitialAd reklamObjesi;
    public bool Loaded;

    // Start is called before the first frame update
    void Start()
    {
        MobileAds.Initialize("YOUR_ADMOB_APP_ID");
        ReqReklam();
    }
    void ReqReklam()
    {
        reklamObjesi = new InterstitialAd("YOUR_INTERSTITIAL_AD_UNIT_ID");
        AdRequest istek = new AdRequest.Builder().Build();
        // Each reload creates a new ad object, so the handlers are attached again every time.
        reklamObjesi.OnAdClosed += HandleAdClosed;
        reklamObjesi.OnAdLoaded += HandleAdLoaded;
        reklamObjesi.LoadAd(istek);
    }
    public void Show()
    {
        StartCoroutine(ReklamiGoster());
    }
    // Update is called once per frame
    void Update()
    {
        
    }
   IEnumerator ReklamiGoster()
    {
        // If no ad has loaded yet, Show does nothing and does not retry later.
        if (reklamObjesi.IsLoaded())
        {
            GameObject.Find("ADSPanel_1").gameObject.transform.GetChild(0).gameObject.SetActive(true);
           yield return new WaitForSeconds(2f);
            reklamObjesi.Show();
        }
    }
    public void HandleAdClosed(object sender,System.EventArgs args)
    {
        GameObject.Find("ADSPanel_1").gameObject.transform.GetChild(0).gameObject.SetActive(false);
        // The shown ad is released before the next one replaces it.
        reklamObjesi.Destroy();
        ReqReklam();
    }

    public void HandleAdLoaded(object sender,System.EventArgs args)
    {
       Loaded = true;
    }
}
