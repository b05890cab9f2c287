/*
 * Melee weapon with no behavior beyond its base melee attack.
 */
using UnityEngine;

public class Knife : MeeleeWeapon {
}
