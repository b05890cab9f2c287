/*
 * Builds a directed graph of car route waypoints and also runs in edit mode. list_otm holds the
 * outgoing links, the Clone menu adds a linked copy, and the gizmos draw each link outside play
 * mode as a line with a cube 3 units before its end. GetNext picks where to go next.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class CarWayPoint : MonoBehaviour {

	public List<CarWayPoint> list_otm = new List<CarWayPoint>();
	public Mark mark;

	public enum Mark
	{
		none = 0,
		upper,
		down,
		left,
		right
	}

	[ContextMenu("Clone")]
	void CloneWaypoint() {
		CarWayPoint wp = Instantiate(this, transform.position, transform.rotation);
		// The copy starts with the original's links cleared, so the only new link runs from the
		// original to the copy.
		wp.list_otm.Clear();
		list_otm.Add(wp);
		wp.transform.SetParent(transform.parent);
		wp.gameObject.name ="Waypoint";
	}

	void OnDrawGizmos() {
		if (Application.isPlaying == true)
			return;
		
		/// Gizmos
		Gizmos.color = new Color(1,1,1,0.5f);
		Gizmos.DrawCube(transform.position, Vector3.one * 5);

		//Indicator
		if (list_otm.Count <= 0)
			return;

		for(int i = 0; i < list_otm.Count; i++) {
			if (list_otm [i] == null)
				return;
			Gizmos.color = Color.green;
			Vector3 A = transform.position + Vector3.up;
			Vector3 B = list_otm [i].transform.position + Vector3.up;
			Gizmos.DrawLine (A, B);
			Gizmos.color = Color.blue;
			Vector3 _dir = B - A;
			float _distance = _dir.magnitude;
			Vector3 _dir_unit = _dir / _distance;
			Gizmos.DrawCube(B - _dir_unit * 3 ,Vector3.one);
		}
	}

	//For auto route
	public CarWayPoint GetNext() {
		// With no links it returns a CarWayPoint from its own object; otherwise Random.Range's
		// exclusive upper bound gives each link an equal chance.
		if (list_otm == null)
			return GetComponent<CarWayPoint> ();
		if (list_otm.Count <= 0)
			return GetComponent<CarWayPoint> ();
		return list_otm [Random.Range(0, list_otm.Count)];
	}

}
