/*
 * Moves this object to the mouse each frame and drops every deformer point named "bottom" onto
 * whatever 2D collider lies below it. Those points are also listed as not animated, so their
 * positions come from the offsets set here.
 */
using Telbevex.SpriteDeformerTools;
using System.Collections.Generic;
using UnityEngine;

public class EXAMPLE_monster : MonoBehaviour {

    SpriteDeformerAnimation sprite_deformer;
    List<SpritePoint> to_center = new List<SpritePoint>();

    public Vector2 hitOffset = new Vector2(0, -0.1f);

    void Start () {
        sprite_deformer = GetComponent<SpriteDeformerAnimation>();
        foreach (var point in sprite_deformer.points)
        {
            if (point.name == "bottom")
            {
                to_center.Add(point);

                sprite_deformer.notAnimatedPoints.Add(point);
            }
        }
    }
	
	void Update () {
        transform.position = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
        foreach (var point in to_center)
        {
            Vector2 pos = sprite_deformer.SpritePositionToGlobal(point.spritePosition);
            Vector2 start = new Vector2(pos.x, transform.position.y);

            // The ray is cast straight down from the point's x at the object's height. On a miss,
            // the point keeps its previous offset.
            var hit = Physics2D.Raycast(start, (-Vector2.up));
            if (hit.collider != null)
            {
                // The offset is the hit point moved by hitOffset (0.1 down by default), converted
                // to sprite space, minus the point's rest position.
                Vector2 offset = sprite_deformer.GlobalPositionToSpritePosition(hit.point + hitOffset) - point.spritePosition;
                point.offset2d = offset;
                sprite_deformer.dirty_offset = true;
            }
        }
    }
}
