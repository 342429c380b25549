// Stand-in for the OneSignal SDK's MiniJSON namespace, which the game imports but does not use.
namespace OneSignalPush.MiniJSON
{
	public static class Json
	{
	}
}
