// Stand-in for the namespace ExtensionMethods.Extensions, which the game imports and uses nothing from.
namespace ExtensionMethods.Extensions
{
	public static class ExtensionsNamespace
	{
	}
}
