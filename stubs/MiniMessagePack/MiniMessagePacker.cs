// Stand-in for the MiniMessagePack library: unpacking is handed on to the MessagePack package.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MessagePack;
using MessagePack.Resolvers;

namespace MiniMessagePack
{
	public class MiniMessagePacker
	{
		// Maps come back as Dictionary<string, object>, arrays as List<object>, integers as long.
		public object Unpack(byte[] bytes)
		{
			try
			{
				return Convert(MessagePackSerializer.Deserialize<object>(bytes, ContractlessStandardResolver.Options));
			}
			catch (MessagePackSerializationException e)
			{
				throw new MiniMessagePackException(e.Message, e);
			}
		}

		static object Convert(object value)
		{
			var map = value as IDictionary;
			if (map != null)
			{
				var dic = new Dictionary<string, object>();
				foreach (DictionaryEntry entry in map)
				{
					dic[System.Convert.ToString(entry.Key, CultureInfo.InvariantCulture)] = Convert(entry.Value);
				}
				return dic;
			}
			if (value is object[])
			{
				return ((object[])value).Select(Convert).ToList();
			}
			if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint)
			{
				return System.Convert.ToInt64(value);
			}
			return value;
		}
	}
}
