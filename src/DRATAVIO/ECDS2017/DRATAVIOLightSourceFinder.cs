/*
 * Empty MonoBehaviour component with no fields or behaviour of its own.
 */
using UnityEngine;

namespace DRATAVIO.ECDS2017{
	public class DRATAVIOLightSourceFinder : MonoBehaviour {

	}
}
