/*
 * Parses the "key: value" lines of the version file into a static version number and message that
 * the download code reads.
 */
using System.Linq;


public static class DownloadAndInitializeStatus
{
	static int version = -1;
	public static int Version { get { return version; } }

	static string message;
	public static string Message { get { return message; } }

	//バージョン情報を解釈する
	public static bool SetVersionAndMessage(string fileText)
	{
		var lines = fileText.Split(new string[] { "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
		// Lines starting with '#' are skipped. Splitting only at the first ':' keeps any colons
		// inside the message.
		var keys = lines.Where(c => c.IndexOf("#") != 0);
		foreach (var line in keys)
		{
			// A line with no ':' makes texts[1] throw for the version and message keys.
			var texts = line.Split(new[] { ':' }, 2).Select(c => c.Trim()).ToList();
			switch (texts[0])
			{
				case "version":
					version = int.Parse(texts[1]);
					break;
				case "message":
					// A literal backslash followed by n in the message becomes a real line break.
					message = texts[1].Replace( @"\n", "\n");
					break;
				default:
					break;
			}
		}

		// Version stays -1 unless a version line is seen, which makes the result false. For
		// example, "version: 12" gives 12 and true.
		return version > 0;
	}
}
