/*
 * Walks a nested structure of dictionaries, lists and scalars and writes each value into the
 * public instance field of the same name. Conversion is recursive, so inner maps become objects or
 * typed dictionaries and inner lists become typed lists. CreateInstance starts the walk, and Fill
 * and Convert call each other for nested values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

/// <summary>
/// Builds objects from unpacked maps: each public field takes the value of the same name, converted to the field's type.
/// </summary>
public static class ReflectableObject
{
	public static T CreateInstance<T>(Dictionary<string, object> map) where T : new()
	{
		return (T)Fill(new T(), map);
	}

	static object Fill(object obj, Dictionary<string, object> map)
	{
		string key = obj.GetType().ToString();
		var members = Cache.GetMembersInfo(key, obj, BindingFlags.Public | BindingFlags.Instance);
		Cache.SetMembersInfo(key, members);
		foreach (var member in members)
		{
			var field = member as FieldInfo;
			// Map keys with no matching field are skipped, and fields with no key keep their
			// constructor values.
			if (field != null && map.ContainsKey(field.Name))
			{
				field.SetValue(obj, Convert(map[field.Name], field.FieldType));
			}
		}
		return obj;
	}

	static object Convert(object value, Type type)
	{
		if (value == null || type.IsInstanceOfType(value))
		{
			return value;
		}
		if (type.IsEnum)
		{
			// The value is turned into text first, so both a member name such as "Red" and a
			// number such as 2 can be parsed.
			return Enum.Parse(type, System.Convert.ToString(value, CultureInfo.InvariantCulture));
		}
		var map = value as Dictionary<string, object>;
		if (map != null && typeof(IDictionary).IsAssignableFrom(type))
		{
			var types = type.GetGenericArguments();
			var dic = (IDictionary)Activator.CreateInstance(type);
			foreach (var pair in map)
			{
				dic[Convert(pair.Key, types[0])] = Convert(pair.Value, types[1]);
			}
			return dic;
		}
		if (map != null)
		{
			return Fill(Activator.CreateInstance(type), map);
		}
		var items = value as List<object>;
		if (items != null)
		{
			var list = (IList)Activator.CreateInstance(type);
			foreach (var item in items)
			{
				list.Add(Convert(item, type.GetGenericArguments()[0]));
			}
			return list;
		}
		return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
	}
}
