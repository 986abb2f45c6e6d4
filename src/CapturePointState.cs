/// <summary>
/// Three-way capture point state: None, Ally or Enemy.
/// </summary>
public enum CapturePointState
{
    None, Ally, Enemy
}
