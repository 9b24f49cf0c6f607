// Stand-in for the SocialWorker share plug-in (no share service on this machine): every post reports NotAvailable.
using System;

namespace SWorker
{
	public enum SocialWorkerResult
	{
		None,
		Error,
		NotAvailable
	}

	public static class SocialWorker
	{
		public static void PostFacebook(string imagePath, Action<SocialWorkerResult> onResult)
		{
			onResult(SocialWorkerResult.NotAvailable);
		}

		public static void PostTwitter(string message, string url, string imagePath, Action<SocialWorkerResult> onResult)
		{
			onResult(SocialWorkerResult.NotAvailable);
		}

		public static void CreateChooser(string message, string imagePath, Action<SocialWorkerResult> onResult)
		{
			onResult(SocialWorkerResult.NotAvailable);
		}
	}
}
