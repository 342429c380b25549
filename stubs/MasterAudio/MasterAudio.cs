// Stand-in for Dark Tonic's Master Audio: the game imports its namespace and uses nothing from it.
namespace DarkTonic.MasterAudio
{
	public class MasterAudio
	{
	}
}
