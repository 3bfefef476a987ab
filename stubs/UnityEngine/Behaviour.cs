// Stand-in for the engine's UnityEngine.Behaviour: a component that can be turned on and off.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) {
					return;
				}
				isEnabled = value;
				MonoBehaviour mono = this as MonoBehaviour;
				if (mono != null && mono.awoken && gameObject.activeInHierarchy) {
					Host.Send(mono, value ? "OnEnable" : "OnDisable");
				}
			}
		}

		internal void SetEnabledSilently(bool value)
		{
			isEnabled = value;
		}
	}
}
