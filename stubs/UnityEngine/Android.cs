// Stand-in for Unity's Android bridge (UnityEngine: AndroidJavaObject, AndroidJavaClass): there is no Java here; UnityPlayer.currentActivity is answered by AndroidActivity, any other object answers nothing.
namespace UnityEngine {
	public class AndroidJavaObject {
		internal bool isActivity;

		public AndroidJavaObject(string className, params object[] args) {
		}

		public void Call(string methodName, params object[] args) {
			if (isActivity) AndroidActivity.Call(methodName, args);
		}

		public T Call<T>(string methodName, params object[] args) {
			object r = isActivity ? AndroidActivity.Call(methodName, args) : null;
			return r is T ? (T)r : default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		string mClassName;

		public AndroidJavaClass(string className) : base(className) {
			mClassName = className;
		}

		public T GetStatic<T>(string fieldName) {
			if (mClassName == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") {
				AndroidJavaObject activity = new AndroidJavaObject("android.app.Activity");
				activity.isActivity = true;
				return (T)(object)activity;
			}
			return default(T);
		}
	}
}
