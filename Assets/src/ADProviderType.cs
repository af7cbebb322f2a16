/// <summary>
/// Ad networks; parsed case-insensitively from the ad_cfg providerType column (fallback Invalid).
/// </summary>
public enum ADProviderType
{
    Invalid,
    UnityAds,
    iAd,
    AdMob,
    AdColony,
    Vungle,
}
