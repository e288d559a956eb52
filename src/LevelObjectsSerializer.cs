/*
 * Reads and writes LevelObjectsEntity files as XML. In the level editor a level is read straight
 * from a file path; in the game it is loaded as a text asset from Resources/Levels. Serialize
 * writes to a file, replacing any existing one.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;


public class LevelObjectsSerializer
{
    public LevelObjectsSerializer()
    {
    }

    public static LevelObjectsEntity Deserialize(string levelName, Type type)
    {
        XmlSerializer serializer = new XmlSerializer(type);
        // In the editor levelName is opened as given, with nothing appended.
        string extension = LevelEditor.isEditor ? string.Empty : ".xml";
        LevelObjectsEntity level;
        if (LevelEditor.isEditor)
        {
            using (FileStream fileStream = new FileStream(levelName + extension, FileMode.Open))
            {
                level = (LevelObjectsEntity)serializer.Deserialize(fileStream);
            }
        }
        else
        {
            TextAsset levelFile = Resources.Load("Levels/" + levelName) as TextAsset;
            TextReader tReader = new StringReader(levelFile.text);
            level = (LevelObjectsEntity)serializer.Deserialize(tReader);
        }
        return level;
    }
    public static void Serialize(LevelObjectsEntity level, string path)
    {
        XmlSerializer serializer = new XmlSerializer(level.GetType());

        using (FileStream stream = new FileStream(path, FileMode.Create))
        {

            serializer.Serialize(stream, level);
        }
    }

}
