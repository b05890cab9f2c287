/*
 * Throwing weapon with no behavior beyond its base throwing logic.
 */
using UnityEngine;

public class MolotovCocktail : ThrowingWeapon {

}
