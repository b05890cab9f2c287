/*
 * Plays a sequence of sprite-and-text pages at game start, with time paused and background music
 * stopped, advancing on each left mouse click. After the last page, or at once if a saved flag
 * shows the sequence was already seen, it stores the flag, resumes time and music and destroys its
 * own object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComixScript : MonoBehaviour {

	public GameObject back;

	public Image comixImage;
	public Text comixText;

	public Sprite[] comixSprites;
	public string[] comixTexts;

	private int currentComixID;

	private AudioSource aS;

	private bool comixShown;

	void Start () {

		aS = GameObject.Find("MMusic").GetComponent<AudioSource>();
		aS.Stop();

		Time.timeScale = 0;
		
		LoadComix();
		if(comixShown)
        {
			EndComix();
        }

			// Starting at -1 makes the first NextComix call show index 0.
			currentComixID = -1;
		NextComix();
	}
	
	void Update () {
		if(Input.GetMouseButtonDown(0))
			NextComix();
	}

	private void SaveComix()
	{
		int i = comixShown ? 1 : 0;
		PlayerPrefs.SetInt("ComisShown", i);
	}
	private void LoadComix()
	{
		comixShown = PlayerPrefs.GetInt("ComisShown", 0) == 1;
	}

	private void NextComix()
	{
		currentComixID++;
		if(currentComixID >= comixSprites.Length)
		{
			EndComix();
			return;
		}

		comixImage.sprite = comixSprites[currentComixID];
		comixText.text = XLocalization.Get(comixTexts[currentComixID]);
	}

	private void EndComix()
    {
		comixShown = true;
		SaveComix();

		Time.timeScale = 1;

		aS.Play();

		Destroy(this.gameObject);
	}

	public void ShowComix()
    {
		back.SetActive(true);
    }
}
