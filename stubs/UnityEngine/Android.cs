// Stand-in for the Unity engine (UnityEngine): AndroidJavaClass/AndroidJavaObject as a device stand-in that answers the
// display-metrics calls (activity → window manager → default display → getMetrics) from EngineHost's screen size and dpi
// (on Android only: elsewhere, as in Unity, a Java object can't be made);
// and Ping, which never completes (no network).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal readonly string className;
		readonly Dictionary<string, object> fields = new Dictionary<string, object>();

		public AndroidJavaObject(string className, params object[] args)
		{
			if (EngineHost.platform != RuntimePlatform.Android) throw new Exception("AndroidJavaObject: there is no Android bridge on " + EngineHost.platform);
			this.className = className;
		}

		Exception NoSuch(string what) => new Exception("AndroidJavaException: java.lang.NoSuchMethodError: no " + what + " in class " + className);

		public T Get<T>(string fieldName)
		{
			// A DisplayMetrics field read before getMetrics has filled it throws here; on a device
			// a new DisplayMetrics reads as zero.
			if (!fields.TryGetValue(fieldName, out object v)) throw NoSuch("field " + fieldName);
			return (T)Convert.ChangeType(v, typeof(T));
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return (T)Invoke(methodName, args);
		}

		public void Call(string methodName, params object[] args) { Invoke(methodName, args); }

		/// <summary>
		/// Only the display-metrics chain is answered; any other method throws NoSuchMethodError
		/// here, where a real device would run the Java method.
		/// </summary>
		object Invoke(string methodName, object[] args)
		{
			switch (className + "." + methodName)
			{
				case "android.app.Activity.getWindowManager": return new AndroidJavaObject("android.view.WindowManager");
				case "android.view.WindowManager.getDefaultDisplay": return new AndroidJavaObject("android.view.Display");
				case "android.view.Display.getMetrics":
					if (args != null && args.Length == 1 && args[0] is AndroidJavaObject m && m.className == "android.util.DisplayMetrics")
					{
						float dpi = EngineHost.dpi;
						m.fields["density"] = dpi / 160f;
						m.fields["densityDpi"] = (int)Math.Round(dpi);
						m.fields["widthPixels"] = EngineHost.screenWidth;
						m.fields["heightPixels"] = EngineHost.screenHeight;
						m.fields["scaledDensity"] = dpi / 160f;
						m.fields["xdpi"] = dpi;
						m.fields["ydpi"] = dpi;
						return null;
					}
					break;
			}
			throw NoSuch("method " + methodName);
		}

		internal virtual object Static(string fieldName) => throw NoSuch("static field " + fieldName);
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }

		public T GetStatic<T>(string fieldName) => (T)Static(fieldName);

		internal override object Static(string fieldName)
		{
			if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") return new AndroidJavaObject("android.app.Activity");
			return base.Static(fieldName);
		}
	}

	public sealed class Ping
	{
		public Ping(string address) { ip = address; }
		public string ip { get; }
		public bool isDone => false;
	}
}
