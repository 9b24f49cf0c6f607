// Stand-in for the CloudOnce cloud-save library: the store of every cloud value, kept in memory and in a local file
// (CloudOnceData.json under Application.persistentDataPath) between runs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace Pribetor.CloudOnce.Internal
{
	public static class DataManager
	{
		internal class Store
		{
			public Dictionary<string, string> Values = new Dictionary<string, string>();
			public Dictionary<string, float[]> Currencies = new Dictionary<string, float[]>();
		}

		static readonly CultureInfo inv = CultureInfo.InvariantCulture;
		static readonly string localPath = Path.Combine(Application.persistentDataPath, "CloudOnceData.json");
		static readonly Store store = File.Exists(localPath) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(localPath)) : new Store();
		static readonly List<Action> loaders = new List<Action>();

		internal static void AddLoader(Action load) { loaders.Add(load); }

		// Reloads every cloud value object from the store (after a cloud load brought new values).
		public static void RefreshCloudValues()
		{
			foreach (Action load in loaders) { load(); }
		}

		internal static void SaveTo(string path)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, JsonConvert.SerializeObject(store));
		}

		// The cloud's values replace the local ones (the cloud holds the latest save).
		internal static void LoadFrom(string path)
		{
			Store cloud = JsonConvert.DeserializeObject<Store>(File.ReadAllText(path));
			foreach (var kv in cloud.Values) { store.Values[kv.Key] = kv.Value; }
			foreach (var kv in cloud.Currencies) { store.Currencies[kv.Key] = kv.Value; }
			SaveTo(localPath);
		}

		static T Get<T>(string key, T defaultValue, Func<string, T> parse)
		{
			string s;
			return store.Values.TryGetValue(key, out s) ? parse(s) : defaultValue;
		}

		static void Set(string key, string value)
		{
			store.Values[key] = value;
			SaveTo(localPath);
		}

		static void Initialize(string key, string value)
		{
			if (!store.Values.ContainsKey(key)) { store.Values[key] = value; }
		}

		/// <summary>
		/// The PersistenceType argument is ignored throughout this stub, and LoadFrom simply lets
		/// cloud values overwrite local ones. CloudOnce, by contrast, uses the type to decide which
		/// value survives when local and cloud data are merged, such as the highest or the latest.
		/// </summary>
		public static void InitializeBool(string key, PersistenceType type, bool value) { Initialize(key, value.ToString(inv)); }
		public static bool GetBool(string key, bool defaultValue) { return Get(key, defaultValue, bool.Parse); }
		public static void SetBool(string key, bool value) { Set(key, value.ToString(inv)); }

		public static void InitializeDateTime(string key, PersistenceType type, DateTime value) { Initialize(key, value.ToString("o", inv)); }
		public static DateTime GetDateTime(string key, DateTime defaultValue) { return Get(key, defaultValue, s => DateTime.Parse(s, inv, DateTimeStyles.RoundtripKind)); }
		public static void SetDateTime(string key, DateTime value) { Set(key, value.ToString("o", inv)); }

		public static void InitializeDecimal(string key, PersistenceType type, decimal value) { Initialize(key, value.ToString(inv)); }
		public static decimal GetDecimal(string key, decimal defaultValue) { return Get(key, defaultValue, s => decimal.Parse(s, inv)); }
		public static void SetDecimal(string key, decimal value) { Set(key, value.ToString(inv)); }

		public static void InitializeDouble(string key, PersistenceType type, double value) { Initialize(key, value.ToString(inv)); }
		public static double GetDouble(string key, double defaultValue) { return Get(key, defaultValue, s => double.Parse(s, inv)); }
		public static void SetDouble(string key, double value) { Set(key, value.ToString(inv)); }

		public static void InitializeFloat(string key, PersistenceType type, float value) { Initialize(key, value.ToString(inv)); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue, s => float.Parse(s, inv)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString(inv)); }

		public static void InitializeInt(string key, PersistenceType type, int value) { Initialize(key, value.ToString(inv)); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue, s => int.Parse(s, inv)); }
		public static void SetInt(string key, int value) { Set(key, value.ToString(inv)); }

		public static void InitializeLong(string key, PersistenceType type, long value) { Initialize(key, value.ToString(inv)); }
		public static long GetLong(string key, long defaultValue) { return Get(key, defaultValue, s => long.Parse(s, inv)); }
		public static void SetLong(string key, long value) { Set(key, value.ToString(inv)); }

		public static void InitializeString(string key, PersistenceType type, string value) { Initialize(key, value); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue, s => s); }
		public static void SetString(string key, string value) { Set(key, value); }

		public static void InitializeUInt(string key, PersistenceType type, uint value) { Initialize(key, value.ToString(inv)); }
		public static uint GetUInt(string key, uint defaultValue) { return Get(key, defaultValue, s => uint.Parse(s, inv)); }
		public static void SetUInt(string key, uint value) { Set(key, value.ToString(inv)); }

		// A currency is kept as its additions and subtractions: { additions, subtractions }.
		public static void InitializeCurrency(string key)
		{
			if (!store.Currencies.ContainsKey(key)) { store.Currencies[key] = new float[2]; }
		}

		internal static float[] GetCurrency(string key) { return store.Currencies[key]; }

		internal static void SetCurrency(string key, float additions, float subtractions)
		{
			store.Currencies[key] = new[] { additions, subtractions };
			SaveTo(localPath);
		}
	}
}
