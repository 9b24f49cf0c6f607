// Stand-in for the CRI File System middleware: install, bind and load over local files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using UnityEngine;

public static class CriWare
{
	/// <summary>Where installs go (on Android, the persistent data folder).</summary>
	public static string installTargetPath { get { return Application.persistentDataPath; } }
}

/// <summary>
/// Holds bound "cpk"s. A cpk here is a folder, or a zip file, whose entries are read by their path inside it.
/// </summary>
public class CriFsBinder : IDisposable
{
	static uint lastId;
	static readonly Dictionary<uint, CriFsBinder> owners = new Dictionary<uint, CriFsBinder>();
	readonly List<KeyValuePair<uint, string>> binds = new List<KeyValuePair<uint, string>>();

	internal uint Bind(string path)
	{
		binds.Add(new KeyValuePair<uint, string>(++lastId, path));
		owners[lastId] = this;
		return lastId;
	}

	public static void Unbind(uint bindId)
	{
		CriFsBinder binder;
		if (owners.TryGetValue(bindId, out binder)) {
			owners.Remove(bindId);
			binder.binds.RemoveAll(b => b.Key == bindId);
		}
	}

	/// <summary>The file's bytes from the latest bind that holds it; null when none does.</summary>
	internal byte[] Read(string path)
	{
		string inner = path.TrimStart('/');
		for (int i = binds.Count - 1; i >= 0; i--) {
			string cpk = binds[i].Value;
			if (Directory.Exists(cpk)) {
				string file = Path.Combine(cpk, inner);
				if (File.Exists(file)) { return File.ReadAllBytes(file); }
				continue;
			}
			using (ZipArchive zip = ZipFile.OpenRead(cpk)) {
				ZipArchiveEntry entry = zip.GetEntry(inner);
				if (entry == null) { continue; }
				using (Stream s = entry.Open()) using (var m = new MemoryStream()) {
					s.CopyTo(m);
					return m.ToArray();
				}
			}
		}
		return null;
	}

	public void Dispose()
	{
		foreach (var b in binds.ToArray()) { Unbind(b.Key); }
	}
}

/// <summary>A request of the file system. The stand-in does the work when the request is made, so it is done at once.</summary>
public class CriFsRequest
{
	public string error { get; private set; }

	public YieldInstruction WaitForDone(MonoBehaviour mb) { return mb.StartCoroutine(Done()); }

	static IEnumerator Done() { yield break; }

	public void Stop() { }

	internal void Run(Action work)
	{
		try {
			work();
		} catch (Exception e) {
			error = e.Message;
		}
	}
}

public class CriFsInstallRequest : CriFsRequest { }

public class CriFsBindRequest : CriFsRequest
{
	public uint bindId { get; internal set; }
}

public class CriFsLoadFileRequest : CriFsRequest
{
	public byte[] bytes { get; internal set; }
}

public static class CriFsUtility
{
	/// <summary>Copies a local file (or file:// URL), or downloads an http(s) one, to dstPath; URLs go through StandIn's URL map.</summary>
	public static CriFsInstallRequest Install(CriFsBinder srcBinder, string srcPath, string dstPath)
	{
		var request = new CriFsInstallRequest();
		request.Run(() => {
			string src = StandIn.MappedUrl(srcPath);
			bool web = src.StartsWith("http://") || src.StartsWith("https://");
			if (web && StandIn.Reachability == NetworkReachability.NotReachable) { throw new IOException("network not reachable: " + src); }
			byte[] data = web
				? new HttpClient().GetByteArrayAsync(src).Result
				: File.ReadAllBytes(src.StartsWith("file://") ? new Uri(src).LocalPath : src);
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(dstPath)));
			File.WriteAllBytes(dstPath, data);
		});
		return request;
	}

	/// <summary>Binds a folder or a zip file as a cpk.</summary>
	public static CriFsBindRequest BindCpk(CriFsBinder targetBinder, string srcPath)
	{
		var request = new CriFsBindRequest();
		request.Run(() => {
			if (!Directory.Exists(srcPath)) { ZipFile.OpenRead(srcPath).Dispose(); }
			request.bindId = targetBinder.Bind(srcPath);
		});
		return request;
	}

	/// <summary>Reads a file from the binder's cpks, or else from the local file system.</summary>
	public static CriFsLoadFileRequest LoadFile(CriFsBinder binder, string path, int readUnitSize)
	{
		var request = new CriFsLoadFileRequest();
		request.Run(() => {
			byte[] data = binder != null ? binder.Read(path) : null;
			request.bytes = data ?? File.ReadAllBytes(path);
		});
		return request;
	}
}
