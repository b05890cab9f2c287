/*
 * Registers itself as the static instance in Awake and activates the assigned comix object in
 * Start.
 */
using UnityEngine;

public class ComixShower : MonoBehaviour {

	public static ComixShower Instance;

	public GameObject comix;

	void Awake () {
		Instance = this;
	}

	void Start () {
		ShowComix ();
	}
	
	void Update () {
		
	}

	void ShowComix()
	{
		comix.SetActive (true);
	}
}
