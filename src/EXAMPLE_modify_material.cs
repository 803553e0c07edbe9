/*
 * Whenever the inspector colour changes, copies it to every material registered under the
 * reference material. Comparing with the last colour keeps the loop off unchanged frames.
 */
using UnityEngine;
using Telbevex.SpriteDeformerTools;


public class EXAMPLE_modify_material : MonoBehaviour
{
    public Material referenceMaterial;

    Color last_color;
    public Color color = Color.white;
    
    void Update()
    {
        if (last_color != color)
        {
            last_color = color;
            foreach (var material in BaseOfMaterials.GetAllMaterialsByReferenceMaterial(referenceMaterial))
            {
                material.color = color;
            }
        }
    }
}
