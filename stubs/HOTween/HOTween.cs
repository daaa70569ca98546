// Stand-in for the HOTween plug-in: only makes the namespace Holoville.HOTween exist.
namespace Holoville.HOTween
{
	public static class HOTween
	{
	}
}
