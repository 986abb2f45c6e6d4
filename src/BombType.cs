/// <summary>
/// Enum with two bomb kinds, Normal and Phosphoric.
/// </summary>
public enum BombType
{
    Normal, Phosphoric
}
