using System.Reflection;
using UnityEngine;

/// <summary>
/// The scene builders: each creates only the objects and settings that its scene's scripts look up. A method named
/// Build followed by a scene's name (in any part of this class) is that scene's builder.
/// </summary>
public static partial class Scenes {

	public static void Register() {
		foreach (MethodInfo builder in typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)) {
			if (builder.Name.StartsWith("Build") && builder.GetParameters().Length == 0 && builder.ReturnType == typeof(void)) {
				MethodInfo method = builder;
				Host.RegisterScene(builder.Name.Substring(5), () => method.Invoke(null, null));
			}
		}
	}

	static void BuildStart() {
		Host.Build<StartManager>("StartManager");
	}

	static void BuildTitle() {
		Host.Build<TitleManager>("TitleManager");
		Host.Build<TouchMessage>("StartButton", null, t => t.nextSceneName = "ModeSelect");
		Host.Build<UILabel>("StartLabel", null, l => l.text = "START");
		Host.Build<ObveZa.MonoBehaviour.More.IconManager>("MoreIcon", null, m => {
			m.gameObject.AddComponent<MeshRenderer>().material = new Material();
			m.defaultIcon = new Texture { name = "defaultIcon" };
		});
	}
}
