using System.Collections.Generic;

public static class Ext
{
	public static bool In<T>(this T value, params T[] set)
	{
		return System.Array.IndexOf(set, value) >= 0;
	}

	// A shuffled copy: it can be walked more than once and keeps its order.
	public static IEnumerable<T> Shuffle<T>(IEnumerable<T> source)
	{
		List<T> list = new List<T>(source);
		for (int n = list.Count - 1; n > 0; n--)
		{
			int k = UnityEngine.Random.Range(0, n + 1);
			T temp = list[k];
			list[k] = list[n];
			list[n] = temp;
		}
		return list;
	}
}
