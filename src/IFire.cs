/// <summary>
/// Something that fire can damage; fire spreads onto it once its resistance is zero.
/// </summary>
public interface IFire
{
	void DealFireDamage(float damage);
	float FireResistance { get; }
}
