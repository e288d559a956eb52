using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using System;

public class LangXML : MonoBehaviour {
	public static eLang CurLang; // the language that is now in effect
	public enum eLang {
		Russian,
		English,
	}

	/// <summary>
	///  the class where the XML root is the primary data.
	/// </summary> 
	[XmlRoot("LangText")]
	public class LangText {
		public Str[] content;
	}
	
	public static LangText po = new LangText ();
	
	/// <summary>
	///  the class where the XML root is lines by key (id) and value.
	/// </summary> 
	public class Str {
		[XmlAttribute]
		public string id;
		[XmlAttribute]
		public string value;
		
		public Str () {} // constructor
		public Str (string _id, string _value) {
			this.id = _id;
			this.value = _value;
		}
	}


	private static int CountLabel = 0;
	
	private void Awake () {
	}
	
	/// <summary>
	///  like a table of values in the index table
	/// </summary>
	/// <returns>The text.</returns>
	/// <param name="index">Index.</param> 
	public static string GetText (int index) {
		// Out-of-range indexes, and any index before a file has loaded, return "Bad index" instead
		// of throwing.
		return index > (-1) && index < CountLabel ? po.content[index].value : "Bad index"; //если все ок отдает значение по индексу, если нет Bad Index
	}
	
	/// <summary>
	///  deserialize XML bytes
	/// </summary>
	/// <param name="lsb">Lsb.</param>
	public static void DeserializeXML (byte[] lsb) {
		if (lsb != null && lsb.Length > 0) {
			try {
			XmlSerializer ser = new XmlSerializer (typeof(LangText));
			TextReader reader = new StreamReader (new MemoryStream (lsb));
				po = ser.Deserialize (reader) as LangText;
			reader.Close ();
			// Set only after a successful parse, so a bad file leaves the count at zero from
			// LoadLocalizeXML and every lookup fails safely.
			CountLabel = po.content.Length; // что бы могли делать проверку
			}
			catch {
				Debug.LogError ("Не корректная структура загружаемой XML");
			}
		}
	}
	
	
	/// <summary>
	/// Отображения текста на языке, который загружается.
	/// </summary>
	/// <param name="_CurLang">_ current lang.</param>
	public static void LoadLocalizeXML (eLang _CurLang) {
		CountLabel = 0;
		CurLang = _CurLang;
		// Reads the resource named after the enum value under Loc; the cast needs that asset to
		// exist.
		DeserializeXML (((TextAsset)Resources.Load ("Loc/" + _CurLang)).bytes);
	}
}
