/// <summary>
/// Enum with two drop kinds: Repair and Mine.
/// </summary>
public enum DropType
{
    Repair, Mine
}
