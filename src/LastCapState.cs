/// <summary>
/// Three-way value None, Ally or Enemy, with the same members as FlagState.
/// </summary>
public enum LastCapState
{
    None, Ally, Enemy
}
