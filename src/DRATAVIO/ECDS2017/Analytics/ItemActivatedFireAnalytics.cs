/*
 * Awake and OnClick both have empty bodies, so this component sends no event.
 */
using UnityEngine;

namespace DRATAVIO.ECDS2017.Analytics
{
    public class ItemActivatedFireAnalytics : MonoBehaviour
    {
        #region Unity
        private void Awake()
        {}
        public void OnClick()
        { }
        #endregion
    };
}
