/*
 * Wraps Unity's Social API and opens the links. SignIn broadcasts OnLogin after a successful
 * authentication, SignOut only broadcasts OnLogout, and ReportScore posts to leaderboardId while
 * the user is signed in. GameScene fills in the keys and links.
 */
using UnityEngine;

public class SocialManager : MonoBehaviour
{
    [Header("Flurry")]
    public string flurryiOSKey;
    public string flurryAndroidKey;

    [Header("Links")]
    public string leaderboardId;
    public string facebookLink;
    public string instagramLink;
    public string storeLink;

    public string StoreLink
    {
        get { return storeLink; }
    }

    public void SignIn()
    {
        Social.localUser.Authenticate(success =>
        {
            // On failure nothing is broadcast, so listeners hear only of success.
            if (success)
                Messenger.Broadcast("OnLogin");
        });
    }

    public void SignOut()
    {
        Messenger.Broadcast("OnLogout");
    }

    public void ReportScore(int score)
    {
        // Scores are sent only while signed in.
        if (!Social.localUser.authenticated)
            return;

        // The callback only logs the outcome; a failed report is not sent again.
        Social.ReportScore(score, leaderboardId, success =>
        {
            Debug.Log("[SocialManager] Report score " + score + (success ? " succeeded." : " failed."));
        });
    }

    public void ShowLeaderboard()
    {
        Social.ShowLeaderboardUI();
    }

    public void OpenFaceBook()
    {
        Application.OpenURL(facebookLink);
    }

    public void OpenInstaGram()
    {
        Application.OpenURL(instagramLink);
    }
}
