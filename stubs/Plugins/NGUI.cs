// Stand-in for the NGUI plug-in: widgets and panels keep the state the scripts set and draw nothing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;

	// The widget's alpha is its colour's alpha, as in NGUI.
	public float alpha {
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget
{
	public string spriteName = string.Empty;
}

public class UIPanel : MonoBehaviour
{
	float panelAlpha = 1f;

	// As in NGUI, a panel's alpha stays between 0 and 1.
	public float alpha {
		get { return panelAlpha; }
		set { panelAlpha = value < 0f ? 0f : (value > 1f ? 1f : value); }
	}

	public Vector4 clipRange;
}

public class UIInput : MonoBehaviour
{
	public string text = string.Empty;
}

public class UIDraggableCamera : MonoBehaviour
{
}

public class UIDragCamera : MonoBehaviour
{
}

public class UIDragPanelContents : MonoBehaviour
{
}

public class SpringPanel : MonoBehaviour
{
}

public static class NGUITools
{
	// Sends the message to every active object; objects without the method are skipped.
	public static void Broadcast(string funcName)
	{
		foreach (Object o in Object.FindObjectsOfType(typeof(Transform))) {
			((Transform)o).gameObject.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
		}
	}
}
