/*
 * Keeps a movable prop frozen until something enters its trigger, lets physics push it after the
 * first collision with a rigidbody, then returns it to its starting pose once the car is far
 * enough away. Awake makes the body kinematic and Start records the spawn position and rotation.
 * OnTriggerEnter unfreezes it, and OnCollisionEnter clears conditionFlag_goodAsNew and starts the
 * polling coroutine. RepositionObject restores the saved pose and freezes the prop again.
 */
using System.Collections;
using UnityEngine;

namespace DRATAVIO.ECDS2017.Gameplay.HitableElements
{
    public class DRATAVIO_RepositionItemBehaviour : MonoBehaviour
    {
        public RCC_CarControllerV3 carReference;
        public float minimunDistanceToRespawn = 100;

        public float secondsToRefresh = 3f;

        [Header("Optional")]

        public DRATAVIO_ActivateCollidersOnHit activateColliersOnHit;

        /// <summary>
        /// True while the prop sits at its saved pose; the coroutine runs only while it is false.
        /// </summary>
        bool conditionFlag_goodAsNew = true;

        Vector3 originalGlobalPosition;
        Quaternion originalGlobalRotation;

        Rigidbody rb;

        public Transform COM;
        public ParticleSystem particleEffect;

        private void Awake()
        {

            rb = GetComponent<Rigidbody>();

            if( COM ){
                rb.centerOfMass = COM.localPosition;
            }

            // Kinematic from the start, so collisions leave the prop in place until OnTriggerEnter
            // releases it.
            rb.isKinematic = true;
        }

        void Start()
        {
            originalGlobalPosition = this.transform.position;
            originalGlobalRotation = this.transform.rotation;
        }

        private void OnCollisionEnter(Collision collision)
        {
            if(collision.rigidbody == null){
                return;
            }

            if(rb != null && rb.isKinematic){
                return;
            }

            if (conditionFlag_goodAsNew)
            {
                conditionFlag_goodAsNew = false;

                if (activateColliersOnHit)
                {
                    activateColliersOnHit.ActivateColliders();
                }

                StartCoroutine("CheckRepositionCondition");
            }
        }

        private void OnTriggerEnter(Collider collider)
        {
            if (rb != null && conditionFlag_goodAsNew)
            {
                rb.isKinematic = false;
            }
        }

        IEnumerator CheckRepositionCondition()
        {
            // Every secondsToRefresh seconds it checks the car's distance; with the default 100,
            // the prop returns only once the car is more than 100 units away. The loop ends after
            // the reset because the flag turns true.
            while (!conditionFlag_goodAsNew)
            {
                while (carReference == null)
                {
                    carReference = FindObjectOfType<RCC_CarControllerV3>();
                    yield return new WaitForSeconds(secondsToRefresh);
                }

                if (Vector3.Distance(this.transform.position, carReference.transform.position) > minimunDistanceToRespawn)
                {
                    RepositionObject();
                    conditionFlag_goodAsNew = true;
                }
                else
                {
                    yield return new WaitForSeconds(secondsToRefresh);
                }
            }
        }

        void RepositionObject()
        {
            if (activateColliersOnHit)
            {
                activateColliersOnHit.ActivateColliders(false);
            }

            if (rb != null)
            {
                rb.isKinematic = true;
            }
            rb.velocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;
            this.transform.position = originalGlobalPosition;
            this.transform.rotation = originalGlobalRotation;
        }
    }
}
