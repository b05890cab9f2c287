using UnityEngine;

/// <summary>
/// Relation table indexed by fraction enum value, loaded from Resources or created empty.
/// </summary>
public class FractionMap : ScriptableObject
{
	private static FractionMap instance;

	// Flat, row by row, because Unity serializes no two-dimensional array.
	public int[] fractions;

	// The fraction count, one row and one column per enum member.
	private static readonly int maxFraction = System.Enum.GetNames(typeof(NPCFraction)).Length;

    private FractionMap() { }

	public static FractionMap Instance
	{
		get
		{
			if (instance == null)
				instance = Resources.Load<FractionMap>("FractionMap");

            if (instance == null)
                instance = FractionMap.CreateInstance<FractionMap>();

			// The table is resized to the enum's member count, e.g. 3 fractions give a 3x3 table;
			// resizing discards all stored relations.
			if(instance.fractions == null || instance.fractions.Length != maxFraction * maxFraction)
				instance.fractions = new int[maxFraction * maxFraction];

			return instance;
		}
	}

	void Awake()
	{
	}

	public int GetRelation(NPCFraction a, NPCFraction b)
	{
		return fractions[(int)a * maxFraction + (int)b];
	}

	public void SetRelation(NPCFraction a, NPCFraction b, int relation)
	{
		fractions[(int)a * maxFraction + (int)b] = relation;
	}
}
