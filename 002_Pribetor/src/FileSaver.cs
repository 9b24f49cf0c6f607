/*
 * Saves any serializable object to a file with BinaryFormatter and reads it back. Backup and
 * Restore move whole save files to and from Base64 strings, so a file can be kept elsewhere and
 * written back later.
 */
using System.IO;
using System;
using System.Runtime.Serialization.Formatters.Binary;

public static class FileSaver
{
	public static bool Save<T>(string fileName, T serializableObject, ref string cloudSaveData)
	{
		bool result = false;
		BinaryFormatter formatter = new BinaryFormatter();
		// FileMode.Create truncates the file before serializing. A SerializationException
		// therefore leaves a partial file, returns false and leaves cloudSaveData unchanged.
		using (var stream = new FileStream(fileName, FileMode.Create))
		{
			try { 
				formatter.Serialize(stream, serializableObject);
				result = true;
			}
			catch (System.Runtime.Serialization.SerializationException)
			{
				result = false;
			}
		}
		if ( result ) {
			cloudSaveData = Backup( fileName );
		}
		return result;
	}

	public static T Load<T>(string fileName)
	{
		if (!File.Exists(fileName))
		{
			return default(T);
		}
		// A missing file and a SerializationException both give default(T); other exceptions, such
		// as a failed cast, propagate.
		T result = default(T);
		using (var stream = new FileStream(fileName, FileMode.Open))
		{
			try { 
				BinaryFormatter formatter = new BinaryFormatter();
				result = (T)formatter.Deserialize(stream);
			}
			catch (System.Runtime.Serialization.SerializationException)
			{
			}
		}
		return result;
	}

	public static bool Restore(string fileName, string data) {
		// Invalid Base64 throws FormatException here, before the file is opened.
		byte[] dataArray = Convert.FromBase64String(data);
		using ( var stream = new FileStream( fileName, FileMode.Create ) )
		{
			stream.Write( dataArray, 0, dataArray.Length );
		}
		return true;
	}

	public static string Backup(string fileName) {
		if ( !File.Exists(fileName) ) {
			return null;
		}

		string result = null;
		using (var stream = new FileStream(fileName, FileMode.Open))
		{
			byte[] dataArray = new byte[ stream.Length ];
			stream.Read( dataArray, 0, dataArray.Length );
			result = Convert.ToBase64String( dataArray );
		}
		return result;
	}
}
