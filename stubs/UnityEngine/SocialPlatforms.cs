// Stand-in for Unity's social platforms API (UnityEngine.SocialPlatforms): imported by the game, never called, so
// the namespace holds only its platform interface, empty.
namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
	}
}
