using System.Collections;
using UnityEngine;

/// <summary>
/// A character's health. It reports spawn, damage and death to NPCEventMaster; a hit knocks the
/// character down for a moment and a dead character falls.
/// </summary>
public class CharLife : DestroyableObject
{
	private bool _dead;

	protected override void Start()
	{
		base.Start();
		if (NPCEventMaster.Instance != null && NPCEventMaster.Instance.OnNPCSpawned != null)
			NPCEventMaster.Instance.OnNPCSpawned(this);
	}

	public override void TakeDamage(float damage, GameObject damageSource)
	{
		TakeDamage(damage, damageSource, 0);
	}

	/// <summary>
	/// knockTime is how long the hit keeps the character down.
	/// </summary>
	public void TakeDamage(float damage, GameObject damageSource, float knockTime)
	{
		if (_dead)
			return;
		TakeDamage(damage);
		if (NPCEventMaster.Instance != null && NPCEventMaster.Instance.OnNPCDamaged != null)
			NPCEventMaster.Instance.OnNPCDamaged(this, damageSource);
		RagdollHelper ragdoll = GetComponent<RagdollHelper>();
		if (!_dead && knockTime > 0 && ragdoll != null && !ragdoll.ragdolled)
			StartCoroutine(Knock(ragdoll, knockTime));
	}

	IEnumerator Knock(RagdollHelper ragdoll, float knockTime)
	{
		ragdoll.ragdolled = true;
		yield return new WaitForSeconds(knockTime);
		if (!_dead)
			ragdoll.ragdolled = false;
	}

	public override void DestroyObject()
	{
		if (!_dead)
		{
			_dead = true;
			StopAllCoroutines();
			if (GetComponent<RagdollHelper>() != null)
				GetComponent<RagdollHelper>().ragdolled = true;
			if (NPCEventMaster.Instance != null && NPCEventMaster.Instance.OnNPCDied != null)
				NPCEventMaster.Instance.OnNPCDied(this);
		}
		base.DestroyObject();
	}
}
