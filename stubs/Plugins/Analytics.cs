// Stand-in for the analytics plug-in: the tracking components keep what the scripts set and send nothing.
namespace ObveZa.Android.Analytics
{
	public class AnalyticsButton : UnityEngine.MonoBehaviour
	{
		public string label;
		public string category;
		public string action;
	}

	public class AnalyticsPageView : UnityEngine.MonoBehaviour
	{
		public string page;
	}
}
