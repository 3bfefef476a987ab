using UnityEngine;

/// <summary>
/// The Title scene's script. moreUrl is the page of the server's ad flag 4 (string02).
/// </summary>
public class TitleManager : MonoBehaviour {

	public static string moreUrl;
}
