// Stand-in for 2D Toolkit's text mesh and font (tk2dTextMesh, tk2dFontData), written for this project's host; not the kit's code.
using UnityEngine;

public class tk2dFontData : Object { }

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public TextAnchor anchor = TextAnchor.LowerLeft;
	public tk2dFontData font;
	public float Spacing;

	public void Commit() { }
}
