// Stand-in for the game's server: on 127.0.0.1 it answers the game's MessagePackages (EldaNor, a
// 4-byte big-endian length in front, one request and one answer a connection).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ProtoBuf;
using com.belnera.proto;

/// <summary>
/// Keeps each user's last upload (save and summary) and answers a download with it, or with no
/// data; refuses an upload behind the kept stage unless forced (the cheat reply, with the kept
/// summary); takes feedback; answers a friend request with the friends it was given.
/// </summary>
public class GameServer
{
    public class Player
    {
        public byte[] save;
        public MsgPlayerInfo info;
    }

    static readonly EldaNor s_model = new EldaNor();
    readonly TcpListener m_listener;
    Thread m_thread;

    // By user id; lock it to read it while the server runs.
    public readonly Dictionary<string, Player> Players = new Dictionary<string, Player>();
    public readonly List<GpFeedbackReq> Feedbacks = new List<GpFeedbackReq>();
    public readonly List<FriendInfo> Friends = new List<FriendInfo>();
    public int Answered;

    /// <summary>Port 0 takes a free one (see Port).</summary>
    public GameServer(int port)
    {
        m_listener = new TcpListener(IPAddress.Loopback, port);
    }

    public int Port
    {
        get { return ((IPEndPoint)m_listener.LocalEndpoint).Port; }
    }

    public void Start()
    {
        m_listener.Start();
        m_thread = new Thread(Serve);
        m_thread.IsBackground = true;
        m_thread.Start();
    }

    public void Stop()
    {
        m_listener.Stop();
        m_thread.Join();
    }

    void Serve()
    {
        while (true)
        {
            TcpClient client;
            try
            {
                client = m_listener.AcceptTcpClient();
            }
            catch (Exception e) when (e is SocketException || e is InvalidOperationException)
            {
                return;   // stopped
            }
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    MessagePackage request = (MessagePackage)s_model.DeserializeWithLengthPrefix(stream, null, typeof(MessagePackage), PrefixStyle.Fixed32BigEndian, 0);
                    MessagePackage reply = new MessagePackage();
                    lock (Players)
                    {
                        reply.message.Add(Answer(request.message[0]));
                    }
                    s_model.SerializeWithLengthPrefix(stream, reply, typeof(MessagePackage), PrefixStyle.Fixed32BigEndian, 0);
                    Interlocked.Increment(ref Answered);
                }
                catch (Exception e) when (e is IOException || e is ProtoException || e is NullReferenceException || e is ArgumentException)
                {
                    Console.WriteLine("server: bad request: " + e.Message);
                }
            }
        }
    }

    Message Answer(Message request)
    {
        Message reply = new Message();
        reply.head = new MessageHead();
        reply.head.errorCode = ErrorCode.NoError;
        reply.body = new MessageBody();
        string user = request.head.userId;
        Player player;
        Players.TryGetValue(user, out player);
        switch (request.head.messageId)
        {
        case MessageId.Req_PlayerInfo_Upload:
            reply.head.messageId = MessageId.SAVE_RSP;
            MsgPlayerInfo info = request.body.playerInfo;
            if (player != null && player.info.stage > info.stage && !info.forceUpload)
            {
                reply.head.errorCode = ErrorCode.Failure_PlayerInfo_Upload_Cheat;
                reply.body.playerInfo = player.info;
            }
            else
            {
                player = new Player();
                player.save = request.body.encryptedData;
                player.info = info;
                Players[user] = player;
            }
            Console.WriteLine("server: upload from " + user + ", stage " + info.stage + ": " + reply.head.errorCode);
            break;
        case MessageId.Req_PlayerInfo_Download:
            reply.head.messageId = MessageId.Req_PlayerInfo_Download;
            if (player != null)
            {
                reply.body.playerInfo = player.info;
                reply.body.encryptedData = player.save;
            }
            Console.WriteLine("server: download for " + user + ": " + (player != null ? "stage " + player.info.stage : "no data"));
            break;
        case MessageId.MSG_FEEDBACK_REQ:
            reply.head.messageId = MessageId.FEEDBACK_RSP;
            Feedbacks.Add(request.body.gpFeedbackReq);
            Console.WriteLine("server: feedback from " + user + ": " + request.body.gpFeedbackReq.subject + ": " + request.body.gpFeedbackReq.content);
            break;
        case MessageId.FRIEND_MESSAGE_REQ:
            reply.head.messageId = MessageId.FRIEND_MESSAGE_RSP;
            reply.body.friendRsp = new FriendRsp();
            reply.body.friendRsp.friends.AddRange(Friends);
            Console.WriteLine("server: " + Friends.Count + " friends for " + user);
            break;
        default:
            reply.head.messageId = request.head.messageId;
            reply.head.errorCode = ErrorCode.Invalidrequest;
            break;
        }
        return reply;
    }

    /// <summary>
    /// GameServer --port N [--friend name,socialId,stage,aniformId,activeSeconds]...
    /// </summary>
    public static int Main(string[] args)
    {
        int port = -1;
        List<FriendInfo> friends = new List<FriendInfo>();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--port")
            {
                port = int.Parse(args[i + 1]);
            }
            else if (args[i] == "--friend")
            {
                string[] f = args[i + 1].Split(',');
                FriendInfo friend = new FriendInfo();
                friend.name = f[0];
                friend.socialId = f[1];
                friend.socialType = SocialType.Facebook;
                friend.stage = int.Parse(f[2]);
                friend.aniformId = f[3];
                friend.leftActiveTime = int.Parse(f[4]);
                friends.Add(friend);
            }
        }
        if (port < 0)
        {
            Console.Error.WriteLine("usage: GameServer --port N [--friend name,socialId,stage,aniformId,activeSeconds]...");
            return 2;
        }
        GameServer server = new GameServer(port);
        server.Friends.AddRange(friends);
        server.Start();
        Console.WriteLine("server: listening on 127.0.0.1:" + server.Port);
        Thread.Sleep(Timeout.Infinite);
        return 0;
    }
}
