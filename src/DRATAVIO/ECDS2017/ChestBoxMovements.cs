/*
 * Animates a chest box and its flares while the chosen renderer is on screen. Each visible frame
 * it turns both through their RotatingObjectBasic components and points the flares at whichever
 * car camera is active. Start finds a CarLoader when none is assigned and caches its exterior and
 * interior camera objects. Update then re-picks the target on every visible frame, so switching
 * cameras during play is followed.
 */
using UnityEngine;

namespace DRATAVIO.ECDS2017
{
    public class ChestBoxMovements : MonoBehaviour
    {
        public RotatingObjectBasic boxRotation;
        public Dratavio_LookAtBasic flaresLookAt;
        public RotatingObjectBasic flaresRotation;


        public MeshRenderer isVisibleCheck;

        public Gameplay.CarLoader carLoader;
        private GameObject targetExteriorCamera;
        private GameObject targetInteriorCamera;

        private void Start()
        {
            if (carLoader == null)
            {
              carLoader = GameObject.FindObjectOfType<Gameplay.CarLoader>();
            }
            if (carLoader)
            {
              targetExteriorCamera = carLoader.RCCCameraTarget.cam.gameObject;
              targetInteriorCamera = carLoader.RCCCameraTarget.camFixed.gameObject;
              if(targetExteriorCamera.activeSelf){
                flaresLookAt.target = targetExteriorCamera.transform;
              } else {
                flaresLookAt.target = targetInteriorCamera.transform;
              }
            }
        }

        private void Update()
        {
            if (isVisibleCheck.isVisible)
            {
                boxRotation.Rotate();
                flaresRotation.Rotate();

                // Without a CarLoader in Start the cameras stay null, so only the rotation runs
                // and the look-at step is skipped.
                if(targetExteriorCamera){
                    if(targetExteriorCamera.activeSelf){
                        flaresLookAt.target = targetExteriorCamera.transform;
                    } else {
                        flaresLookAt.target = targetInteriorCamera.transform;
                    }
                    flaresLookAt.LookAt();
                    
                } 
            }
        }
    }
}
