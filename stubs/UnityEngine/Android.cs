/*
 * Stand-in for the Android bridge and the publisher's activity behind it. The activity answers
 * isHideReward and isSkip with the setting HIDE_REWARD (0 when unset); showRewardAd(id) plays the
 * video and reports it watched by sending ShowRewardAdCallBack(id) into the scene on the next
 * frame, as the activity's UnitySendMessage does (the object that has the method answers), and
 * offline plays nothing and sends nothing; showNextAd sends ShowNextAdCallBack the same way; the
 * other ads and the privacy policy are logged.
 */
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public virtual void Call(string methodName, params object[] args) => Debug.LogError("No method " + methodName);
        public virtual T Call<T>(string methodName, params object[] args)
        {
            Debug.LogError("No method " + methodName);
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;
        public AndroidJavaClass(string className) => this.className = className;

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") return (T)(object)new PublisherActivity();
            Debug.LogError("No field " + className + "." + fieldName);
            return default(T);
        }
    }

    /// <summary>Stand-in for the publisher's activity.</summary>
    sealed class PublisherActivity : AndroidJavaObject
    {
        public override void Call(string methodName, params object[] args)
        {
            Debug.Log("[activity] " + methodName + (args.Length > 0 ? " " + args[0] : ""));
            switch (methodName)
            {
                case "showRewardAd": if (Application.internetReachability != NetworkReachability.NotReachable) SendMessage("ShowRewardAdCallBack", args[0]); break;
                case "showNextAd": SendMessage("ShowNextAdCallBack", null); break;
                case "showInterAd": case "showFullAd": case "showReplayAd": case "showPrivacy": break;
                default: base.Call(methodName, args); break;
            }
        }

        public override T Call<T>(string methodName, params object[] args)
        {
            if (methodName != "isHideReward" && methodName != "isSkip") return base.Call<T>(methodName, args);
            int.TryParse(Environment.GetEnvironmentVariable("HIDE_REWARD"), out int value);
            return (T)(object)value;
        }

        /// <summary>UnitySendMessage: delivered on the next frame to the active objects that have the method.</summary>
        static void SendMessage(string methodName, object value) => Engine.Post(() =>
        {
            foreach (Transform t in Engine.Scene())
                if (t.gameObject.activeInHierarchy) t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        });
    }
}
