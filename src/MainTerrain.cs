/*
 * Publishes this object's transform through a static field, set in Awake.
 */
using UnityEngine;

public class MainTerrain : MonoBehaviour {

    public static Transform main;

    private void Awake()
    {
        main = transform;
    }
}
