using UnityEngine;

namespace DRATAVIO.ECDS2017.Gameplay.Common
{
    /// A garage car: its painted body takes the paint chosen for it.
    public class CarStatus : MonoBehaviour
    {
        public Renderer[] Body;

        public void SetColor(CarColor _color)
        {
            foreach (Renderer body in Body)
            {
                body.sharedMaterial = _color.MaterialGarage;
            }
        }
    }
}
