/// <summary>
/// Ad formats; parsed case-insensitively from the ad_cfg adType column (fallback Invalid).
/// </summary>
public enum ADType
{
    Invalid,
    BannerAD,
    InterstitialAD,
    NormalVideoAD,
    IncentivizedVideoAD,
}
