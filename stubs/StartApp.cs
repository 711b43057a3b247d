// StartApp ad SDK stand-in (an ad service, not rebuilt): it shows no ad and only records what it
// was asked, in order.
using System.Collections.Generic;

namespace StartApp
{
    public static class StartAppWrapper
    {
        public enum BannerType { AUTOMATIC }
        public enum BannerPosition { TOP }

        public static readonly List<string> asked = new List<string>();

        public static void addBanner(BannerType type, BannerPosition position) => asked.Add($"addBanner {type} {position}");
        public static void showAd() => asked.Add("showAd");
        public static void loadAd() => asked.Add("loadAd");
    }
}
