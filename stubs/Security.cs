// Stand-in for the `Security` namespace that UICanvases imports (`using Security;`); nothing of it is used.
// A namespace with no types is not written to the assembly, so this one empty type makes it exist.
namespace Security
{
	internal static class NamespaceMarker
	{
	}
}
