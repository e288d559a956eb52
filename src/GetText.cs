using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A localised label: the tk2dTextMesh on its object shows LangXML.GetText(id), or the text given
/// to SetText(string).
/// </summary>
public class GetText : MonoBehaviour
{
	private static List<GetText> labels = new List<GetText>();
	public int id;
	private string fixedText;

	void Awake()
	{
		labels.Add(this);
	}

	void OnEnable()
	{
		Show();
	}

	void OnDestroy()
	{
		labels.Remove(this);
	}

	public void SetText(int _id)
	{
		id = _id;
		fixedText = null;
		Show();
	}

	public void SetText(string _text)
	{
		fixedText = _text;
		Show();
	}

	void Show()
	{
		tk2dTextMesh textMesh = GetComponent<tk2dTextMesh>();
		textMesh.text = fixedText ?? LangXML.GetText(id);
		textMesh.Commit();
	}

	/// <summary>
	/// Drops the labels of the scene that was unloaded.
	/// </summary>
	public static void Clear()
	{
		labels.RemoveAll(label => label == null);
	}

	/// <summary>
	/// Shows every live label's text again, e.g. after the language changed.
	/// </summary>
	public static void Refresh()
	{
		foreach (GetText label in labels)
		{
			label.Show();
		}
	}
}
