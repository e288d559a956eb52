// Stand-in for the Holoville.HOTween and PathologicalGames plug-in namespaces, which the game only names in a using; not the plug-ins' code.
namespace Holoville.HOTween
{
	internal class Placeholder { }
}

namespace PathologicalGames
{
	internal class Placeholder { }
}
