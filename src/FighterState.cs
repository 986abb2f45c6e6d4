/// <summary>
/// Enum with three fighter states: DiveAttack, UpAndBalance and Dismiss.
/// </summary>
public enum FighterState
{
    DiveAttack, UpAndBalance, Dismiss
}
