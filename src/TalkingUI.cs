/*
 * Shows one dialogue panel for a TalkingWithNPC. Show stores the talk in _showFor and instantiates
 * the panel, whose Awake reads it before OnEnable subscribes. The panel types each step's
 * localized message and closes when talking ends.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Text;

public class TalkingUI : MonoBehaviour {

	[SerializeField] private Text _talkingText;

	private TalkingWithNPC _talkingWithNPC;
	private static TalkingUI _instance;
	// The talk that Show opens the panel for; the panel wakes inside Instantiate.
	private static TalkingWithNPC _showFor;

	private void Awake()
	{
		_talkingWithNPC = _showFor;
	}

	private void OnEnable()
	{
		_talkingWithNPC.OnStartTalking.AddListener(OnStartTalking);
		_talkingWithNPC.OnEndTalking.AddListener(OnEndTalking);
		_talkingWithNPC.OnNextStep.AddListener(OnNextStep);
	}

	private void OnDisable()
	{
		_talkingWithNPC.OnStartTalking.RemoveListener(OnStartTalking);
		_talkingWithNPC.OnEndTalking.RemoveListener(OnEndTalking);
		_talkingWithNPC.OnNextStep.RemoveListener(OnNextStep);
	}

	private void OnStartTalking()
	{
	}

	private void OnEndTalking()
	{
		Close();
	}

	private void OnNextStep(TalkingWithNPC.TalkingStep step)
	{
		// Stops any message still typing, so the new step replaces it.
		StopAllCoroutines();
		StartCoroutine(PrintMessage(step.message));
	}

	public static void Show(TalkingWithNPC talkingWithNPC)
	{
		// Only one panel can exist at a time, until Close clears _instance.
		if(_instance != null)
			return;

		_showFor = talkingWithNPC;
		_instance = Instantiate(Resources.Load<TalkingUI>("TalkingUI"));
		UIManager.SetToFront(_instance.GetComponent<Canvas>());
	}

	public void NextStepButton()
	{
		_talkingWithNPC.NextStep();
	}

	private IEnumerator PrintMessage(string message)
	{
		_talkingText.text = string.Empty;
		message = XLocalization.Get(message);
		StringBuilder messageBuilder = new StringBuilder();
		for(int i = 0; i < message.Length; i++)
		{
			messageBuilder.Append(message[i]);
			_talkingText.text = messageBuilder.ToString();
			// The message appears one character every 0.1 seconds, so 20 characters take 2
			// seconds.
			yield return new WaitForSeconds(0.1f);
		}
		yield return null;
	}

	public void Close()
	{
		_instance = null;
		UIManager.Remove(GetComponent<Canvas>());
		Destroy(gameObject);
	}
}
