/*
 * Runs a driving quest in which the player must enter one specific car and drive it to a target
 * point. Car entry and exit events move the map markers and the arrow between the car and the
 * target, and exiting shows the prompt again. Once the car is within a set share of the starting
 * distance to the target, a chase car is activated. Reaching the target completes the quest as a
 * success, and the chase car getting close completes it as a failure.
 */
using UnityEngine;

public class MostSitInCarCarEscape : MonoBehaviour {

    public Transform needCar;
    public Transform targetPosition;
    public bool stateInTheCar;
    public bool persuit;

    public GameObject carPersuit;

    public string idNotifaction_setInCar = "Sit in the car";

    private void Start()
    {
        Invoke("ShowMessageSeInTheCar", 2);
        StateRowOnTopCar(true);
        StateMarkerOnNeedCar(true);
        StateMarkerOnTargetPosition(false);

        // The threshold is 80 percent of the starting distance between car and target; with the
        // two 500 units apart, the chase car appears at 400 units. This overrides the inspector
        // value.
        distnaceShowPersuitCar = (Vector3.Distance(needCar.transform.position, targetPosition.position) / 100) * 80;
    }

    private void OnEnable()
    {
        // Subscribes in OnEnable, so the static instance must already exist when this component is
        // enabled.
        CarEnterBtn_Kostil.inst.OnGetInTheCar.AddListener(OnGetInTheCar);
        CarEnterBtn_Kostil.inst.OnGetOutTheCar.AddListener(OnGetOutTheCar);
    }
    private void OnDisable()
    {
        CarEnterBtn_Kostil.inst.OnGetInTheCar.RemoveListener(OnGetInTheCar);
        CarEnterBtn_Kostil.inst.OnGetOutTheCar.RemoveListener(OnGetOutTheCar);
    }

    public void OnGetInTheCar(CharLife charLife, CarLife carLife)
    {
        // Events for any car other than needCar are ignored.
        if (needCar == carLife.transform)
        {
            stateInTheCar = true;
            StateRowOnTopCar(false);
            StateMarkerOnNeedCar(false);
            StateMarkerOnTargetPosition(true);


        }
    }

    public void OnGetOutTheCar(CharLife charLife, CarLife carLife)
    {
        if (needCar == carLife.transform)
        {
            stateInTheCar = false;
            ShowMessageSeInTheCar();
            StateRowOnTopCar(true);
            StateMarkerOnNeedCar(true);
            StateMarkerOnTargetPosition(false);
        }
    }

    void ShowMessageSeInTheCar()
    {
        UINotification.ShowNotification(null, XLocalization.Get(idNotifaction_setInCar), 10f, false, delegate () { },
                                                UINotificationParameters.TopSmall);

    }

    void StateRowOnTopCar(bool state)
    {
        // The arrow component is added the first time it is shown and only toggled after that.
        TargetArrowCar ar = needCar.GetComponent<TargetArrowCar>();
        if (ar) {
            if (state)
                ar.Show();
            else
                ar.Hide();
        }
        else if (state)
        {
            ar = needCar.gameObject.AddComponent<TargetArrowCar>();
            ar.type = JoinArrow.ColorArrow.GREEN;
            ar.isBigCar = false;
        }
    }

    void StateMarkerOnNeedCar(bool state)
    {
        IndicateObjOnMap ran = needCar.GetComponent<IndicateObjOnMap>();
        if (ran)
            ran.enabled = state;
        else if (state)
        {
            ran = needCar.gameObject.AddComponent<IndicateObjOnMap>();
        }
    }

    void StateMarkerOnTargetPosition(bool state)
    {
        IndicateObjOnMap ran = targetPosition.GetComponent<IndicateObjOnMap>();
        if (ran) {
            ran.enabled = state;
            // Hiding the target marker also deactivates the whole target object.
            ran.gameObject.SetActive(state);
        }
        else if (state)
        {
            ran = targetPosition.gameObject.AddComponent<IndicateObjOnMap>();
            ran.gameObject.SetActive(state);
        }
    }

    public float distnaceShowPersuitCar = 40;
    void Update () {
        if(stateInTheCar && persuit == false)
        {
            var distance = (needCar.position - targetPosition.position).sqrMagnitude;
            // Squared distance is compared with the squared threshold, so no square root is
            // needed.
            if (distance <= distnaceShowPersuitCar * distnaceShowPersuitCar)
            {
                persuit = true;
                carPersuit.SetActive(true);
            }
        }
        if (stateInTheCar)
        {
            var distance = (targetPosition.position - needCar.position).sqrMagnitude;
            // 2 * 2 is a squared distance, so the car must be within 2 units of the target.
            if (distance <= (2 * 2))
            {
                // No flag stops this check after success, so it runs again every frame the car
                // stays within range.
                FindObjectOfType<BaseQuest>().Completed(true);
            }
        }

        if (persuit)
        {
            var distance = (carPersuit.transform.position - needCar.position).sqrMagnitude;
            // Here 20 is compared with a squared distance, so the chase car must come within about
            // 4.5 units.
            if (distance <= 20)
            {
                FindObjectOfType<BaseQuest>().Completed(false);
            }
        }
    }

}
