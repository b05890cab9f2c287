/*
 * Each frame copies this object's health and stamina values onto two target components set in the
 * inspector, so the targets mirror this character.
 */
using UnityStandardAssets.Characters.ThirdPerson;
using UnityEngine;

public class CharacterLifeRefference : MonoBehaviour {

	public CharLife targetCharacterLife;
	public GTAThirdPersonCharacter targetGTAThirdPersonCharacter;

	private GTAThirdPersonCharacter my_GTAThirdPersonCharacter;
	private CharLife my_CharLife;

	// Use this for initialization
	private void Start () {
		// The lookups run once in Start, so Update assumes both components exist on this same
		// object.
		my_CharLife = GetComponent<CharLife>();
		my_GTAThirdPersonCharacter = GetComponent<GTAThirdPersonCharacter> ();
	}
	
	// Update is called once per frame
	void Update () {
		targetCharacterLife.currentHealth = my_CharLife.currentHealth;
		targetGTAThirdPersonCharacter.staminaParam = my_GTAThirdPersonCharacter.staminaParam;
	}
}
