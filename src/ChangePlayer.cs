/*
 * Toggles between two character objects on a UI button click. It hides one and shows the other at
 * the same position and rotation, and copies angle state from the hidden one's controller and
 * character components. It also swaps the sprites on three images and points the camera at the
 * shown one's spine. The flag state picks which object is shown: true means the second object.
 */
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;

public class ChangePlayer : MonoBehaviour {

	public bool state;

	public GameObject goHero;
	public Rigidbody spineHero;

	public GameObject goSuperHero;
	public Rigidbody spineSuperHero;

	public Sprite superHero;
	public Sprite hero;

	public Image imageRight;
	public Image imageLeft;
	public Image charPanelImage;

	public CameraFollowChar cameraFollowChar;

	private void Awake(){
		// The listener is added in Awake, so this component must sit on an object that also has a
		// Button; otherwise GetComponent returns null and this line throws.
		GetComponent<Button> ().onClick.AddListener (OnClick);
	}

	private void OnClick(){
		state = !state;

		goHero.SetActive (!state);
		goSuperHero.SetActive (state);



		// After the SetActive calls above, activeSelf mirrors state, so this branch runs exactly
		// when state has just become true.
		if (goSuperHero.activeSelf) {

			imageRight.sprite = hero;
			imageLeft.sprite = charPanelImage.sprite = superHero;

			// Position and rotation come from the object that was just deactivated, so the shown
			// character appears where the other one stood.
			goSuperHero.transform.position = goHero.transform.position;
			goSuperHero.transform.rotation = goHero.transform.rotation;

			goSuperHero.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonUserControl> ().SetAngles (
				goHero.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonUserControl> ());

			goSuperHero.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter> ().SetAngles (
				goHero.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter> ());

			cameraFollowChar.SetTarget (spineSuperHero);

            // Only this branch copies the animator controller; switching back leaves the first
            // object's own controller in place.
            goSuperHero.GetComponent<Animator>().runtimeAnimatorController = goHero.GetComponent<Animator>().runtimeAnimatorController;

        } else {
			
			imageRight.sprite = superHero;
			imageLeft.sprite = charPanelImage.sprite = hero;

			goHero.transform.position = goSuperHero.transform.position;
			goHero.transform.rotation = goSuperHero.transform.rotation;

			goHero.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonUserControl> ().SetAngles (
				goSuperHero.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonUserControl> ());

			goHero.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter> ().SetAngles (
				goSuperHero.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter> ());

			cameraFollowChar.SetTarget (spineHero);
		}
	}
}
