public static class Beat
{
	/// <summary>Beat units from the longest to the shortest: a bar, then 4th, 8th and 16th notes.</summary>
	public enum Type
	{
		Bar,
		Beat4,
		Beat8,
		Beat16,
	}

	/// <summary>Number of Type values; they run from 0 to TypeNum - 1.</summary>
	public const int TypeNum = 4;
}
