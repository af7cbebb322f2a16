using ProtoBuf;

namespace com.belnera.proto
{
    /// <summary>
    /// Result code of a reply (MessageHead.errorCode). EldaNor maps each member to its wire value;
    /// Success is the game's name for NoError.
    /// </summary>
    [ProtoContract(Name = @"ErrorCode")]
    public enum ErrorCode
    {
        SocialPeeding = 0,
        NoError = 1,
        Success = NoError,
        Invalidrequest = 2,
        PermissionDenied = 3,
        UserNotExist = 4,
        UnknownError = 5,
        // The server keeps a save that looks further on; its playerInfo comes back with the reply.
        Failure_PlayerInfo_Upload_Cheat = 6,
        // Client side only: the request got no reply. Never sent.
        NET_FAIL = -1,
    }
}
