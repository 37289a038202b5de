using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Small helpers shared by the tools.
/// </summary>
public static class Functions1
{
	/// <summary>
	/// Gives count random ints from min to max, both included. Without isDuplicate each value is
	/// given at most once, so (0, 6, 7, false) is 0..6 in a shuffled order and count is cut to the
	/// size of the range; with isDuplicate every value is drawn on its own and may repeat.
	/// </summary>
	public static IEnumerable<int> SuffleRandomInt(int min, int max, int count, bool isDuplicate)
	{
		if(isDuplicate)
		{
			for(int i = 0; i < count; i++)
			{
				yield return Random.Range(min, max + 1);
			}
			yield break;
		}

		List<int> values = new List<int>();
		for(int i = min; i <= max; i++)
		{
			values.Add(i);
		}

		count = Mathf.Min(count, values.Count);
		for(int i = 0; i < count; i++)
		{
			// Each step swaps one of the values not given yet into place i and gives it.
			int j = Random.Range(i, values.Count);
			int tmp = values[i];
			values[i] = values[j];
			values[j] = tmp;
			yield return values[i];
		}
	}
}
