/*
 * Serializable pairing of a grid Transform with an int maxCount.
 */
using System;
using UnityEngine;

[Serializable]
public struct MultiGridData
{
	public Transform grid;

	public int maxCount;
}
