// Stand-in for the Tapa.Common plug-in's namespace, imported by ORMAccess.cs; nothing of it is used.
namespace Tapa.Common
{
	internal static class Namespace
	{
	}
}
