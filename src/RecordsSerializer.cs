using System.IO;

using System.Collections;
using System.Xml.Serialization;
using UnityEngine;

public class RecordsSerializer
{
	/// <summary>
	/// A missing "records" resource gives an empty list instead of an error.
	/// </summary>
	public static ArrayList Deserialize()
	{
		ArrayList tRecords = new ArrayList();

		XmlSerializer xmlSerializer = new XmlSerializer(typeof(ArrayList), new System.Type[]{typeof(RecordModel)});
		TextAsset asset = (TextAsset) Resources.Load("records");
		if (asset == null)
		{
			return tRecords;
		}
		TextReader reader = new StringReader(asset.text);
		tRecords = (ArrayList)xmlSerializer.Deserialize(reader);
		return tRecords;
	}

	/// <summary>
	/// Writes under Assets/Resources, a path that only exists inside the project folder.
	/// </summary>
	public static void Serialize(ArrayList records)
	{
		XmlSerializer xmlSerializer = new XmlSerializer(typeof(ArrayList), new System.Type[]{typeof(RecordModel)});
		string path = "Assets/Resources/";
		TextWriter writer = new StreamWriter(path + "records.xml");

		xmlSerializer.Serialize(writer, records);
		writer.Close();
	}
}
