/*
 * Serializable holder for an array of transforms, editable as one field.
 */
using UnityEngine;

[System.Serializable]
public class HoldVectors
{
	public Transform[] vectors;
}
