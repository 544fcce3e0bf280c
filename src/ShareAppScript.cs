/*
 * Shares the game as plain text on Android. shareText fills the static subject and body from the
 * inspector fields, with the body formed from the store link for BundleID, a tab and Description,
 * and overwrites both on every call. It then builds an ACTION_SEND intent carrying both values and
 * starts it from Unity's current activity. This runs only in the Android player, where the Java
 * bridge exists.
 */
using UnityEngine;

public class ShareAppScript : MonoBehaviour
{


    public static string subject = "";
    public static string body = "GAME LINK HERE + DESCRIPTION";


    public string GameName;
    public string BundleID;
    public string Description;
    public void shareText()
    {

        subject = GameName;
        body = "https://play.google.com/store/apps/details?id=" + BundleID + "\t" + Description;


        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");

        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        currentActivity.Call("startActivity", intentObject);
    }



}
