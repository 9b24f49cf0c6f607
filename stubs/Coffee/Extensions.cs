// Stand-in for Gallerex Coffee's extension methods: the game imports the namespace (HealthCheckPackage) but calls
// none of them, so the namespace holds one empty class only to exist.
namespace Gallerex.Coffee.Extensions
{
	public static class CoffeeExtensions
	{
	}
}
