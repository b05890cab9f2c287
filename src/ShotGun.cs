/*
 * Ranged weapon with no behavior beyond its base ray attack.
 */
using UnityEngine;

public class ShotGun : RangedWeapon {
}
