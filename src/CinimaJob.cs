using UnityEngine;

/// <summary>
/// Marks a cinema job quest, which shows no interstitial.
/// </summary>
public class CinimaJob : MonoBehaviour
{
}
