using UnityEngine;

/// <summary>
/// Marks an eatery job quest, which shows no interstitial.
/// </summary>
public class EateryJob : MonoBehaviour
{
}
