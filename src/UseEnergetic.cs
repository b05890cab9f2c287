/*
 * A button click spends one energy drink to refill stamina to its maximum, only when drinks remain
 * and stamina is below that maximum.
 */
using UnityEngine;
using UnityEngine.UI;

public class UseEnergetic : MonoBehaviour
{

	void Start ()
	{
		GetComponent<Button>().onClick.AddListener(Click);
	}

	void Click()
	{
		if (CharParameters_Kostil.inst.InventarEnergetics > 0)
		{
			if (CharParameters_Kostil.inst.tpc.staminaParam < CharParameters_Kostil.inst.Max_stamina)
			{
				CharParameters_Kostil.inst.InventarEnergetics--;
				CharParameters_Kostil.inst.tpc.staminaParam = CharParameters_Kostil.inst.Max_stamina;
			}
		}
	}

}
