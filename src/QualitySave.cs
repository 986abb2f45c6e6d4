/// <summary>
/// In the order of the settings dropdown: Automatic, Low, Medium, High as 0 to 3.
/// </summary>
public enum QualitySave
{
    Automatic, Low, Medium, High
}
