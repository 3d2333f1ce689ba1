using System;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    // Main MobileAds Class
    public class MobileAds
    {
        // This is the entry point of the Google Mobile Ads SDK. Make sure to call
        // Initialize() to initialize the SDK.
        #region Google Mobile Ads SDK initialize method

        // Initialize the Google Mobile Ads SDK.
        public static void Initialize(string appId)
        {
            MobileAds.client.Initialize(appId);
        }

        #endregion

        private static IMobileAdsClient GetMobileAdsClient()
        {
            // The factory is found by name in Assembly-CSharp at runtime. If renamed or moved,
            // GetType returns null and the static initializer throws.
            Type googleMobileAdsClientFactory = Type.GetType(
                "GoogleMobileAds.GoogleMobileAdsClientFactory,Assembly-CSharp");
            System.Reflection.MethodInfo method = googleMobileAdsClientFactory.GetMethod(
                "MobileAdsInstance",
                System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.Static);
            return (IMobileAdsClient)method.Invoke(null, null);
            
        }

        /// <summary>
        /// Set once on first use of the class; a throw here makes every later MobileAds call raise
        /// TypeInitializationException.
        /// </summary>
        private static readonly IMobileAdsClient client = GetMobileAdsClient();
    }
}
