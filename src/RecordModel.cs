using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// Name and score, serialized as XML elements by RecordsSerializer.
/// </summary>
public struct RecordModel
{
	[XmlElement]public string Name { get; set; }
	[XmlElement]public int Score { get; set; }

}
