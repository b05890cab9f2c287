/*
 * Hides this object when the character tagged Player enters a car and shows it again when that
 * character gets out.
 */
using UnityEngine;

public class SitInTheCarActiveReaction : MonoBehaviour {

    public CarEnterBtn_Kostil carEnterBtn_Kostil;
    bool _once;


    void OnEnable () {
        // The flag keeps repeated enables from adding duplicate listeners; the listeners stay
        // after OnDisable, which lets the hidden object show itself again.
        if(!_once)
        {
            _once = true;
            carEnterBtn_Kostil.OnGetInTheCar.AddListener(OnGetInTheCar);
            carEnterBtn_Kostil.OnGetOutTheCar.AddListener(OnGetOutTheCar);
        }
	}

    public void OnGetInTheCar (CharLife charLife, CarLife carLife) {
        if(GameObject.FindGameObjectWithTag("Player").GetComponent<CharLife>() == charLife)
            gameObject.SetActive(false);
    }

    public void OnGetOutTheCar(CharLife charLife, CarLife carLife)
    {
        if (GameObject.FindGameObjectWithTag("Player").GetComponent<CharLife>() == charLife)
            gameObject.SetActive(true);
    }
}
