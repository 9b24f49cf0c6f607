// Stand-in for the CloudOnce cloud-save library: an achievement and a leaderboard by internal name and platform id.
namespace Pribetor.CloudOnce.Internal
{
	public class UnifiedAchievement
	{
		public UnifiedAchievement(string internalId, string platformId)
		{
			ID = platformId;
		}

		public string ID { get; private set; }
	}

	public class UnifiedLeaderboard
	{
		public UnifiedLeaderboard(string internalId, string platformId)
		{
			ID = platformId;
		}

		public string ID { get; private set; }

		public void ShowOverlay()
		{
			Cloud.Leaderboards.ShowOverlay(ID);
		}
	}
}
