// Stand-in for the Facebook SDK: the player is never logged in, so no request is ever answered.
using UnityEngine;

public static class FB
{
	public static string UserId {
		get { return string.Empty; }
	}

	public static bool IsLoggedIn {
		get { return false; }
	}
}

public class FBResult
{
	public string Text { get; private set; }
	public Texture2D Texture { get; private set; }
}

public static class TextureBogusExtension
{
	// A picture that did not load is bogus.
	public static bool isBogus(this Texture2D texture)
	{
		return texture == null;
	}
}

namespace Facebook.MiniJSON
{
	// The SDK's JSON namespace, imported by ORMAccess.cs; nothing of it is used.
	internal static class Namespace
	{
	}
}
