using UnityEngine;

/// <summary>
/// A car's health; it reports damage, destruction and collisions with other cars to
/// TrafficEventMaster.
/// </summary>
public class CarLife : DestroyableObject
{
	public override void TakeDamage(float damage, GameObject damageSource)
	{
		base.TakeDamage(damage, damageSource);
		if (TrafficEventMaster.Instance != null && TrafficEventMaster.Instance.OnCarDamaged != null)
			TrafficEventMaster.Instance.OnCarDamaged(this, damageSource);
	}

	public override void DestroyObject()
	{
		if (TrafficEventMaster.Instance != null && TrafficEventMaster.Instance.OnCarDestroyed != null)
			TrafficEventMaster.Instance.OnCarDestroyed(this);
		base.DestroyObject();
	}

	void OnCollisionEnter(Collision collision)
	{
		CarLife other = collision.transform.GetComponentInParent<CarLife>();
		if (other != null && other != this && TrafficEventMaster.Instance != null && TrafficEventMaster.Instance.OnCarCollision != null)
			TrafficEventMaster.Instance.OnCarCollision(this, other);
	}
}
