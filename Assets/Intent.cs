using UnityEngine;

// Class: Intent
public class Intent {

	// Function: IntentShareText
	public static void IntentShareText(string text) {
		// Android is a value of enum RuntimePlatform declared in UnityEngine
		// Only process this function if the platform is Android

		if (Application.platform != RuntimePlatform.Android)
			return;

		// Variable: IntentClass
		// The complete name of Android class Intent

		var IntentClass = "android.content.Intent";
		
		// Variable: AndroidIntentClass
		// Represent Java class "Intent" as Unity Engine C# object

		var AndroidIntentClass = new AndroidJavaClass(IntentClass);
		
		// Variable: AndroidIntentObject

		var AndroidIntentObject = new AndroidJavaObject(IntentClass);
		
		// Call the method setAction on the object AndroidIntentObject
		// Arguments: AndroidIntentClass.GetStatic<string>("ACTION_SEND")
		AndroidIntentObject.Call<AndroidJavaObject>("setAction", AndroidIntentClass.GetStatic<string>("ACTION_SEND"));
		
		// Call the method putExtra on the object AndroidIntentObject
		// Arguments: AndroidIntentClass.GetStatic<string>("EXTRA_TEXT"), text
		AndroidIntentObject.Call<AndroidJavaObject>("putExtra", AndroidIntentClass.GetStatic<string>("EXTRA_TEXT"), text);
		
		// Call the method setType on the object AndroidIntentObject
		// Arguments: "text/plain"
		AndroidIntentObject.Call<AndroidJavaObject>("setType", "text/plain");
		
		// Variable: ClassUnityPlayer
		// The Java class "UnityPlayer"

		var ClassUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		
		// Variable: CurrentActivity
		// The current Unity activity

		var CurrentActivity = ClassUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		
		// Invoke the method startActivity on the active Unity activity
		// Arguments: AndroidIntentObject
		CurrentActivity.Call("startActivity", AndroidIntentObject);
	}
}
