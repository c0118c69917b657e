/*
 * Shares a screenshot with a text through an Android send intent. ShareScreenShot starts a
 * coroutine that captures the screen and waits for the frame's end, then builds the intent and
 * starts it from Unity's current activity.
 */
using System.Collections;
using UnityEngine;

public class ShareManager : MonoBehaviour
{
    public void ShareScreenShot(string text)
    {
        StartCoroutine(ShareScreenShotCoroutine(text));
    }

    private IEnumerator ShareScreenShotCoroutine(string text)
    {
        // On mobile a relative file name lands under persistentDataPath, which is why the path
        // below combines the two.
        ScreenCapture.CaptureScreenshot("share.png");
        // The screenshot is written at the end of the frame.
        yield return new WaitForEndOfFrame();

        string path = System.IO.Path.Combine(Application.persistentDataPath, "share.png");

        // Android share sheet with the text and the image.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent");
        // Call<AndroidJavaObject> is used because Intent's setters return the intent itself.
        intent.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uri = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + path);
        intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uri);
        intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), text);
        intent.Call<AndroidJavaObject>("setType", "image/png");

        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intent);
    }
}
