/*
 * Keeps the records list in memory, loaded through RecordsSerializer; AddRecord changes only
 * memory until SaveRecords writes it.
 */
using UnityEngine;
using System.Collections;

public class RecordsManager
{
	ArrayList records;
	public RecordsManager()
	{
		records = GetAllRecords();
	}

	public ArrayList GetAllRecords()
	{
		// An empty list is reloaded on each call.
		if (records == null || records.Count == 0)
		{
			records = GetAllSerializedRecords();
		}
		return records;
	}

	public RecordModel GetRecordByName(string name)
	{
		foreach(RecordModel record in records)
		{
			if (record.Name == name)
			{
				return record;
			}
		}
		// No match returns a default record: null Name, Score 0.
		return new RecordModel();
	}

	public void AddRecord(RecordModel record)
	{
		records.Add(record);
	}

	private ArrayList GetAllSerializedRecords()
	{
		return RecordsSerializer.Deserialize();
	}

	public void SaveRecords()
	{
		RecordsSerializer.Serialize(records);
	}
}
