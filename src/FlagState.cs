/// <summary>
/// Three-way flag state: None, Ally or Enemy.
/// </summary>
public enum FlagState
{
    None, Ally, Enemy
}
