/*
 * In Start, sets all 32 layer cull distances to the camera's far clip plane. Configured entries
 * then override their own layers, and the array is assigned to the camera.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class DRATAVIOCameraLayerCullDistances : MonoBehaviour
{
	[FormerlySerializedAs("camera")]
	public Camera Camera;

	public CullDistanceForLayerData[] cullDistanceConfiguration;

	private float[] distances = new float[32];

	void Start()
	{
		Init();
	}

	void Init() {
		for (int i = 0; i < distances.Length; i++) {
			distances[i] = Camera.farClipPlane;
		}

		for (int i = 0; i < cullDistanceConfiguration.Length; i++) {
			// A later entry for the same layer overwrites an earlier one, and a layer number
			// outside 0 to 31 throws an index exception.
			distances[cullDistanceConfiguration[i].layerNumer] = cullDistanceConfiguration[i].distance;
		}

		Camera.layerCullDistances = distances;
	}
}
