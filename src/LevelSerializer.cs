/*
 * Reads and writes Level as XML. In editor mode the name is opened as a file path. Otherwise it is
 * loaded as a TextAsset from the Levels folder in Resources, and a missing asset becomes a
 * FileNotFoundException. Serialize writes LevelPrefs<n>.xml into that folder under the data path.
 * GetAllLevels loads levels from 1 upward, and constructLevel saves a blank level numbered from
 * GamePrefs.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml.Serialization;
using Object = System.Object;

public class LevelSerializer {

    public static Level Deserialize(string levelName, Type type) {
        var serializer = new XmlSerializer(type);
        Level obj;
        string extension = LevelEditor.isEditor ? string.Empty : ".xml";
        if (LevelEditor.isEditor) {
            // FileMode.Open throws FileNotFoundException for a missing file, the same exception as
            // the runtime branch, which GetAllLevels relies on.
            using (FileStream fs = new FileStream(levelName + extension, FileMode.Open)) {
                obj = (Level)serializer.Deserialize(fs);
            }
        }
        else {
            // A resource that is not there gives null here, reported as the editor reports a missing
            // file.
            var textAsset = UnityEngine.Resources.Load("Levels/" + levelName) as UnityEngine.TextAsset;
            if (textAsset == null) {
                throw new FileNotFoundException("Levels/" + levelName);
            }
            TextReader textReader = new StringReader(textAsset.text);
            obj = (Level)serializer.Deserialize(textReader);
        }
        return obj;
    }

    //сохранение конфигурации уровня в внутренний формат xml
    public static void Serialize(Level level) {
        var serializer = new XmlSerializer(level.GetType());
        var path = UnityEngine.Application.dataPath + @"/Resources/Levels/";
        UnityEngine.MonoBehaviour.print(path);
        TextWriter textWriter = new StreamWriter(path + "LevelPrefs" + level.number + ".xml");
        serializer.Serialize(textWriter, level);
        textWriter.Close();
    }

    public static ArrayList GetAllLevels(int levelsCount) {
        ArrayList levels = new ArrayList();
        for (int num = 1; num <= levelsCount; num++) {
            try {
                levels.Add(LevelSerializer.Deserialize("LevelPrefs" + num, typeof(Level)));
            }
            catch (FileNotFoundException) {
                // Loading stops at the first missing level, so if levels 1, 2 and 4 exist, only 1
                // and 2 are returned.
                return levels;
            }
        }
        return levels;
    }

    public static Level constructLevel(Type type) {
        Level level = new Level();
        level.number = GamePrefs.levelNumber;
        LevelSerializer.Serialize(level);
        return level;
    }
}
