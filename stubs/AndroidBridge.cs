// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject) and for the game's own
// Android activity behind UnityPlayer.currentActivity. No device here: each call is printed, and
// showVideo answers as the native side does, with Android_video "1" sent to the object Seltetix.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>What the activity's hasVideoAds answers: whether a rewarded video is ready.</summary>
        public static bool hasVideoAds = true;

        public void Call(string methodName, params object[] args)
        {
            if (methodName != "showInters" && methodName != "showVideo" && methodName != "Kp" && methodName != "stop" && methodName != "play")
                throw new InvalidOperationException("The activity has no method " + methodName);
            Debug.Log("Activity: " + methodName + (args.Length > 0 ? " " + args[0] : ""));
            if (methodName == "showVideo") GameObject.Find("Seltetix")?.SendMessage("Android_video", "1");
        }

        public T Call<T>(string methodName, params object[] args) =>
            methodName == "hasVideoAds" ? (T)(object)hasVideoAds : throw new InvalidOperationException("The activity has no method " + methodName);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        string className;

        public AndroidJavaClass(string className)
        {
            this.className = className;
        }

        public T GetStatic<T>(string fieldName) =>
            className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity"
                ? (T)(object)new AndroidJavaObject()
                : throw new InvalidOperationException("No static field " + className + "." + fieldName);
    }
}
