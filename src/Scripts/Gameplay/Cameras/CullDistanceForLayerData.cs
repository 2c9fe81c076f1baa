/*
 * Serializable pair of a layer index and its camera cull distance.
 */
using UnityEngine;
using UnityEngine.Serialization;


[System.Serializable]
public class CullDistanceForLayerData
{
	public float distance;
	public int layerNumer;
}
