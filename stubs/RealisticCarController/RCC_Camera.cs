// Stand-in for the RCC vehicle-physics asset's RCC_Camera (see README): plain; the player car it is given and its two
// cameras (outside and fixed inside), one shown at a time; the cameras stay where they are put.
using UnityEngine;

public class RCC_Camera : MonoBehaviour
{
    public Transform playerCar;
    public Camera cam;
    public Camera camFixed;
    public float wantedHeightAdjustment;

    [SerializeField] bool m_FixedView;

    public Transform _playerCar
    {
        get { return playerCar; }
        set { playerCar = value; }
    }

    public Camera currentCameraReference
    {
        get { return m_FixedView ? camFixed : cam; }
    }

    public void ChangeCamera()
    {
        m_FixedView = !m_FixedView;
        if (cam != null)
        {
            cam.gameObject.SetActive(!m_FixedView);
        }
        if (camFixed != null)
        {
            camFixed.gameObject.SetActive(m_FixedView);
        }
    }

    // the cameras do not follow the car, so there is no chase position to put back
    public void ResetCamera()
    {
    }

    public void ActivateCurrentCamera(bool _activate)
    {
        if (currentCameraReference != null)
        {
            currentCameraReference.enabled = _activate;
        }
    }
}
