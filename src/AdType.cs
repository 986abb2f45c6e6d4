/// <summary>
/// Enum with four ad kinds: None, CoinAd, SPECAd and RespawnAds.
/// </summary>
public enum AdType
{
    None, CoinAd, SPECAd, RespawnAds
}
