using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// Shows the crosshair image only while the player holds a ranged weapon; it is checked once per
/// second.
/// </summary>
public class TargetImage : MonoBehaviour 
{
    private Image _image;
    private static bool _isAimModeOn = false;
    private GTAThirdPersonCharacter _playerPersonal;

    public static bool IsAimModeOn
    {
        get { return _isAimModeOn; }
    }

    private void Start () 
    {
        _image = GetComponent<Image>();
        InvokeRepeating("Work", 0, 1);
    }

    private void Work()
    {

	    // While no player is cached, or the cached one is inactive, this only looks the player up
	    // and returns; the image is updated from the next check on.
	    if (_playerPersonal == null || _playerPersonal != null && !_playerPersonal.gameObject.activeSelf)
	    {
            if (GameObject.FindGameObjectWithTag("Player") && GameObject.FindGameObjectWithTag("Player").GetComponent<GTAThirdPersonCharacter>())
            {
                _playerPersonal = GameObject.FindGameObjectWithTag("Player").GetComponent<GTAThirdPersonCharacter>();
            }
	        return;
	    }

        if ((_playerPersonal.currentWeapon && (_playerPersonal.currentWeapon is RangedWeapon) && _playerPersonal.isActiveAndEnabled))
	    {
	        _image.enabled = true;
            _isAimModeOn = true;
        }else
        {
            _image.enabled = false;
	        _isAimModeOn = false;
	    }
	}
}
