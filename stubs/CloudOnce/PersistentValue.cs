// Stand-in for the CloudOnce cloud-save library: a cloud value of type T under a key, read from DataManager by Load.
using System;

namespace Pribetor.CloudOnce.Internal
{
	public class PersistentValue<T>
	{
		readonly string key;
		readonly T defaultValue;
		readonly Func<string, T, T> getter;
		readonly Action<string, T> setter;
		T value;

		protected PersistentValue(string key, PersistenceType type, T value, T defaultValue, Func<string, T, T> getter, Action<string, T> setter)
		{
			this.key = key;
			this.value = value;
			this.defaultValue = defaultValue;
			this.getter = getter;
			this.setter = setter;
			DataManager.AddLoader(Load);
		}

		public T Value
		{
			get { return value; }
			set
			{
				this.value = value;
				setter(key, value);
			}
		}

		protected void Load()
		{
			value = getter(key, defaultValue);
		}
	}
}
