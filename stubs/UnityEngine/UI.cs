// Stand-in for the engine (UnityEngine.UI): the code names this namespace in using lines only; one type keeps it.
namespace UnityEngine.UI
{
	internal static class Placeholder
	{
	}
}
