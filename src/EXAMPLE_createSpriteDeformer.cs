/*
 * Builds a sprite deformer at runtime with the rectangle points plus one extra point, grows its
 * bounds over every point and rebuilds the mesh once. After that, each frame moves the extra point
 * in a circle and shifts its colour.
 */
using UnityEngine;
using Telbevex.SpriteDeformerTools;

public class EXAMPLE_createSpriteDeformer : MonoBehaviour
{

    public Sprite sprite;

    public Material material;

    SpriteDeformerStatic sprite_deformer;
    SpritePoint point;

    // Use this for initialization
    void Start()
    {
        sprite_deformer = gameObject.AddComponent<SpriteDeformerStatic>();
        sprite_deformer.sprite = sprite;
        sprite_deformer.referenceMaterial = material;

        //add points
        sprite_deformer.SetRectanglePoints();
        point = new SpritePoint(0.5f, 0.5f);
        sprite_deformer.AddPoint(point, false);

        //update bounds
        var bounds = sprite_deformer.bounds;
        // Bounds is a struct, so this copy is grown and then assigned back after the loop.
        foreach (var point in sprite_deformer.points)
        {
            bounds.Encapsulate(sprite_deformer.SpritePositionToLocal(point.spritePosition));
        }
        sprite_deformer.bounds = bounds;

        sprite_deformer.UpdateMeshImmediate();
    }

    private void Update()
    {
        point.offset2d = new Vector2(Mathf.Cos(Time.time) * 0.3f, Mathf.Sin(Time.time) * 0.3f);
        // The dirty flags tell the deformer what changed. The offset traces a circle of radius
        // 0.3, for example (0.3, 0) at time 0.
        sprite_deformer.dirty_offset = true;

        var t = Mathf.PingPong(Time.time, 1);
        point.color = Color.Lerp(Color.blue, Color.red, t);
        sprite_deformer.dirty_color = true;
    }
}
