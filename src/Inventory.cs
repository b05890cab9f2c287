/*
 * Maps weapon IDs to the counters on CharParameters_Kostil.inst. NextWeapon cycles through
 * WeaponAsset.Instance.weapons to the next weapon the player owns. AddBullets and TakeBullets
 * adjust per-type ammo, and GiveWeapon looks a weapon up by ID. An object carrying AIChar draws
 * unlimited ammo.
 */
using UnityEngine;

public class Inventory : MonoBehaviour
{
    private void Start()
    {
    }

    public Weapon NextWeapon(Weapon.WeaponID currentWeaponID)
    {
        // Uses the ID's numeric value plus one as a list index, so the list order must match the
        // enum. With three weapons, ID 2 wraps to index 0.
        Weapon.WeaponID nextID = WeaponAsset.Instance.weapons[((int)currentWeaponID + 1) % (WeaponAsset.Instance.weapons.Count)].weaponID;
        if (Switcher(nextID))
        {
            return WeaponAsset.Instance.GetWeapon(nextID);
        }
        else
        {
            // Recurses until Switcher accepts an ID; noWeapon is always accepted.
            return NextWeapon(nextID);
        }
    }

    //добавляет патроны в инвентарь
    public void AddBullets(Weapon.WeaponID weaponID, int amount)
    {
        // IDs without a case, such as knife and noWeapon, are ignored.
        switch (weaponID)
        {
            case Weapon.WeaponID.pistol:
                CharParameters_Kostil.inst.InventarPatronsPistol += amount;
                break;
            case Weapon.WeaponID.automatic:
                CharParameters_Kostil.inst.InventarPatronsVintovka += amount;
                break;
            case Weapon.WeaponID.shotgun:
                CharParameters_Kostil.inst.InventarPatronsShotgun += amount;
                break;
            case Weapon.WeaponID.rocketgun:
                CharParameters_Kostil.inst.InventarPatronsRockets += amount;
                break;
			case Weapon.WeaponID.molotov:
                CharParameters_Kostil.inst.InventarMolotov += amount;
                break;
        }
    }

    //возвращает сколько патроном есть, затем сразу их вычитает
    public int TakeBullets(Weapon.WeaponID weaponID, int amountNeeded)
    {
        // For the player it takes at most what is stocked: with 7 pistol rounds and 12 needed it
        // returns 7 and leaves 0.
        if (GetComponent<AIChar>() == null)
        {
            int taken = 0;
            switch (weaponID)
            {
                case Weapon.WeaponID.pistol:
                    taken = Mathf.Min(CharParameters_Kostil.inst.InventarPatronsPistol, amountNeeded);
                    CharParameters_Kostil.inst.InventarPatronsPistol -= taken;
                    return taken;
                case Weapon.WeaponID.automatic:
                    taken = Mathf.Min(CharParameters_Kostil.inst.InventarPatronsVintovka, amountNeeded);
                    CharParameters_Kostil.inst.InventarPatronsVintovka -= taken;
                    return taken;
                case Weapon.WeaponID.shotgun:
                    taken = Mathf.Min(CharParameters_Kostil.inst.InventarPatronsShotgun, amountNeeded);
                    CharParameters_Kostil.inst.InventarPatronsShotgun -= taken;
                    return taken;
                case Weapon.WeaponID.rocketgun:
                    taken = Mathf.Min(CharParameters_Kostil.inst.InventarPatronsRockets, amountNeeded);
                    CharParameters_Kostil.inst.InventarPatronsRockets -= taken;
                    return taken;
				case Weapon.WeaponID.molotov:
                    taken = Mathf.Min(CharParameters_Kostil.inst.InventarMolotov, amountNeeded);
                    // The molotov count also serves as ownership in Switcher, so taking the last
                    // one removes molotov from weapon cycling.
                    CharParameters_Kostil.inst.InventarMolotov -= taken;
                    return taken;
            }
        }
        {
            // Reached by AI holders and by IDs the switch does not cover; it returns the full
            // amount without touching any counter.
            return amountNeeded;
        }
    }

    //возвращает оружие по его id если находит в префабы
    public Weapon GiveWeapon(Weapon.WeaponID weaponID)
    {
            return WeaponAsset.Instance.GetWeapon(weaponID);
    }

    /// <summary>
    /// Firearms and the knife count as owned only when their flag is exactly 1, molotov while any
    /// remain, and unknown IDs never.
    /// </summary>
    bool Switcher(Weapon.WeaponID weaponID)
    {
        switch (weaponID)
        {

            case Weapon.WeaponID.noWeapon:
                return true;
            case Weapon.WeaponID.knife:
                return (CharParameters_Kostil.inst.InventarKnife == 1);
            case Weapon.WeaponID.pistol:
                return (CharParameters_Kostil.inst.InventarDEgal == 1);
            case Weapon.WeaponID.automatic:
                return (CharParameters_Kostil.inst.InventarAk47 == 1);
            case Weapon.WeaponID.shotgun:
                return (CharParameters_Kostil.inst.InventarShotgun == 1);
            case Weapon.WeaponID.rocketgun:
                return (CharParameters_Kostil.inst.InventarRPG == 1);
			case Weapon.WeaponID.molotov:
                return (CharParameters_Kostil.inst.InventarMolotov > 0);
            default:
                return false;
        }
    }
}
