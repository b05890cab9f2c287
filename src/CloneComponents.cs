/*
 * Holds one object reference assigned in the inspector and has no behavior.
 */
using UnityEngine;


public class CloneComponents : MonoBehaviour {

    public GameObject goTarget;

}
