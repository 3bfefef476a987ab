// Stand-in for the engine's UnityEngine.AndroidJavaClass: the device. A class the host hasn't registered throws, as on a
// device without the plug-in; a registered one answers through the host's handler.
using System;

namespace UnityEngine
{
	public class AndroidJavaClass
	{
		readonly string className;
		readonly Func<string, object[], object> handler;

		public AndroidJavaClass(string className)
		{
			this.className = className;
			handler = Host.JavaClass(className);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			handler(methodName, args);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			object result = handler(methodName, args);
			return result == null ? default(T) : (T)Convert.ChangeType(result, typeof(T));
		}
	}
}
