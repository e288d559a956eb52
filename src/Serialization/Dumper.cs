/*
 * XML and file helpers that report problems through Unity's log and return null, false or a
 * default value instead of throwing. XMLSerializator turns an object into an XML string and back,
 * passing the text through UTF-8 byte arrays. Dumper reads and writes files as lines or raw bytes
 * and logs a start and success message around each read. LoadObjectFromXML chains ReadByteArray,
 * UTF-8 decoding and XMLDeserializeObject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

namespace Serialization
{
    public class XMLSerializator
    {
        /// <summary>
        /// Serializes with the runtime type of pObject rather than T, through a UTF-8 XmlTextWriter
        /// into memory, then decodes the bytes to a string. Any exception, including a null pObject
        /// failing on GetType, is logged and null is returned.
        /// </summary>
        public static string XMLSerializeObject<T>(T pObject)
        {
            try
            {
                String XmlizedString = null;
                MemoryStream memoryStream = new MemoryStream();
                XmlSerializer xs = new XmlSerializer(pObject.GetType());
                XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
                xs.Serialize(xmlTextWriter, pObject);
                memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
                XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
                return XmlizedString;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return null;
            }
        }

        /// <summary>
        /// Any failure, including a null or empty string or malformed XML, returns default(T),
        /// which is null for reference types; nothing is logged.
        /// </summary>
        public  static T XMLDeserializeObject<T>(String pXmlizedString)
        {
            try
            {
                XmlSerializer xs = new XmlSerializer(typeof(T));
                MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
                XmlReaderSettings settings = new XmlReaderSettings();
                // With no resolver, external resources referenced by the XML are not fetched.
                settings.XmlResolver = null;
                return (T)xs.Deserialize(XmlReader.Create(memoryStream, settings));
            }
            catch (Exception)
            {
                return default(T);
            }
        }
        public static String UTF8ByteArrayToString(Byte[] characters)
        {
            // A null array, such as ReadByteArray's result for an empty or unreadable file,
            // becomes an empty string.
            if (characters == null)
                return String.Empty;
            UTF8Encoding encoding = new UTF8Encoding();
            String constructedString = encoding.GetString(characters);
            return (constructedString);
        }


        public static Byte[] StringToUTF8ByteArray(String pXmlString)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            Byte[] byteArray = encoding.GetBytes(pXmlString);
            return byteArray;
        }
    }

    public class Dumper
    {

        /// <summary>
        /// An empty or unreadable file gives null bytes, then an empty string, then default(T) from
        /// the deserializer.
        /// </summary>
        public static T LoadObjectFromXML<T>(string filePath)
        {
            byte[] bytesData = ReadByteArray(filePath);
            string stringData = XMLSerializator.UTF8ByteArrayToString(bytesData);
            return XMLSerializator.XMLDeserializeObject<T>(stringData);
        }

        /// <summary>
        /// Returns null after any read error and otherwise every line in order; an empty file gives
        /// an empty list.
        /// </summary>
        public static List<string> ReadToStringList(string filePath)
        {
            List<string> stringList = new List<string>();
            string line;
            bool isException = false;
            StreamReader reader = null;

            Debug.Log(" read string list from file -> start | " + filePath);
            try
            {
                reader = new StreamReader(filePath);
                while ((line = reader.ReadLine()) != null)
                {
                    stringList.Add(line);
                }
            }
            catch (Exception ex)
            {
                isException = true;
                Debug.LogError(" read string list from file -> | " + filePath + " | " + ex.Message);
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                if (!isException)
                    Debug.Log("read string list from file -> result - success | " + filePath);
            }

            return isException ? null : stringList;
        }
        /// <summary>
        /// Returns false after any error; a file written partway is closed but left in place.
        /// </summary>
        public static bool WriteStringList(List<string> list, string filePath)
        {
            bool isException = false;
            TextWriter writer = null;
            Debug.Log(" write string list in file -> start | " + filePath);
            try
            {
                writer = new StreamWriter(filePath);
                foreach (string line in list)
                {
                    writer.WriteLine(line);
                }
            }
            catch (Exception ex)
            {
                isException = true;
                Debug.LogError(" write string list in file -> | " + filePath + " | " + ex.Message);
            }
            finally
            {
                if (writer != null)
                    writer.Close();
                if (!isException)
                    Debug.Log(" write string list in file -> result - success | " + filePath);
            }
            return isException ? false : true;
        }

        public static byte[] ReadByteArray(string filePath)
        {
            bool isException = false;
            byte[] retVal = null;
            Debug.Log(" read byte array from file -> start | " + filePath);

            BinaryReader reader = null;
            try
            {
                reader = new BinaryReader(File.Open(filePath, FileMode.Open, FileAccess.Read), Encoding.UTF8);
                byte[] temp = new byte[3];
                // A one-byte probe detects an empty file: zero bytes read leaves retVal null, so
                // empty files and failures both return null, but only failures log an error.
                int i = reader.Read(temp, 0, 1);
                if (i != 0)
                {
                    reader.BaseStream.Seek(0, SeekOrigin.Begin);
                    // After rewinding, the whole stream is read in one call, its length cast to
                    // int.
                    retVal = reader.ReadBytes((int)reader.BaseStream.Length);
                }
            }
            catch (Exception ex)
            {
                isException = true;
                Debug.LogError(" read byte array from file -> | " + filePath + " | " + ex.Message);
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                if (!isException)
                    Debug.Log("read byte array from file -> result - success | " + filePath);
            }

            return isException ? null : retVal;
        }

        public static bool WriteByteArray(byte[] bytes, string filePath)
        {
            bool isException = false;
            BinaryWriter writer = null;
            FileStream stream = null;
            try
            {
                stream = new FileStream(filePath, FileMode.Create, FileAccess.Write);
                writer = new BinaryWriter(stream);
                // Bytes are written one at a time; a null array throws inside the try and yields
                // false.
                for (int i = 0; i < bytes.Length; ++i)
                {
                    writer.Write(bytes[i]);
                }
            }
            catch (System.Exception ex)
            {
                isException = true;
                Debug.LogError(" write byte array in file -> error | " + filePath + " | " + ex.Message);
            }
            finally
            {
                // Closing the BinaryWriter also closes its stream, so the stream's own Close runs
                // on an already closed stream.
                if (writer != null)
                    writer.Close();
                if (stream != null)
                    stream.Close();
            }

            return isException ? false : true;
        }

    }



    public class BinarySerializer
    {
      
    }
}
