using UnityEngine;

/// <summary>
/// A popup. openFlag is its state: setting it shows or hides the window's object, and Open and
/// Close set it. text is the body, shown on label.
/// </summary>
public class MessageWindow : MonoBehaviour {

	public UILabel label;

	private bool open;
	private string message;

	public bool openFlag {
		get { return open; }
		set {
			open = value;
			gameObject.SetActive(value);
		}
	}

	public string text {
		get { return message; }
		set {
			message = value;
			// Windows whose body sits on their own labels have none here.
			if(label != null) {
				label.text = value;
			}
		}
	}

	void Awake () {
		// A window starts closed.
		gameObject.SetActive(open);
	}

	public void Open () {
		openFlag = true;
	}

	public void Close () {
		openFlag = false;
	}
}
