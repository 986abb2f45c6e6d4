/// <summary>
/// Enum with two explosion effect choices: Default and MediumExplosion.
/// </summary>
public enum ExplosionEffectType
{
    Default, MediumExplosion
}
