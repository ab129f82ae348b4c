using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Weighted-random service for the bonus games; every draw comes from one CALRERARandom.
/// </summary>
public class RandomMgr : MonoBehaviour
{
	public struct SWeightValue
	{
		public int[]	values;
		public int		weight;

		public SWeightValue( int[] values, int weight )
		{
			this.values = values;
			this.weight = weight;
		}
	}

	public class SWeightedList
	{
		public SWeightValue[]	weightValues;

		public SWeightedList( SWeightValue[] weightValues )
		{
			this.weightValues = weightValues;
		}
	}

	private CALRERARandom rng;

	void Awake()
	{
		rng = new CALRERARandom();
	}

	public static RandomMgr FindMgr()
	{
		return FindObjectOfType<RandomMgr>();
	}

	public int GetRange( int low, int high )
	{
		return rng.Range( low, high );
	}

	// Index of an entry drawn by weight among the entries not yet taken (all of them when taken
	// is null).
	private int DrawIndex( SWeightValue[] entries, bool[] taken = null )
	{
		int total = 0;
		for ( int i = 0; i < entries.Length; i++ )
		{
			if ( taken == null || !taken[i] )
			{
				total += entries[i].weight;
			}
		}
		int r = rng.Range( 0, total );
		for ( int i = 0; i < entries.Length; i++ )
		{
			if ( taken == null || !taken[i] )
			{
				r -= entries[i].weight;
				if ( r < 0 )
				{
					return i;
				}
			}
		}
		return -1;
	}

	public int ValueFromWeighted( SWeightedList list )
	{
		return list.weightValues[DrawIndex( list.weightValues )].values[0];
	}

	/// <summary>
	/// Draws count distinct entries by weight, without replacement, and returns their first values
	/// in the order drawn.
	/// </summary>
	public int[] ShuffledValuesFromWeighted( SWeightedList list, int count )
	{
		bool[] taken = new bool[list.weightValues.Length];
		int[] result = new int[count];
		for ( int i = 0; i < count; i++ )
		{
			int idx = DrawIndex( list.weightValues, taken );
			taken[idx] = true;
			result[i] = list.weightValues[idx].values[0];
		}
		return result;
	}

	/// <summary>
	/// Draws one entry by weight and returns the first count of its values, shuffled.
	/// </summary>
	public int[] ShuffledValuesFromWeightedArray( SWeightedList list, int count )
	{
		List<int> values = new List<int>( list.weightValues[DrawIndex( list.weightValues )].values );
		ShuffleValues( ref values );
		return values.GetRange( 0, count ).ToArray();
	}

	public void ShuffleValues<T>( ref List<T> list )
	{
		for ( int i = list.Count - 1; i > 0; i-- )
		{
			int j = rng.Range( 0, i + 1 );
			T tmp = list[i];
			list[i] = list[j];
			list[j] = tmp;
		}
	}
}
