/*
 * Compares two Transforms by their game objects' names, for use when sorting.
 */
using UnityEngine;
using System.Collections;

public class NameComparer : IComparer
{
	public int Compare(System.Object trA, System.Object trB)
	{
		return (trA as Transform).gameObject.name.CompareTo((trB as Transform).gameObject.name);
	}
}
