using GoogleMobileAds.Common;
using System.Collections.Generic;

namespace GoogleMobileAds.Api.Mediation
{
    /**
     * Provides platform specific information to the mediation adapter once
     * converted, if provided to the ad loader.
     */
    public abstract class MediationExtras
    {
        /**
         * Dictionary of key-value pairs conveying potential keyword targeting information.
         */
        public Dictionary<string, string> Extras { get; protected set; }

        /**
         * The name of the MediationExtraBuilder for Android.
         */
        public abstract string AndroidMediationExtraBuilderClassName { get; }

        /**
         * The name of the MediationExtraBuilder for iOS.
         */
        public abstract string IOSMediationExtraBuilderClassName { get; }
    }
}
