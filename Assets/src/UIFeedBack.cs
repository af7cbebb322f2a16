/*
 * Sends the text from the feedback form to the server along with the device model, user id, game
 * version and the email entered.
 */
using UnityEngine;
using com.belnera.proto;

public class UIFeedBack : MonoBehaviour
{
    public UILabel message;
    public UIInput inputMessage;
    public UIInput inputEmail;

    public void CloseTab ()
    {
        TUIScreenMgr.Instance.CloseCurrentScreen (false);
    }

    public void SendEmail ()
    {
        // An empty message shows a warning and sends nothing; the email field is not checked.
        if (this.inputMessage.value == string.Empty)
        {
            MessageBox.Show (Localization.Get ("FeedBack_Warning"));
            return;
        }
        GpFeedbackReq feedBackReq = new GpFeedbackReq (); 
        feedBackReq.content = this.inputMessage.value;
        feedBackReq.subject = "TapChampions FeedBack";
        feedBackReq.deviceModel = SystemInfo.deviceModel;
        feedBackReq.userName = PlayerDataMgr.Instance.UserId;
        feedBackReq.version = GameCore.Version;
        feedBackReq.email = inputEmail.value;
        NetworkClient.RequestServer(MessageId.MSG_FEEDBACK_REQ,
            new MessageBody{ gpFeedbackReq = feedBackReq }, BusyIndicator.Mode.None, 2, 10f, false);

        // The form closes straight after RequestServer is called; nothing here handles a reply.
        TUIScreenMgr.Instance.CloseCurrentScreen(false);
    }

    public void OnAndroidBackPressed()
    {
        CloseTab();
    }
}
