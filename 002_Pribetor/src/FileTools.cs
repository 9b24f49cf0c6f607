using System.IO;
using System.IO.Compression;

public static class FileTools
{
	/// <summary>Copies the file into dir under its own name, replacing a file already there.</summary>
	public static void CopyToUnderDir(string file, string dir)
	{
		File.Copy(file, Path.Combine(dir, Path.GetFileName(file)), true);
	}

	/// <summary>Deletes everything inside dir and keeps dir itself; a missing dir is left as it is.</summary>
	public static void CleanDirectory(string dir)
	{
		if (!Directory.Exists(dir))
		{
			return;
		}
		foreach (string file in Directory.GetFiles(dir))
		{
			File.Delete(file);
		}
		foreach (string subDir in Directory.GetDirectories(dir))
		{
			Directory.Delete(subDir, true);
		}
	}

	public static string ReadTextFile(string path)
	{
		return File.ReadAllText(path);
	}

	/// <summary>Extracts every entry of the zip into unZipDirectory, replacing files already there.</summary>
	public static void UnZip(string zipFilePath, string unZipDirectory)
	{
		ZipFile.ExtractToDirectory(zipFilePath, unZipDirectory, true);
	}
}
