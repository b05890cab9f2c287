/*
 * Melee weapon whose attack methods are all overridden to do nothing, so unlike its base it
 * neither casts rays nor raises stamina events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Fist : MeeleeWeapon {

	public override void SingleAttack(float strength)
	{
		
	}

	public override void StartAttack(float strength)
	{
		
	}

	public override void StopAttack()
	{
		
	}

	public override IEnumerator Shooting(float strength)
	{
		yield break;
	}
}
