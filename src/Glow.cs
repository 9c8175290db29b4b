/*
 * Puts an outline-glow material on the object's SpriteRenderer and lets other code change the
 * outline color and thickness. Start builds the material from the assigned shader, or from one
 * found by name if none is set, unless submarineMaterial is given. It then feeds the material the
 * sprite texture and applies startColor and outlineThickness.
 */
using UnityEngine;

public class Glow : MonoBehaviour
{
    [SerializeField] float outlineThickness = 1f;
    Material material;
    [SerializeField] [ColorUsage(true, true)]Color startColor;
    [SerializeField] Shader shader;
    [SerializeField] Material submarineMaterial;

    // Start is called before the first frame update
    void Start()
    {
        AddMaterial();  
    }

    void AddMaterial(){
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();

        if(shader == null){
            shader = Shader.Find("Shader Graphs/OutlineGlow");
        }

        // When submarineMaterial is set, that material asset itself is assigned and modified, so
        // every renderer using it shares the same outline color.
        if(submarineMaterial == null){
            material = new Material(shader);
        }else{
            material = submarineMaterial;
        }
        
        material.SetTexture("_MainTex", spriteRenderer.sprite.texture);
        spriteRenderer.material = material;
        SetColor(startColor);
        SetOutlineThickness(outlineThickness);
    }

    /// <summary>
    /// Needs the material that Start creates; calling it earlier has no material to set.
    /// </summary>
    public void SetColor(Color color){
        material.SetColor("_OutlineColor", color);
    }

    public void SetOutlineThickness(float thickness){
        material.SetFloat("_OutlineThickness", thickness);
    }
}
