/*
 * Shows a short Android toast: it fetches the current activity and application context through
 * JNI, keeps the text in a static field and posts the toast's creation to the UI thread.
 */
using UnityEngine;

public class ToastMessage
{
	private static string toastString;
	private static AndroidJavaObject currentActivity;
	private static AndroidJavaClass UnityPlayer;
	private static AndroidJavaObject context;

	public static void ShowToast(string message)
	{
		UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
		// The runnable reads this static field when it runs, so a second call made before then
		// replaces the text.
		toastString = message;
		currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(showToastUiThread));
	}

	private static void showToastUiThread() {
		var toast = new AndroidJavaClass("android.widget.Toast");
		var javaString = new AndroidJavaObject("java.lang.String", toastString);
		var toastObject = toast.CallStatic<AndroidJavaObject>("makeText", context, javaString, toast.GetStatic<int>("LENGTH_SHORT"));
		toastObject.Call("show");
	}
}
