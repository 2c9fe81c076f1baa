/*
 * Declares an empty MonoBehaviour with no fields or behaviour.
 */
using UnityEngine;

namespace DRATAVIO.ECDS2017.UI.Windows {
	public class TopBar : MonoBehaviour {
	}
}
