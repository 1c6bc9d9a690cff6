/*
 * Writes a score list as an Int32 count followed by string and Int32 pairs, the layout
 * Deserializer reads. FileMode.Create replaces any existing file.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;

public class Serializer {
	
	public void SerializeObject(List<KeyValuePair<string,int>> list, string fileName)
	{
		Stream stream = new FileStream(fileName, FileMode.Create);
		BinaryWriter writer = new BinaryWriter(stream);
		writer.Write(list.Count);
		foreach (KeyValuePair<string,int> entry in list)
		{
			// BinaryWriter cannot write a null string, so a null name is stored as an empty
			// string.
			writer.Write(entry.Key ?? string.Empty);
			writer.Write(entry.Value);
		}
		writer.Flush();
		stream.Close();
	}
}
