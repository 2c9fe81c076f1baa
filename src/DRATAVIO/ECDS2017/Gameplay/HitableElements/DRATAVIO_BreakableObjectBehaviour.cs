/*
 * Breaks a prop when something enters its trigger. It hides the body, turns off the collider
 * unless the prop respawns automatically, and plays its particle systems with a start speed scaled
 * by the entering body's speed, plus an optional crash sound. The Exploded flag lets the effect
 * play only on the first entry until ResetProp clears it. ResetProp runs on trigger exit when
 * autoRespawn is set, or when the object is re-enabled after exploding. ParticleVisualsSetting
 * pairs each particle system with the tint applied before it plays.
 */
using DRATAVIO.ECDS2017.Audio;
using UnityEngine;

namespace DRATAVIO.ECDS2017.Gameplay.HitableElements
{
    public class DRATAVIO_BreakableObjectBehaviour : MonoBehaviour
    {
        public Collider myCollider;
        public GameObject body;

        public ParticleVisualsSetting[] particles;

        private bool Exploded = false;

        [Header("RESPAWN OPTIONS")]

        public bool autoRespawn = false;

        public const float THRESHOLD_DISTANCE = 60f;

        [Header("EMITER REPOSITION OPTIONS")]
        public Transform particleSystemParent;
        public bool reposition_active = false;
        public bool reposition_rotation_active = false;

        [Header("AUDIO SETTINGS")]
        public Audio.ManagerAudio.Crashables_AudioEvent crashableAudio;
       
        private float speedImpact;
        public float maxCollisionSpeed = 20;

        
        [Header("ANIMATION SETTINGS")]
        public float minimunMaxParticleVelocity = 4f;
        public float maximumMaxParticleVelocity = 15f;
        public bool changeParticleColor = true;

        void Awake()
        {
            if (myCollider == null)
            {
                Debug.LogError("BreakableProp-Explode no tiene collider - RedAlert");
            }
        }

        void OnEnable()
        {
            if (Exploded)
            {
                ResetProp();
            }
        }
        void OnDisable()
        {
            StopAllCoroutines();
        }

        protected virtual void OnTriggerEnter(Collider other) {
            speedImpact = 0f;
            speedImpact = other.attachedRigidbody.velocity.magnitude;
            
            // Moves the emitter parent to the entering object's X and Y while keeping its own Z,
            // so the burst appears where the object crossed.
            if( reposition_active ){
                Vector3 carPosition = other.transform.position; // Find the position of the car triggered object
                Vector3 emitterPosition = new Vector3( carPosition.x , carPosition.y , particleSystemParent.position.z);

                particleSystemParent.position = emitterPosition;
            }
            if( reposition_rotation_active ){
                particleSystemParent.rotation = Quaternion.LookRotation(other.transform.forward);
            }

            if (!Exploded)
            {
                PlayExplosionEffect();
            }

            // Set on every entry, so re-entering before ResetProp never replays the effect.
            Exploded = true;
        }

        protected virtual void OnTriggerExit(Collider other)
        {
            if (autoRespawn)
            {
                ResetProp();
            }
        }


        public void PlayExplosionEffect()
        {
            if (changeParticleColor)
            {
                ChangeColor();
            }

            // Maps impact speed to particle start speed. With maxCollisionSpeed 20 and the
            // defaults 4 and 15, a body at 10 gives a ratio of 0.5 and a start speed of 9.5, and
            // anything at or above 20 clamps to 15.
            float impactRatio = Mathf.InverseLerp(0, maxCollisionSpeed, speedImpact);
            float maxParticleColliderVelocity = Mathf.Lerp(minimunMaxParticleVelocity, maximumMaxParticleVelocity, impactRatio);


            if (body)
            {
                body.gameObject.SetActive(false);
            }

            // With autoRespawn the collider stays on, so OnTriggerExit can still fire and reset
            // the prop.
            if (myCollider && !autoRespawn)
            {
                myCollider.enabled = false;
            }

            foreach (ParticleVisualsSetting particle in particles)
            {
                var particleMainModule = particle.particleSystem.main;
                particleMainModule.startSpeed = maxParticleColliderVelocity;
                // Looping is turned off so each burst plays once.
                particleMainModule.loop = false;
                particle.particleSystem.Play();
            }

            if (crashableAudio) {
                crashableAudio.ReproduceCrashableSoundEffect();
            }

        }

        public void ResetProp()
        {
            if (body)
            {
                body.gameObject.SetActive(true);
            }

            if (myCollider)
            {
                myCollider.enabled = true;
            }

            Exploded = false;
        }


        public void ChangeColor()
        {
            foreach (ParticleVisualsSetting particle in particles)
            {
                var particleRenderer = particle.particleSystem.GetComponent<ParticleSystemRenderer>();
                // Setting the colour through .material affects only this renderer's own material
                // instance.
                particleRenderer.material.SetColor("_Tint", particle.particleColor);
            }
        }

        void OnCarInstantiated(Transform car){
        }
    }

    [System.Serializable]
    public class ParticleVisualsSetting{
        public Color particleColor;
        public ParticleSystem particleSystem;
    }
}
