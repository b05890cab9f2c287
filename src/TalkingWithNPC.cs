/*
 * Runs a scripted conversation between the tagged Player and a list of actor Animators. A Player
 * collider entering the trigger shows TalkingUI and calls StartTalking, which detaches the main
 * camera, hides the GameMenu canvas, gives the player and every actor the talking controller with
 * kinematic rigidbodies, and shows the first step. Each call to NextStep turns the listener toward
 * the speaker, starts the speaker's talking animation, places the camera near them and reports the
 * step through OnNextStep. Once past the last step NextStep calls EndTalking, which puts the
 * camera back, restores animators and physics, and destroys or re-shows this object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class TalkingWithNPC : MonoBehaviour
{
	public UnityEvent OnStartTalking = new UnityEvent();
	public UnityEvent OnEndTalking = new UnityEvent();

	[Serializable]
	public class TalkingStepUnityEvent : UnityEvent<TalkingStep>{}

	public TalkingStepUnityEvent OnNextStep = new TalkingStepUnityEvent();

	[SerializeField]
	List<TalkingStep> _steps = new List<TalkingStep>();

	public List<TalkingStep> Steps
	{
		get { return _steps; }
	}
	
	[SerializeField] List<Animator> _actors = new List<Animator>();

	Transform _cameraContainer;

	/// <summary>
	/// Index of the next step to show; above zero only while a conversation runs, as EndTalking
	/// resets it.
	/// </summary>
	int _stepID = 0;

	[SerializeField] RuntimeAnimatorController _talkingAnimator;
	[SerializeField] RuntimeAnimatorController _standartAnimator;

	[SerializeField] bool destroyAfterEnd = false;

	[Serializable] public class TalkingStep
	{
		[SerializeField] public int _actorID = 0;
		[SerializeField] public string message;
		public bool actorIsPlayer = false;
	}

	private void Awake()
	{
		// Saved here because StartTalking unparents the camera and EndTalking must return it to
		// this parent.
		_cameraContainer = Camera.main.transform.parent;
	}

	public void StartTalking()
	{
		if (_steps.Count == 0)
			return;
		if (OnStartTalking != null)
			OnStartTalking.Invoke();
		Camera.main.transform.SetParent(null);
		GameMenu.Instance.GetComponent<Canvas>().enabled = false;
		
		foreach (var a in _actors)
		{
			// Position is read before the controller swap and written back after it, so the actor
			// stays where it stood.
			Vector3 pos = a.transform.position;
			a.runtimeAnimatorController = _talkingAnimator;
			a.GetComponent<Rigidbody>().isKinematic = true;
			a.transform.position = pos;
		}
			
		Animator player = GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>();
		Vector3 pc = player.transform.position;
		player.runtimeAnimatorController = _talkingAnimator;
		player.GetComponent<Rigidbody>().isKinematic = true;
		player.transform.position = pc;

		if (GetComponent<MeshRenderer>() != null)
			GetComponent<MeshRenderer>().enabled = false;
					
		NextStep();
	}

	public void NextStep()
	{
		// With two steps, StartTalking shows step 0, the next call shows step 1, and the third
		// call ends the talk.
		if (_stepID == _steps.Count)
		{
			EndTalking();
			return;
		}

		Transform t=null;

		if (_steps[_stepID].actorIsPlayer)
		{
			t = GameObject.FindGameObjectWithTag("Player").transform;
			var pos = t.position;
			foreach (var a in _actors)
			{
				a.transform.LookAt(pos);
			}
		}
		else
		{
			// _actorID indexes _actors and must be in range.
			t = _actors[_steps[_stepID]._actorID].transform;
			GameObject.FindGameObjectWithTag("Player").transform.LookAt(t.position);
		}

		var pos1 = t.position;
		t.GetComponent<Animator>().SetTrigger("StartTalking");
		t.GetComponent<Animator>().SetFloat("BlendTalking", UnityEngine.Random.Range(0f,1f));
		t.position = pos1;
		
		// Camera sits 1.5 units in front, 1 to the right and 1.5 up from the speaker, aimed at 1.2
		// units above its position.
		Camera.main.transform.position = t.position + t.forward * 1.5f + t.right + t.up*1.5f;
		Camera.main.transform.LookAt(t.position+t.up*1.2f);

		if (OnNextStep != null)
			OnNextStep.Invoke(_steps[_stepID]);
		_stepID++;
	}

	public void EndTalking()
	{
		_stepID = 0;
		if (OnEndTalking != null)
			OnEndTalking.Invoke();
		
		Camera.main.transform.SetParent(_cameraContainer);

		Camera.main.transform.localPosition = Vector3.zero;
		Camera.main.transform.localRotation = Quaternion.identity;

		GameMenu.Instance.GetComponent<Canvas>().enabled = true;
		
		Animator player = GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>();
		player.runtimeAnimatorController = _standartAnimator;
		player.GetComponent<Rigidbody>().isKinematic = false;
		
		foreach (var a in _actors)
		{
			a.runtimeAnimatorController = _standartAnimator;
			a.GetComponent<Rigidbody>().isKinematic = false;
		}
		
		if (destroyAfterEnd)
			Destroy(gameObject);
		else if (GetComponent<MeshRenderer>() != null)
			GetComponent<MeshRenderer>().enabled = true;
	}

	private void OnTriggerEnter(Collider col)
	{
		// The root is checked so that any child collider of the player starts the talk; the
		// player's other colliders entering during the talk start nothing.
		if (col.transform.root.CompareTag("Player"))
		{
			if (_steps.Count == 0 || _stepID > 0)
				return;
			TalkingUI.Show(this);
			StartTalking();
		}
	}
}
