/*
 * Fills a UI dropdown with the names of a material list and sets the chosen material as the shared
 * material of every listed renderer, starting with the first material.
 */
using UnityEngine;
using UnityEngine.UI;

public class MaterialDropdown : MonoBehaviour
{

    public Dropdown materialDropdown;

    public Renderer[] meshes;
    public Material[] materialList;

    void Start()
    {
        materialDropdown.options.Clear();
        for (int i = 0; i < materialList.Length; i++)
        {
            materialDropdown.options.Add(new Dropdown.OptionData(materialList[i].name));
        }
        materialDropdown.RefreshShownValue();
        materialDropdown.value = 0;
        ChangeMaterial(materialDropdown.value);
    }

    public void ChangeMaterial(int newMaterial)
    {
        if (materialList.Length > 0)
        {
            // The modulo wraps an out-of-range index: 5 with three materials picks index 2.
            int index = newMaterial % materialList.Length;

            for (int i = 0; i < meshes.Length; i++)
            {
                meshes[i].sharedMaterial = materialList[index];
            }
        }
    }
}
