/// <summary>
/// Ranged weapon with no behaviour of its own beyond RangedWeapon.
/// </summary>
public class Automatic : RangedWeapon {}
