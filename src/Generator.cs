using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns its prefabs at its free spawn points every spawnInterval while generating, reusing hidden
/// instances of the same prefab before making new ones.
/// </summary>
public class Generator : MonoBehaviour
{
	public Transform[] prefabs;
	public Transform[] spawnPoints;
	public float spawnInterval = 1f;

	private readonly Dictionary<Transform, int> _prefabIDs = new Dictionary<Transform, int>();
	private readonly Dictionary<Transform, Transform> _spawned = new Dictionary<Transform, Transform>();
	private Coroutine _spawning;

	protected virtual void Start()
	{
		StartGenerate();
	}

	/// <summary>
	/// Makes one hidden instance of each object, ready for reuse.
	/// </summary>
	protected void SpawnAndHideAllObjects(Transform[] objects)
	{
		for (int i = 0; i < objects.Length; i++)
		{
			Transform t = Instantiate(objects[i], transform.position, transform.rotation);
			t.gameObject.SetActive(false);
			_prefabIDs[t] = i;
		}
	}

	protected virtual Transform SpawnNewObject(Transform point, out bool isInstance)
	{
		int rndID;
		return SpawnNewObject(point, out rndID, out isInstance);
	}

	/// <summary>
	/// Places a random prefab at the point: a hidden instance of it when there is one (isInstance
	/// false), otherwise a new instance (isInstance true).
	/// </summary>
	protected Transform SpawnNewObject(Transform point, out int rndID, out bool isInstance)
	{
		rndID = Random.Range(0, prefabs.Length);
		Transform obj = null;
		foreach (var pair in _prefabIDs)
			if (pair.Key != null && pair.Value == rndID && !pair.Key.gameObject.activeSelf)
				obj = pair.Key;
		isInstance = obj == null;
		if (isInstance)
		{
			obj = Instantiate(prefabs[rndID], point.position, point.rotation);
			_prefabIDs[obj] = rndID;
		}
		else
		{
			obj.position = point.position;
			obj.rotation = point.rotation;
			obj.gameObject.SetActive(true);
		}
		_spawned[point] = obj;
		return obj;
	}

	protected virtual IEnumerator SpawnObjects()
	{
		while (true)
		{
			yield return null;
			foreach (Transform point in spawnPoints)
			{
				Transform obj;
				if (!_spawned.TryGetValue(point, out obj) || obj == null || !obj.gameObject.activeSelf)
				{
					bool isInstance;
					SpawnNewObject(point, out isInstance);
				}
			}
			yield return new WaitForSeconds(spawnInterval);
		}
	}

	public virtual void StartGenerate()
	{
		if (_spawning == null)
			_spawning = StartCoroutine(SpawnObjects());
	}

	public virtual void StopGenerate()
	{
		if (_spawning != null)
			StopCoroutine(_spawning);
		_spawning = null;
	}
}
