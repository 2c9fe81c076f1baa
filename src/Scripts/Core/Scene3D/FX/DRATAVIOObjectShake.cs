/*
 * Jitters a transform's local X and Y around the local position captured in Awake. ActivateShake
 * sets the strength and remaining time. ShakeEffect has to be called each frame by other code,
 * because this class has no Update of its own. Once the time runs below zero, the object snaps
 * back to its original position.
 */
using UnityEngine;

public class DRATAVIOObjectShake : MonoBehaviour {
    private Vector3 originalPosition = Vector3.zero; // Stored original position
    private float shakeIntensity = 0f;               
    private float shakeDuration = 0f;      // duration of the effect


    private void Awake()
    {
        originalPosition = transform.localPosition;
    }


    public void ActivateShake(float intensity, float duration)
    {
        shakeIntensity = intensity;
        shakeDuration = duration;
    }

    

    public void ShakeEffect()
    {
        // The shake continues while the remaining time is zero or more, so a duration of 0 still
        // gives one shaken frame before the reset.
        if(shakeDuration >=0)
        {
            shakeDuration -= Time.deltaTime;
        }else
        {
           transform.localPosition = originalPosition;

            return;
        }


        #region _X
        float temp = UnityEngine.Random.Range(-1.0f, 1.0f);
        // A random sign and scale in [-1, 1], times Perlin noise of about 0 to 1, times the
        // intensity keep each offset within roughly plus or minus intensity; Z is never moved.
        float  _x = temp * Mathf.PerlinNoise(Time.time, 0) * shakeIntensity;
        #endregion


        #region _Y
        temp = UnityEngine.Random.Range(-1.0f, 1.0f);
        float _y = temp * Mathf.PerlinNoise(0, Time.time) * shakeIntensity;
        #endregion


        //update shake animatione component
        Vector3 result = new Vector3(_x + originalPosition.x, _y + originalPosition.y, originalPosition.z);
        transform.localPosition = result;
    }
}
