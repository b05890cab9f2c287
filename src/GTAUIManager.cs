/*
 * Keeps a static handle to the instance set in Awake. It shows either the character panel or the
 * car panel, one at a time, and toggles the car-enter button.
 */
using UnityEngine;

public class GTAUIManager : MonoBehaviour
{

	public static GTAUIManager inst = null;
	[SerializeField]
	private GameObject _carControllerPanel, _charControllerPanel, _carEnterBtn;
	private bool _useCharControllerPanel, _isCarEnterBtnActive;
	public bool UseCharControllerPanel
	{
		get { return _useCharControllerPanel; }
		set
		{
			// If a panel reference is missing, the call does nothing and the stored flag keeps its
			// old value.
			if(_carControllerPanel==null || _charControllerPanel == null)
				return;
			_charControllerPanel.SetActive(value);
			_carControllerPanel.SetActive(!value);
			_useCharControllerPanel = value;
		}
	}

	public bool IsCarEnterBtnActive
	{
		get { return _isCarEnterBtnActive; }
		set
		{
			if (_carEnterBtn == null)
				return;
			_carEnterBtn.SetActive(value);
			_isCarEnterBtnActive = value;
		}
	}

	void Awake()
	{
		inst = this;
		IsCarEnterBtnActive = false;
		UseCharControllerPanel = true;
	}
}
