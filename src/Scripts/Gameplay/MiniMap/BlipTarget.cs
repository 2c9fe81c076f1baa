/*
 * Places a minimap marker for this object. Each frame it measures the flat X–Z distance to the
 * minimap camera, moves the sprite toward the object but no farther than spriteOrbitDistance from
 * the camera, scales it by that distance, and turns it to face away from the camera centre. The
 * sprite is created in Start on the VisibleInMiniMap layer unless a SpriteRenderer is assigned.
 * BlipGroup reads distanceToTarget and toggles visibility through SetSpriteActive.
 */
using UnityEngine;

public class BlipTarget : MonoBehaviour
{

    public float distanceToTarget { get; private set; }

    private Vector3 spritePosition;
    private Vector3 distanceVector;
    private Transform _SpriteTransform;
    private bool IsSpriteActive;
    private Quaternion QuaternionSpriteBaseRotation;


    [SerializeField]
    private SpriteRenderer _SpriteRenderer;
    [SerializeField]
    private Camera minimapCamera;
    [SerializeField]
    private Sprite blipSprite;
    [SerializeField]
    private float spriteOrbitDistance;
    [SerializeField]
    private float spriteOrbitScale;
    [SerializeField]
    private float spriteScaleRatio;
    [SerializeField]
    private float spriteBaseScale;
    [SerializeField]
    private Vector3 spriteBaseRotation;
    [SerializeField]
    private LayerMask spriteLayer;


    public void Start()
    {

        CreateBlipSprite();

        IsSpriteActive = _SpriteTransform.gameObject.activeSelf;
    }

    public void CreateBlipSprite() {

        if (_SpriteRenderer == null)
        {
            GameObject temp = new GameObject("[BLIP]" + blipSprite.name);

            _SpriteTransform = temp.transform;
            _SpriteTransform.SetParent(this.transform);

            temp.layer = LayerMask.NameToLayer("VisibleInMiniMap");

            _SpriteTransform.position = transform.position;
            _SpriteTransform.rotation = Quaternion.Euler(spriteBaseRotation);
            _SpriteTransform.localScale = Vector3.one * spriteBaseScale;

            _SpriteRenderer = temp.AddComponent<SpriteRenderer>();
            _SpriteRenderer.sprite = blipSprite;
        } else {
            _SpriteTransform = _SpriteRenderer.transform;
        }

        QuaternionSpriteBaseRotation = _SpriteTransform.rotation;

    }

    public void UpdateDistanceToTarget()
    {
        distanceToTarget = Vector2.Distance(new Vector2(transform.position.x, transform.position.z), new Vector2(minimapCamera.transform.position.x, minimapCamera.transform.position.z));

        Vector3 v1 = transform.position;
        v1.y = 0;

        Vector3 v2 = minimapCamera.transform.position;
        v2.y = 0;

        distanceVector = v1 - v2;
    }

    public void RotateBlipSprite()
    {
        Vector3 vectorPoint1 = _SpriteTransform.position;
        vectorPoint1.y = 0;

        Vector3 vectorPoint2 = minimapCamera.transform.position;
        vectorPoint2.y = 0;

        Vector3 FinalVectorPoint = vectorPoint1 - vectorPoint2;


        // With a max angle of 100 radians the turn completes at once, so the sprite faces along
        // the camera-to-sprite direction; its X angle is then replaced by the base tilt.
        Vector3 targetDir = Vector3.RotateTowards(_SpriteTransform.forward, FinalVectorPoint, 100, 0);
        Quaternion newRotation = Quaternion.LookRotation(targetDir);
        newRotation = Quaternion.Euler(spriteBaseRotation.x, newRotation.eulerAngles.y, newRotation.eulerAngles.z);
        _SpriteTransform.rotation = newRotation;
    }

    public void MoveBlipSprite()
    {
        Vector3 minimapOrigin = minimapCamera.transform.position;
        // With spriteOrbitDistance 50, an object 80 units away is drawn at 50 in the same
        // direction, so distant targets sit on the edge of the orbit.
        Vector3 finalMovement = minimapOrigin + Vector3.ClampMagnitude(distanceVector, spriteOrbitDistance);
        finalMovement.y = transform.position.y;

        _SpriteTransform.position = finalMovement;
    }

    public void ScaleBlipSprite()
    {
        // The blend factor is distance divided by orbit distance times spriteScaleRatio, clamped
        // to 0.1–1. With orbit 50, ratio 1 and distance 25 it is 0.5, halfway between
        // spriteBaseScale and spriteOrbitScale, and near objects always get at least 10% of the
        // way.
        _SpriteTransform.localScale = Vector3.one * Mathf.Lerp(spriteBaseScale, spriteOrbitScale, Mathf.Clamp((distanceToTarget / spriteOrbitDistance) * spriteScaleRatio, 0.1f, 1));
    }

    public void Update()
    {
        UpdateDistanceToTarget();
        MoveBlipSprite();
        ScaleBlipSprite();
        RotateBlipSprite();

    }

    public void SetSpriteActive( bool state ) {        
        _SpriteTransform.gameObject.SetActive(state);
        IsSpriteActive = state;
    }
}
