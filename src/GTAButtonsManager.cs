/*
 * Each frame copies on-screen driving controls into the cross-platform virtual input. Gas sets
 * Vertical to 1 or 0, brake holds the Jump button, and steering comes from the first available
 * source.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class GTAButtonsManager : MonoBehaviour
{
	[SerializeField] private RCC_UIController _gasButton, _brakeButton, _leftButton, _rightButton;
	[SerializeField] private RCC_UISteeringWheelController _steerWheel;

	private const string _jump = "Jump",
						 _fire1 = "Fire1",
						 _fire3 = "Fire3",
						 _nextWeapon = "NextWeapon",
						 _horizontal = "Horizontal",
						 _vertical = "Vertical",
						 _mouseX = "Mouse X",
						 _enterBtn = "Submit";

	void Start()
	{
	}

	private void Update()
	{
		if (_gasButton != null)
		{
			if (_gasButton.pressing)
				CrossPlatformInputManager.SetAxis(_vertical, 1);
			else
				CrossPlatformInputManager.SetAxis(_vertical, 0);
		}

		// Left wins when both buttons are held. Without both buttons the wheel is used, and
		// without a wheel the device tilt, doubled so that an x of 0.5 reaches full lock.
		if (_leftButton != null && _rightButton != null)
		{
			if (_leftButton.pressing)
				CrossPlatformInputManager.SetAxis(_horizontal, -1);
			else if (_rightButton.pressing)
				CrossPlatformInputManager.SetAxis(_horizontal, 1);
			else
				CrossPlatformInputManager.SetAxis(_horizontal, 0);
		}
		else if (_steerWheel != null)
			CrossPlatformInputManager.SetAxis(_horizontal, _steerWheel.input);
		else
			CrossPlatformInputManager.SetAxis(_horizontal, Input.acceleration.x * 2f);

		if (_brakeButton != null)
		{
			if (_brakeButton.pressing)
				CrossPlatformInputManager.SetButtonDown(_jump);
			else
				CrossPlatformInputManager.SetButtonUp(_jump);
		}
	}
}
