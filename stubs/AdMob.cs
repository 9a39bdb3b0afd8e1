// Stand-in for the AdMob banner and interstitial plug-in: it keeps which banner it was asked to show.
using UnityEngine;

public class AdMobBanner : MonoBehaviour
{
    /// <summary>"top", "bottom", or null when hidden.</summary>
    public string shown;
    public void ShowBannerTop() { shown = "top"; }
    public void ShowBannerBottom() { shown = "bottom"; }
    public void HideBanner() { shown = null; }
}

public class AdMobBannerInterstitial : MonoBehaviour
{
    public int shownCount;
    public void ShowBanner() { shownCount++; }
}
