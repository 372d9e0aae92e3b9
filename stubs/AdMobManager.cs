// Stand-in for the AdMob ad service, which can't be had here: no ad is ever shown, so ShowInterstitialAd answers
// false and the callers' own no-ad path runs.
public class AdMobManager
{
    public static readonly AdMobManager Instance = new AdMobManager();

    public void Init() { }

    public bool ShowInterstitialAd(int type) { return false; }
}
