using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using ProtoBuf;
using com.belnera.proto;

/// <summary>
/// Requests to the game server. A request is one MessagePackage serialized by EldaNor behind a
/// 4-byte big-endian length, sent on its own TCP connection and answered by one MessagePackage in
/// the same form. The answer goes to the handler of the request's message id on the main thread; a
/// request still unanswered after its retries goes to the error handler registered for its id.
/// </summary>
public class NetworkClient : MonoBehaviour
{
    public class RequestInfo
    {
        public MessageId msgId;
        public MessageBody body;
        public int retryTimes;
        public float timeout;
    }

    // The game server as "host:port", from common_params GameServerAddress at the first request.
    // Empty: there is no server and every request fails.
    public string serverAddress;

    static NetworkClient s_instance;
    static readonly EldaNor s_model = new EldaNor();
    Dictionary<MessageId, Action<RequestInfo>> m_errorHandlers = new Dictionary<MessageId, Action<RequestInfo>>();

    public static NetworkClient Instance
    {
        get { return s_instance; }
    }

    void Awake()
    {
        s_instance = this;
    }

    public static void RequestServer(MessageId msgId)
    {
        RequestServer(msgId, new MessageBody(), BusyIndicator.Mode.None, 2, 10f, false);
    }

    /// <summary>
    /// retryTimes more tries follow a failed one, each given timeout seconds. busyMode and cancelable
    /// are not used: every caller passes Mode.None and false, and no indicator is shown.
    /// </summary>
    public static void RequestServer(MessageId msgId, MessageBody body, BusyIndicator.Mode busyMode, int retryTimes, float timeout, bool cancelable)
    {
        RequestInfo info = new RequestInfo();
        info.msgId = msgId;
        info.body = body;
        info.retryTimes = retryTimes;
        info.timeout = timeout;
        s_instance.StartCoroutine(s_instance.Request(info));
    }

    public void RegisterErrorHandler(MessageId msgId, Action<RequestInfo> handler)
    {
        m_errorHandlers[msgId] = handler;
    }

    IEnumerator Request(RequestInfo info)
    {
        // Before the tables load (a request during the resource update) no server is known yet.
        if (serverAddress == null && ChaosModule.commonParamCfg != null)
        {
            serverAddress = ChaosModule.commonParamCfg.GetString("GameServerAddress");
        }
        if (string.IsNullOrEmpty(serverAddress))
        {
            CLog.LogWarning("NetworkClient: no game server is set (common_params GameServerAddress), " + info.msgId + " fails");
            OnRequestFailed(info);
            yield break;
        }
        string host = serverAddress.Substring(0, serverAddress.LastIndexOf(':'));
        int port = int.Parse(serverAddress.Substring(serverAddress.LastIndexOf(':') + 1));

        Message message = new Message();
        message.head = new MessageHead();
        message.head.messageId = info.msgId;
        message.head.userId = PlayerDataMgr.Instance.UserId;
        message.body = info.body;
        MessagePackage package = new MessagePackage();
        package.message.Add(message);
        MemoryStream ms = new MemoryStream();
        s_model.SerializeWithLengthPrefix(ms, package, typeof(MessagePackage), PrefixStyle.Fixed32BigEndian, 0);
        byte[] request = ms.ToArray();
        int timeoutMs = (int)(info.timeout * 1000);

        for (int i = 0; i <= info.retryTimes; ++i)
        {
            Task<MessagePackage> task = Task.Run(() => Exchange(host, port, request, timeoutMs));
            while (!task.IsCompleted)
            {
                yield return null;
            }
            if (task.Status == TaskStatus.RanToCompletion)
            {
                HandleReply(info, task.Result.message[0]);
                yield break;
            }
            CLog.LogWarning("NetworkClient: " + info.msgId + " to " + serverAddress + " failed: " + task.Exception.GetBaseException().Message);
        }
        OnRequestFailed(info);
    }

    static MessagePackage Exchange(string host, int port, byte[] request, int timeoutMs)
    {
        using (TcpClient client = new TcpClient())
        {
            if (!client.ConnectAsync(host, port).Wait(timeoutMs))
            {
                throw new TimeoutException("no connection");
            }
            client.SendTimeout = timeoutMs;
            client.ReceiveTimeout = timeoutMs;
            NetworkStream stream = client.GetStream();
            stream.Write(request, 0, request.Length);
            MessagePackage reply = (MessagePackage)s_model.DeserializeWithLengthPrefix(stream, null, typeof(MessagePackage), PrefixStyle.Fixed32BigEndian, 0);
            if (reply == null || reply.message.Count == 0)
            {
                throw new IOException("no reply");
            }
            return reply;
        }
    }

    void HandleReply(RequestInfo info, Message reply)
    {
        CLog.Log("NetworkClient: " + info.msgId + " answered " + reply.head.messageId + " " + reply.head.errorCode);
        // EldaNor reads an empty body (a download with no data) as none.
        if (reply.body == null)
        {
            reply.body = new MessageBody();
        }
        switch (info.msgId)
        {
        case MessageId.Req_PlayerInfo_Upload:
            DataToServer.HandleCloudSaveRsp(reply.head.errorCode, reply);
            break;
        case MessageId.Req_PlayerInfo_Download:
            DataToServer.HandleServerDataDownLoad(reply);
            break;
        case MessageId.FRIEND_MESSAGE_REQ:
            UIFriendTab.HandleFriendRsp(reply);
            break;
        }
    }

    void OnRequestFailed(RequestInfo info)
    {
        Action<RequestInfo> handler;
        if (m_errorHandlers.TryGetValue(info.msgId, out handler))
        {
            handler(info);
        }
    }
}
