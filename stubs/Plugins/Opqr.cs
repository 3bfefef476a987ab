// Stand-in for the opqr plug-in's namespace, imported by ORMAccess.cs; nothing of it is used.
namespace opqr
{
	internal static class Namespace
	{
	}
}
