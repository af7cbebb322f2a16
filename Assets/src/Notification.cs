/*
 * Starts an Android notification from Awake by calling a static Java method with a fixed title, a
 * message and two timing values.
 */
using UnityEngine;

public class Notification : MonoBehaviour
{
	string TITLE = "Smash";
	string MSG = "Come on Guys!!";
	int SECONDSFROMNOW = 60000;
	int TRIGGERTIME = 3 * 60000;

	void Awake ()
	{
        CLog.Log("Notification Awake");

		using (AndroidJavaClass mainActivity= new AndroidJavaClass("com.mgr.smashnotification.NotificationLauchActivity"))
		{
			mainActivity.CallStatic("StartNotification",new object[]{TITLE,MSG,SECONDSFROMNOW,TRIGGERTIME});
            Debug.Log("DEV===StartNotification");
		}
	}

	void Update ()
	{

	}

    /// <summary>
    /// Splits the configured NotificationTime string on colons and parses each part as an int;
    /// "20:30" gives [20, 30], and a part that is not a number makes int.Parse throw.
    /// </summary>
    int[] GetNotificationTime()
    {
        string time = ChaosModule.commonParamCfg.GetString("NotificationTime");
        string[] TimeStringArray = time.Split(':');//to read a string to array
        int[] TimeIntArray = new int[TimeStringArray.Length];
        for (int i = 0; i < TimeStringArray.Length; ++i)
        {
            TimeIntArray[i] = int.Parse(TimeStringArray[i].ToString());
        }

        return TimeIntArray;
    }

}
