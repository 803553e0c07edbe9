// Stand-in for 2D Toolkit's sprites and sprite collections: only what the game calls, written from its callers.
// State only (sprite name, colour, size); nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteDefinition {
	public string name;
}

/// <summary>Gives each sprite name a stable id, in the order names are first asked for.</summary>
public class tk2dSpriteCollectionData : Object {
	internal static readonly tk2dSpriteCollectionData shared = new tk2dSpriteCollectionData();
	public List<string> spriteNames = new List<string>();

	public int GetSpriteIdByName(string name) {
		int id = spriteNames.IndexOf(name);
		if (id < 0) { id = spriteNames.Count; spriteNames.Add(name); }
		return id;
	}
}

public class tk2dBaseSprite : MonoBehaviour {
	public string spriteName;
	// Sprite size in its own space; bounds are centred on the sprite's origin.
	public Vector2 size = Vector2.one;

	public Color color { get; set; } = Color.white;
	// All sprites share one collection, so ids agree between them.
	public tk2dSpriteCollectionData Collection { get { return tk2dSpriteCollectionData.shared; } }

	public bool SetSprite(string name) {
		spriteName = name;
		return true;
	}

	public void SetSprite(int spriteId) { spriteName = Collection.spriteNames[spriteId]; }
	public int GetSpriteIdByName(string name) { return Collection.GetSpriteIdByName(name); }
	public tk2dSpriteDefinition GetCurrentSpriteDef() { return new tk2dSpriteDefinition { name = spriteName }; }
	public Bounds GetBounds() { return new Bounds(Vector3.zero, size); }
	public Bounds GetUntrimmedBounds() { return GetBounds(); }
}

public class tk2dSprite : tk2dBaseSprite {
}

public class tk2dClippedSprite : tk2dBaseSprite {
	// Fractions of the sprite that show; GetBounds stays the whole sprite.
	public Rect ClipRect { get; set; } = new Rect(0, 0, 1, 1);
}
