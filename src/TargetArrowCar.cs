using UnityEngine;

public class JoinArrow
{
	public enum ColorArrow
	{
		GREEN
	}
}

/// <summary>
/// An arrow above a car; it shows from Start until hidden. The arrow art is a blank placeholder.
/// </summary>
public class TargetArrowCar : MonoBehaviour
{
	public JoinArrow.ColorArrow type;
	public bool isBigCar;
	private GameObject _arrow;

	void Start()
	{
		if (_arrow == null)
			Show();
	}

	public void Show()
	{
		if (_arrow == null)
		{
			_arrow = new GameObject("Arrow" + type);
			_arrow.transform.SetParent(transform);
			_arrow.transform.localPosition = Vector3.up * (isBigCar ? 4f : 2.5f);
		}
		_arrow.SetActive(true);
	}

	public void Hide()
	{
		if (_arrow != null)
			_arrow.SetActive(false);
	}
}
