/*
 * Classifies a device as low spec from its RAM in MB and an OS version string. An unreadable
 * version falls back to RAM ≤ 2048. A version below 4.3 is always low spec. Unknown RAM (≤ 0) is
 * low spec only below 5.0, and otherwise RAM ≤ 2048 decides. A string without "Android" parses as
 * "0.0.0" and so counts as low spec.
 */
using System.Linq;

public static class SpecChecker
{
	const int LOWSPEC_MEMORY_SIZE_MB = 2048;
	const string HIGH_SPEC_VERSION = "4.3";
	const string HIGH_SPEC_VERSION_UNKNOWN_MEMORY_SIZE = "5.0";

	public static bool IsLowSpeckDevice(int memsizeMByte, string versionString)
	{
		var v = ParseAndroidVersion(versionString);
		if (v == null || v.Length == 0) { return memsizeMByte <= LOWSPEC_MEMORY_SIZE_MB; } //バージョン取得可能なら無視
		if (LessThanVersion(v, HIGH_SPEC_VERSION)) { return true; }
		if (memsizeMByte <= 0) { return LessThanVersion(v, HIGH_SPEC_VERSION_UNKNOWN_MEMORY_SIZE); }	//まともにRAMが取れない場合はその端末のキャパが多少あると考えとく
		return memsizeMByte <= LOWSPEC_MEMORY_SIZE_MB;
	}

	static bool LessThanVersion(string a, string b)
	{
		var alist = a.Split('.').Select(c=>StrToNumber(c.Trim())).ToList();
		var blist = b.Split('.').Select(c=>StrToNumber(c.Trim())).ToList();

		// Major and minor are compared first. If either side has only two parts, equal major.minor
		// is not less, e.g. "4.3.1" against "4.3" gives false.
		if (alist[0] != blist[0]) { return alist[0] < blist[0]; }
		if (alist[1] != blist[1]) { return alist[1] < blist[1]; }
		if (alist.Count == 2 || blist.Count == 2) { return false; }
		return alist[2] < blist[2];
	}

	public static int StrToNumber(string str)
	{
		// An empty value or a leading '-' gives -1. Other non-digits are dropped, e.g. "3a" gives
		// 3, and a part with no digits fails TryParse and gives -1.
		if (str == null || str.Length == 0 || str.IndexOf('-') == 0) { return -1; }
		string chars = new string(str.ToCharArray().Where(c=>char.IsNumber(c)).ToArray());

		int res;
		if (int.TryParse(chars, out res)) { return res; }
		return -1;
	}

	static string ParseAndroidVersion(string verString)
	{
		if(verString == null || verString.Count() == 0) { return null; }
		if (verString.IndexOf("Android", System.StringComparison.OrdinalIgnoreCase) < 0) { return "0.0.0"; }

		try
		{
			// Takes the third space-separated token, e.g. "Android OS 4.4.2" gives "4.4.2". Fewer
			// tokens throw and return null.
			var str = verString.Trim().Split(' ')[2];
			if (CheckVersion(str)) { return str; }
			return null;
		}
		catch
		{
			return null;
		}
	}

	static bool CheckVersion(string ver)
	{
		if ( ver == null || ver.Length == 0 ) { return false; }
		var vers = ver.Split('.').ToList();
		if (vers.Count < 2) { return false; }
		// A version needs at least two parts, and every part must yield a number of zero or more.
		if (vers.Where(c=>(StrToNumber(c) < 0)).Any()) { return false; }
		return true;
	}
}
