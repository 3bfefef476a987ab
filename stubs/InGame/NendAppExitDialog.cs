// Stand-in for the nend exit dialog with an ad (same calls as AppExitDialog): prints what it was asked and shows nothing.
using ObveZa.MonoBehaviour.Singleton;
using UnityEngine;

namespace ObveZa.Android
{
	public class NendAppExitDialog : DontDestroySingleton<NendAppExitDialog>
	{
		//ダイアログを開く
		public void Open(string positiveText, string positiveGameObject, string positiveMethod, string parameter, string neutralText, string negativeText, string neutralURL)
		{
			Debug.Log("NendAppExitDialog.Open(" + positiveText + ", " + positiveGameObject + ", " + positiveMethod + ", " + parameter + ", " + neutralText + ", " + negativeText + ", " + neutralURL + ")");
		}
	}
}
