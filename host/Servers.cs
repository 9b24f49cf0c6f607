using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The servers the code names, pointed at this machine as the start sets them: the content hosts at the content
/// server's files (stubs/cdn), the developer screens' bundle server at stubs/bundles, which is also the working
/// folder, the project folder as in the editor (its Assets/AssetBundles/Test holds TestNewAssetBundle's bundle).
/// </summary>
public static class Servers
{
	/// <summary>The repository's folder, the one that holds Pribetor.sln.</summary>
	public static readonly string Repo = FindRepo();

	public static void Map()
	{
		string cdn = new Uri(Path.Combine(Repo, "stubs", "cdn") + "/").AbsoluteUri;
		StandIn.MapUrl("https://cdn.example/", cdn);
		StandIn.MapUrl("https://patch-cdn.example/", cdn);
		string bundles = Path.Combine(Repo, "stubs", "bundles");
		StandIn.MapUrl("http://192.168.56.222/AssetBundleTest/", new Uri(bundles + "/").AbsoluteUri);
		Directory.SetCurrentDirectory(bundles);
	}

	static string FindRepo()
	{
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "Pribetor.sln"))) { dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar)); }
		return dir;
	}
}
