using System.IO;

using System.Collections;
using System.Xml.Serialization;
using UnityEngine;

public class RecordsSerializer
{
	/// <summary>
	/// Reads the records Serialize saved, else the "records" resource; with neither, an empty list.
	/// </summary>
	public static ArrayList Deserialize()
	{
		ArrayList tRecords = new ArrayList();

		XmlSerializer xmlSerializer = new XmlSerializer(typeof(ArrayList), new System.Type[]{typeof(RecordModel)});
		string path = Application.persistentDataPath + "/records.xml";
		bool saved = File.Exists(path);
		TextAsset asset = (TextAsset) Resources.Load("records");
		if (asset == null && !saved)
		{
			return tRecords;
		}
		TextReader reader = new StringReader(saved ? File.ReadAllText(path) : asset.text);
		tRecords = (ArrayList)xmlSerializer.Deserialize(reader);
		return tRecords;
	}

	/// <summary>
	/// Writes to the player's persistent data folder, which Deserialize reads before the resource.
	/// </summary>
	public static void Serialize(ArrayList records)
	{
		XmlSerializer xmlSerializer = new XmlSerializer(typeof(ArrayList), new System.Type[]{typeof(RecordModel)});
		string path = Application.persistentDataPath + "/";
		TextWriter writer = new StreamWriter(path + "records.xml");

		xmlSerializer.Serialize(writer, records);
		writer.Close();
	}
}
