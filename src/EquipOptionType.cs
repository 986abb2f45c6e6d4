/// <summary>
/// Enum with eleven equipment slots, from MainGun through body and turret faces to Radio.
/// </summary>
public enum EquipOptionType
{
    MainGun, BodyFront, BodySide, BodyRear, TurretFront, TurretSide, TurretRear, Engine, Wheel, Smoke, Radio
}
