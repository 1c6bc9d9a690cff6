using UnityEngine;
using System.Collections.Generic;
using System.IO;

    public class Deserializer
    {

        #region Public Methods
        /// <summary>
        /// File layout: an Int32 count, then count pairs of string and Int32. A missing file or a
        /// short file throws; the stream is closed either way.
        /// </summary>
        public List<KeyValuePair<string, int>> Deserialize(string fileName)
        {

        using Stream stream = new FileStream(fileName, FileMode.Open);
            BinaryReader reader = new BinaryReader(stream);
            int count = reader.ReadInt32();
            List<KeyValuePair<string, int>> list = new List<KeyValuePair<string, int>>();
            for (int i = 0; i < count; i++)
            {
                string name = reader.ReadString();
                int value = reader.ReadInt32();
                list.Add(new KeyValuePair<string, int>(name, value));
            }
            stream.Close();
            return list;
        }
        #endregion

    
}
