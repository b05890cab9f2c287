/*
 * Car generator that on start spawns and hides every prefab through the Generator base, tags each
 * new car's StayCar with the id the base spawn reports, and announces the car through
 * TrafficEventMaster.OnCarSpawned.
 */
using System.Collections;
using UnityEngine;


public class EmptyCarsGenerator : Generator
{

    protected override void Start()
    {
        base.Start();
        SpawnAndHideAllObjects(prefabs);
    }

	protected override Transform SpawnNewObject(Transform point, out bool isInstance)
	{
		int rndID = 0;
		Transform ret =  base.SpawnNewObject(point, out rndID, out isInstance);
		if (ret.gameObject.GetComponent<StayCar>())
			ret.gameObject.GetComponent<StayCar>().ID = rndID;

		// Listeners receive null when the spawned car has no CarLife.
		if (TrafficEventMaster.Instance.OnCarSpawned != null)
			TrafficEventMaster.Instance.OnCarSpawned(ret.GetComponent<CarLife>());

		return ret;
	}

	protected override IEnumerator SpawnObjects()
    {
        return base.SpawnObjects();
    }


    public override void StartGenerate()
    {
        base.StartGenerate();
    }

    public override void StopGenerate()
    {
        base.StopGenerate();
    }
}
