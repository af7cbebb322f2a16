// Stand-in for Prime31's Social (Facebook) plug-in: never signed in; requests call back with an error and no result.
using System;
using UnityEngine;

namespace Prime31
{
    public class Facebook
    {
        private const string NotSignedIn = "Facebook is not available";
        private static readonly Facebook s_instance = new Facebook();

        public static Facebook instance
        {
            get { return s_instance; }
        }

        public void getMe(Action<string, FacebookMeResult> completionHandler)
        {
            Debug.Log("Facebook.getMe: " + NotSignedIn);
            // Every handler here is called before the method returns, with an error, false or
            // null. The plug-in calls them only after its network request ends.
            if (completionHandler != null)
            {
                completionHandler(NotSignedIn, null);
            }
        }

        public void getFriends(Action<string, FacebookFriendsResult> completionHandler)
        {
            Debug.Log("Facebook.getFriends: " + NotSignedIn);
            if (completionHandler != null)
            {
                completionHandler(NotSignedIn, null);
            }
        }

        public void checkSessionValidityOnServer(Action<bool> completionHandler)
        {
            Debug.Log("Facebook.checkSessionValidityOnServer: " + NotSignedIn);
            if (completionHandler != null)
            {
                completionHandler(false);
            }
        }

        public void fetchProfileImageForUserId(string userId, Action<Texture2D> completionHandler)
        {
            Debug.Log("Facebook.fetchProfileImageForUserId " + userId + ": " + NotSignedIn);
            if (completionHandler != null)
            {
                completionHandler(null);
            }
        }
    }

    public class FacebookCombo
    {
        public static void init()
        {
            Debug.Log("FacebookCombo.init");
        }

        public static bool isSessionValid()
        {
            Debug.Log("FacebookCombo.isSessionValid: false");
            return false;
        }

        public static void loginWithReadPermissions(string[] permissions)
        {
            Debug.Log("FacebookCombo.loginWithReadPermissions " + string.Join(",", permissions) + ": not signed in");
        }
    }

    public class FacebookAndroid
    {
        public static void showAppInviteDialog(string appLinkUrl, string previewImageUrl)
        {
            Debug.Log("FacebookAndroid.showAppInviteDialog " + appLinkUrl);
        }
    }

    public class FacebookMeResult
    {
    }

    public class FacebookFriendsResult
    {
    }
}
