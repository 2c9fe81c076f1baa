/*
 * Each frame rewrites textMesh's color using the RGB captured in Start and the current alphaValue,
 * overriding any later RGB change.
 */
using TMPro;
using UnityEngine;

public class TextMeshPro_ChangeAlpha : MonoBehaviour
{
    public TMP_Text textMesh;

    public float alphaValue;

    private Color labelColor;

    private void Start()
    {
        labelColor = textMesh.color;
    }

    private void Update()
    {
        labelColor.a = alphaValue;
        textMesh.color = labelColor;
    }
}
