// Stand-in for Mobcast Coffee's extension methods: the game imports the namespace (HealthCheckPackage) but calls
// none of them, so the namespace holds one empty class only to exist.
namespace Mobcast.Coffee.Extensions
{
	public static class CoffeeExtensions
	{
	}
}
