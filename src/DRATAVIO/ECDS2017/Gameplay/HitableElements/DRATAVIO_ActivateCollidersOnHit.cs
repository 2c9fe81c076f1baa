/*
 * Switches every collider in collidersToActivate on, or off when passed false, for the reposition
 * behaviour's hit and reset.
 */
using UnityEngine;

namespace DRATAVIO.ECDS2017.Gameplay.HitableElements
{
    public class DRATAVIO_ActivateCollidersOnHit : MonoBehaviour
    {

        public Collider[] collidersToActivate;

        public void ActivateColliders(bool activate = true)
        {
            for(int i = 0; i < collidersToActivate.Length; i++)
            {
                collidersToActivate[i].enabled = activate;
            }
        }
    }
}
