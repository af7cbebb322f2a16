// Placeholder until issue 10: requests to the game server as MessagePackages serialized by EldaNor.
using System;
using com.belnera.proto;

public class NetworkClient
{
    /// <summary>
    /// A request handed to an error handler.
    /// </summary>
    public class RequestInfo
    {
        public MessageId msgId;
    }

    public static NetworkClient Instance { get; private set; }

    public static void RequestServer(MessageId msgId)
    {
        throw new System.NotImplementedException();
    }

    public static void RequestServer(MessageId msgId, MessageBody body, BusyIndicator.Mode busyMode, int retryTimes, float timeout, bool waitReply)
    {
        throw new System.NotImplementedException();
    }

    public void RegisterErrorHandler(MessageId msgId, Action<RequestInfo> handler)
    {
        throw new System.NotImplementedException();
    }
}
