/// <summary>
/// Enum with two explosion kinds: Medium and Smoke.
/// </summary>
public enum ExplosionType
{
    Medium, Smoke
}
