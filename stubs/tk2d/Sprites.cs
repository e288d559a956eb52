// Stand-in for 2D Toolkit's sprites and sprite collections (tk2dBaseSprite, tk2dSprite, tk2dClippedSprite, tk2dSpriteCollectionData, ...), written for this project's host; not the kit's code.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteDefinition
{
	public string name = "";
	public Vector3[] boundsData = { Vector3.zero, new Vector3(64, 64, 0) };
}

public class tk2dSpriteCollectionData : Object
{
	public List<tk2dSpriteDefinition> spriteDefinitions = new List<tk2dSpriteDefinition>();

	/// <summary>
	/// An unknown name adds a blank definition under that name and returns its new id, where 2D
	/// Toolkit returns 0.
	/// </summary>
	public int GetSpriteIdByName(string name)
	{
		int id = spriteDefinitions.FindIndex(d => d.name == name);
		if (id >= 0) return id;
		spriteDefinitions.Add(new tk2dSpriteDefinition { name = name });
		return spriteDefinitions.Count - 1;
	}

	public tk2dSpriteDefinition GetDefinition(int id)
	{
		while (spriteDefinitions.Count <= id) spriteDefinitions.Add(new tk2dSpriteDefinition());
		return spriteDefinitions[id];
	}
}

public class tk2dSpriteCollectionSize
{
	public static tk2dSpriteCollectionSize ForTk2dCamera(tk2dCamera camera) => new tk2dSpriteCollectionSize();
}

public class tk2dBaseSprite : MonoBehaviour
{
	public enum Anchor { LowerLeft, LowerCenter, LowerRight, MiddleLeft, MiddleCenter, MiddleRight, UpperLeft, UpperCenter, UpperRight }

	static readonly tk2dSpriteCollectionData blank = new tk2dSpriteCollectionData();
	tk2dSpriteCollectionData collection;
	public int spriteId;
	public Color color = Color.white;

	public tk2dSpriteCollectionData Collection { get => collection ?? blank; set => collection = value; }
	public tk2dSpriteDefinition CurrentSprite => Collection.GetDefinition(spriteId);
	public int GetSpriteIdByName(string name) => Collection.GetSpriteIdByName(name);
	public void SetSprite(int newSpriteId) => spriteId = newSpriteId;
	public void SetSprite(string spriteName) => spriteId = GetSpriteIdByName(spriteName);
	public void SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId) { Collection = newCollection; spriteId = newSpriteId; }
	public void SetSprite(tk2dSpriteCollectionData newCollection, string spriteName) { Collection = newCollection; SetSprite(spriteName); }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dClippedSprite : tk2dBaseSprite
{
	public Rect ClipRect = new Rect(0, 0, 1, 1);
}

public class tk2dSpriteFromTexture : MonoBehaviour
{
	public Texture texture;

	/// <summary>
	/// Create only stores the texture and ignores the size and anchor, while 2D Toolkit builds a
	/// sprite from the texture.
	/// </summary>
	public void Create(tk2dSpriteCollectionSize spriteCollectionSize, Texture texture, tk2dBaseSprite.Anchor anchor) => this.texture = texture;
}
