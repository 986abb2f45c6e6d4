/// <summary>
/// Enum with two fighter kinds: A10 and TyphoonEF.
/// </summary>
public enum FighterType
{
    A10, TyphoonEF
}
