using UnityEngine;

/// <summary>
/// A marker on the map; Mark.target is what it points at, this object unless set.
/// </summary>
public class IndicateObjOnMap : MonoBehaviour
{
	public class MapMark
	{
		public Transform target;
	}

	public MapMark Mark = new MapMark();

	void Awake()
	{
		if (Mark.target == null)
			Mark.target = transform;
	}
}
