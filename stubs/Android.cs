/* Stand-in for the phone's Java side that Unity's AndroidJavaClass and AndroidJavaObject reach:
   an object keeps the calls made on it, and the activity shows the intent that it is asked to start. */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public string className;
        public List<string> calls = new List<string>();

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        /// <summary>
        /// Unity returns the Java method's result; this stub returns the object itself.
        /// </summary>
        public T Call<T>(string method, params object[] args)
        {
            Call(method, args);
            return (T)(object)this;
        }

        public void Call(string method, params object[] args)
        {
            calls.Add(method + "(" + string.Join(", ", args) + ")");
            if (method == "startActivity")
                Console.WriteLine("startActivity " + args[0]);
        }

        public override string ToString()
        {
            return className + " " + string.Join(" ", calls);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public static AndroidJavaObject currentActivity = new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
        private static Dictionary<string, object> statics = new Dictionary<string, object>
        {
            { "android.content.Intent.ACTION_SEND", "android.intent.action.SEND" },
            { "android.content.Intent.EXTRA_TEXT", "android.intent.extra.TEXT" },
        };

        public AndroidJavaClass(string className) : base(className)
        {
        }

        public T GetStatic<T>(string field)
        {
            // Unity reads the Java field; this stub reads a fixed table.
            return field == "currentActivity" ? (T)(object)currentActivity : (T)statics[className + "." + field];
        }
    }
}
