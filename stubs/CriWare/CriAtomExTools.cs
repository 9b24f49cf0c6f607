// Stand-in for the CRI ADX2 audio middleware (a device: nothing is heard): latency estimator and output analyzer.
using System;

/// <summary>The estimate is done at once and finds no latency.</summary>
public static class CriAtomExLatencyEstimator
{
	public enum Status { Done }

	public struct EstimatorInfo
	{
		public Status status;
		/// <summary>Milliseconds.</summary>
		public uint estimated_latency;
	}

	public static void InitializeModule() { }

	public static void FinalizeModule() { }

	public static EstimatorInfo GetCurrentInfo()
	{
		return new EstimatorInfo { status = Status.Done, estimated_latency = 0 };
	}
}

/// <summary>Nothing is heard, so every level it reports is zero.</summary>
public class CriAtomExPlayerOutputAnalyzer : IDisposable
{
	public enum Type { SpectrumAnalyzer }

	/// <summary>The band count is not kept: the levels asked for fill the caller's own array.</summary>
	public struct Config
	{
		public Config(int num_spectrum_analyzer_bands)
		{
		}
	}

	public CriAtomExPlayerOutputAnalyzer(Type[] types, Config[] configs) { }

	public bool AttachExPlayer(CriAtomExPlayer player) { return true; }

	public void DetachExPlayer() { }

	public void GetSpectrumLevels(ref float[] levels)
	{
		Array.Clear(levels, 0, levels.Length);
	}

	public void Dispose() { }
}
