using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// The hero's parameters: owned weapons (1 owned), stored ammo and items, money, and the maximum
/// health (in hundreds) and stamina.
/// </summary>
public class CharParameters_Kostil : MonoBehaviour
{
	public static CharParameters_Kostil inst;

	public int InventarKnife, InventarDEgal, InventarAk47, InventarShotgun, InventarRPG;
	public int InventarPatronsPistol, InventarPatronsVintovka, InventarPatronsShotgun, InventarPatronsRockets, InventarMolotov;
	public int InventarAids, InventarEnergetics;
	public int Money;
	public float Max_health = 1;
	public float Max_stamina = 1;

	public CharLife clf;
	public GTAThirdPersonCharacter tpc;

	void Awake()
	{
		inst = this;
		clf = GetComponent<CharLife>();
		tpc = GetComponent<GTAThirdPersonCharacter>();
	}
}
