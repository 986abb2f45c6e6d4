using System;

/// <summary>
/// Build indices of one map's day and night scenes.
/// </summary>
[Serializable]
public class MapDayNightIndex
{
    public int Day;
    public int Night;
}
