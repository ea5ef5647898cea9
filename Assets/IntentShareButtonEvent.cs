/*
 * Button handler that shares a fixed message through Intent.IntentShareText, which does nothing
 * off Android.
 */
using UnityEngine;

// Class: IntentShareButtonEvent
public class IntentShareButtonEvent : MonoBehaviour {
	public void OnShareButtonPressed() {
		Intent.IntentShareText("Gioca a \"Buffalos\" - https://play.google.com/store/apps/details?id=com.quavilio.buffalos");
	}
}
