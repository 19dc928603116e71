/*
 * Opens the system share sheet on Android. Text is shared through a hand-built ACTION_SEND intent
 * started from the current Unity activity, while images go through the Prime31 Etcetera plugin.
 * For an internal image, the coroutine first loads the file through WWW, writes it as PNG to the
 * external path and shares that copy.
 */
using System.Collections;
using System.IO;
using elbeRo.Extensions; 
using elbeRo.General;
using UnityEngine;

public class NativeSharing
{

	static void ShareText(string subject, string title, string message)
	{
		ShareTextAndroid(subject, title, message);
	}

	static void ShareImageWithText(string filepath, string subject, string title, string message)
	{
        Prime31.EtceteraAndroid.shareWithNativeShareIntent(message, subject, title, filepath);
    }

    public static void OpenShareDialogueWithImage(string internalImagePath, string externalImagePath, string subject, string message)
    {
        // The subject is passed as both the subject and the title.
        elbeRo.General.Coroutine.Create(ShareImageCoroutine(internalImagePath, externalImagePath, subject, subject, message), true);
    }

    public static void OpenShareDialogWithScreenshot(string screenshotPath, string subject, string message)
    {
        Debug.Log("External Path: " + screenshotPath);
        // Shares the given file directly, with no copying, unlike the image dialog above.
        ShareImageWithText(screenshotPath, subject, subject, message);
    }

    static IEnumerator ShareImageCoroutine(string path, string externalImagePath, string subject, string title, string message)
    {
        string finalPath = path;
        
        if (!finalPath.ContainsIgnoreCase("file:///"))
        {
            finalPath = "file:///" + finalPath.TrimStart('/');
        }

        WWW www = new WWW(finalPath);
        // Yielding the WWW object suspends the coroutine until the load has finished.
        yield return www;

        Debug.Log(finalPath + "\n" + www.error);

        // The loaded texture is re-encoded as PNG, so the written file is PNG whatever the source
        // format was.
        byte[] elbero = www.texture.EncodeToPNG();
        File.WriteAllBytes(externalImagePath, elbero);

        Debug.Log("External Path: " + externalImagePath);
        ShareImageWithText(externalImagePath, subject, title, message);
    }

	static void ShareTextAndroid(string subject, string title, string message)                      // gets EXTRA_SUBJECT and EXTRA_TITLE to set subject and title of sharing message
	{
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		// Intent setters return the Intent itself, which is why the generic Call with an
		// AndroidJavaObject result is used.
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject>("setType", "text/plain");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), title);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), message);

		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		// Starts the intent directly from the current activity, with no chooser wrapped around it.
		currentActivity.Call("startActivity", intentObject);
	}

	static void ShareImageWithTextAndroid (string filepath, string subject, string title, string message)      // gets EXTRA_SUBJECT and EXTRA_TITLE to set subject and title of sharing message
	{
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "image/*");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), title);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), message);

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaClass fileClass = new AndroidJavaClass("java.io.File");
        AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File", filepath);
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", fileObject);
        bool fileExists = fileObject.Call<bool>("exists");
        Debug.Log ("File exist : "+fileExists);
        // The stream extra is added only when the file exists; otherwise the intent shares just
        // the text extras.
        if (fileExists) 
		{
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
		}

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("startActivity", intentObject);
    }
}
