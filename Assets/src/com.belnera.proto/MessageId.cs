using ProtoBuf;

namespace com.belnera.proto
{
    /// <summary>
    /// Message kind (MessageHead.messageId). The values are the wire values EldaNor writes and reads.
    /// The game's cloud upload is SAVE_REQ (answered by SAVE_RSP).
    /// </summary>
    [ProtoContract(Name = @"MessageId")]
    public enum MessageId
    {
        LOGIN_REQ = 0,
        LOGIN_RSP = 1,
        LOGOUT_REQ = 2,
        LOGOUT_RSP = 3,
        SAVE_REQ = 4,
        Req_PlayerInfo_Upload = SAVE_REQ,
        SAVE_RSP = 5,
        FEEDBACK_RSP = 6,
        MSG_FEEDBACK_REQ = 7,
        Req_PlayerInfo_Download = 8,
        SOCIAL_BIND_REQ = 101,
        SOCIAL_BIND_RSP = 102,
        FRIEND_MESSAGE_REQ = 103,
        FRIEND_MESSAGE_RSP = 104,
    }
}
