/*
 * A button click spends one aid to restore health, only when aids remain and current health is
 * below Max_health times 100.
 */
using UnityEngine;
using UnityEngine.UI;

public class UseAid : MonoBehaviour
{

	void Start ()
	{
		GetComponent<Button>().onClick.AddListener(Click);
	}

	void Click()
	{
		if (CharParameters_Kostil.inst.InventarAids > 0)
		{
			if (CharParameters_Kostil.inst.clf.CurrentHealth < CharParameters_Kostil.inst.Max_health*100)
			{
				CharParameters_Kostil.inst.InventarAids--;
				CharParameters_Kostil.inst.clf.RestoreHealth();
			}
		}
	}

}
