// Stand-in for the CloudOnce cloud-save library: a currency under a key, its value being the default plus the
// additions minus the subtractions.
namespace Pribetor.CloudOnce.Internal
{
	public class PersistentCurrency
	{
		readonly string key;
		readonly bool allowNegative;

		protected PersistentCurrency(string key, float defaultValue, bool allowNegative)
		{
			this.key = key;
			this.allowNegative = allowNegative;
			DefaultValue = defaultValue;
			DataManager.AddLoader(Load);
		}

		public float DefaultValue { get; private set; }
		public float Additions { get; private set; }
		public float Subtractions { get; private set; }

		public float Value
		{
			get { return DefaultValue + Additions - Subtractions; }
			set
			{
				if (!allowNegative && value < 0f) { value = 0f; }
				float change = value - Value;
				if (change > 0f) { Additions += change; } else { Subtractions -= change; }
				DataManager.SetCurrency(key, Additions, Subtractions);
			}
		}

		protected void Load()
		{
			float[] values = DataManager.GetCurrency(key);
			Additions = values[0];
			Subtractions = values[1];
		}
	}
}
