/*
 * Runs the game against a GameServer inside the test process, bound to a free loopback port, with
 * NetworkClient pointed at it. DataToServer's private static lock flags are read by reflection to
 * know when a request has its answer. The facts cover cloud save and load, the prompt that keeps
 * the server copy, a refused download of a newer format, requests with no server, the rating and
 * feedback screens, and friends. Each fact stops its server in finally, and static event handlers
 * are removed there too.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using com.belnera.proto;
using UnityEngine;
using Xunit;

/// <summary>
/// The game against the server stand-in, which each test starts on a free loopback port.
/// </summary>
public class ServerTests
{
    static GameServer StartServer()
    {
        // Port 0 lets the system pick a free port; server.Port reads back the port that was
        // chosen.
        GameServer server = new GameServer(0);
        server.Start();
        return server;
    }

    static void PointAt(int port)
    {
        NetworkClient.Instance.serverAddress = "127.0.0.1:" + port;
    }

    /// <summary>
    /// Two extra frames run after the condition holds, so the asserts that follow come after the
    /// work that follows the answer.
    /// </summary>
    static void Until(Func<bool> done)
    {
        GameRun.Until(done);
        GameRun.Frames(2);
    }

    static GameServer.Player Stored(GameServer server)
    {
        // Reads under the same lock the facts take when they write records, so a read never
        // overlaps those writes.
        lock (server.Players)
        {
            GameServer.Player player;
            // TryGetValue leaves null when the user has no record; one fact waits for that to
            // become non-null.
            server.Players.TryGetValue(PlayerDataMgr.Instance.UserId, out player);
            return player;
        }
    }

    // DataToServer's cloudSaveLock / cloudLoadLock: set while a request waits for its answer.
    static bool Locked(string name)
    {
        // The flags are static, so the reflected field is read with a null target.
        return (bool)typeof(DataToServer).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
    }

    // The prompt's OK, as the player presses it: its callback runs once the dialog has closed.
    static void PressOk()
    {
        // Ten frames let the dialog close and its callback run before the caller asserts.
        GameRun.Press(ScreenFactory.Instance.LoadElement(UIObjects.UIScreen.DialogMessage).transform, "Buttons/ButtonOK");
        GameRun.Frames(10);
    }

    static byte[] SaveFileBytes()
    {
        return File.ReadAllBytes(LoadSaveMgr.GetFilePath(LoadSaveModule.Instance.fileName));
    }

    /// <summary>
    /// Builds a server record holding the given save bytes and a player info with the given stage
    /// and a fixed save time.
    /// </summary>
    static GameServer.Player Summary(int stage, byte[] save)
    {
        GameServer.Player player = new GameServer.Player();
        player.save = save;
        player.info = new MsgPlayerInfo();
        player.info.stage = stage;
        player.info.saveTime = "2020-01-01 00:00:00";
        return player;
    }

    /// <summary>
    /// A fresh game uploads its stage, aniform and credits. A second fresh folder then loads that
    /// save, writes it only after OK and asks the engine to quit. Starting that folder again brings
    /// back stage 4 and the credits.
    /// </summary>
    [Fact]
    public void ANewGamesCloudSaveIsBroughtBackByASecondGamesCloudLoad()
    {
        GameServer server = StartServer();
        try
        {
            GameRun.Start(GameRun.NewFolder());
            PointAt(server.Port);
            // Within the first autosave interval: nothing is saved on the device yet.
            Assert.False(File.Exists(LoadSaveMgr.GetFilePath(LoadSaveModule.Instance.fileName)));
            PlayerDataMgr.Instance.currentStage = 4;
            GameEconomic.AddSoftCurrency(5000);
            double credits = GameEconomic.SoftCurrency;
            DataToServer.CloudSave();
            // The lock is cleared once the save request has its answer.
            Until(() => !Locked("cloudSaveLock"));
            GameServer.Player stored = Stored(server);
            Assert.Equal(4, stored.info.stage);
            Assert.Equal(PlayerDataMgr.Instance.MonsterId, stored.info.aniformId);
            // The server holds credits as the unit string from GameParse.UnitStringFromDouble, not
            // as a double.
            Assert.Equal(GameParse.UnitStringFromDouble(credits), stored.info.softCurrency);

            // A second game on this device (a new install) takes the save and restarts.
            string persist = GameRun.NewFolder();
            GameRun.Start(persist);
            PointAt(server.Port);
            DataToServer.CloudLoad();
            Until(() => !Locked("cloudLoadLock"));
            // Written only once the player accepts.
            Assert.False(File.Exists(LoadSaveMgr.GetFilePath(LoadSaveModule.Instance.fileName)));
            PressOk();
            // After OK the game asks to quit; the next start on the same folder reads the
            // downloaded save.
            Assert.True(Engine.QuitRequested);
            Assert.Empty(Engine.Exceptions);

            GameRun.Start(persist);
            Assert.Equal(4, PlayerDataMgr.Instance.currentStage);
            Assert.Equal(credits, GameEconomic.SoftCurrency);
        }
        finally
        {
            server.Stop();
        }
    }

    /// <summary>
    /// A server record ten stages ahead makes CloudSave ask the player instead of uploading. The
    /// lock holds and the server copy stays until OK forces the upload, which replaces the save and
    /// sets forceUpload.
    /// </summary>
    [Fact]
    public void ACheatReplyKeepsTheServerCopyUntilThePlayerForcesTheUpload()
    {
        GameServer server = StartServer();
        int dialogs = 0;
        // Only DialogMessage pops are counted. onPopUpScreen is static, so the handler is removed
        // in finally.
        Action<UIObjects.UIScreen> onPopUp = screen => dialogs += screen == UIObjects.UIScreen.DialogMessage ? 1 : 0;
        TUIScreenMgr.onPopUpScreen += onPopUp;
        try
        {
            GameRun.Start();
            PointAt(server.Port);
            lock (server.Players)
            {
                // The single byte marks the server copy, so the fact can see whether the upload
                // replaced it.
                server.Players[PlayerDataMgr.Instance.UserId] = Summary(PlayerDataMgr.Instance.currentStage + 10, new byte[] { 1 });
            }
            DataToServer.CloudSave();
            Until(() => dialogs == 1);
            // A prompt, not a result: the lock holds until the player decides.
            Assert.True(Locked("cloudSaveLock"));
            Assert.Equal(new byte[] { 1 }, Stored(server).save);

            PressOk();
            Until(() => !Locked("cloudSaveLock"));
            Assert.NotEqual(new byte[] { 1 }, Stored(server).save);
            Assert.True(Stored(server).info.forceUpload);
            Assert.Empty(Engine.Exceptions);
        }
        finally
        {
            TUIScreenMgr.onPopUpScreen -= onPopUp;
            server.Stop();
        }
    }

    [Fact]
    public void ADownloadOfANewerFormatIsNotWritten()
    {
        GameServer server = StartServer();
        try
        {
            GameRun.Start();
            PointAt(server.Port);
            LoadSaveModule.Instance.Save();
            byte[] before = SaveFileBytes();
            // The fake download encrypts only dataFormat + 1 with the player's key; its first
            // decrypted int is newer than the game's format.
            byte[] newer = EncDec.Encrypt(BitConverter.GetBytes(LoadSaveModule.Instance.dataFormat + 1), PlayerDataMgr.Instance.EncKey);
            lock (server.Players)
            {
                server.Players[PlayerDataMgr.Instance.UserId] = Summary(1, newer);
            }
            DataToServer.CloudLoad();
            Until(() => !Locked("cloudLoadLock"));
            // The local file must stay byte-for-byte as it was before the load.
            Assert.Equal(before, SaveFileBytes());
            Assert.Empty(Engine.Exceptions);
        }
        finally
        {
            server.Stop();
        }
    }

    /// <summary>
    /// Requests fail both with an empty server address and with a port where nothing listens. After
    /// each failure the lock clears, so once a server is running the same calls reach it.
    /// </summary>
    [Fact]
    public void WithNoServerTheRequestsFailAndCanBeMadeAgain()
    {
        GameRun.Start();
        // The setting ships empty.
        DataToServer.CloudLoad();
        Until(() => !Locked("cloudLoadLock"));

        // A server that is not running.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        // Port 0 gets a free port from the system; stopping the listener right away leaves nothing
        // listening on it.
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        PointAt(port);
        DataToServer.CloudSave();
        Until(() => !Locked("cloudSaveLock"));

        // The next requests reach a server once there is one.
        GameServer server = StartServer();
        try
        {
            PointAt(server.Port);
            // Nothing uploaded yet: the answer has no data.
            DataToServer.CloudLoad();
            // Answered being 1 shows that the load reached this server; the earlier requests never
            // got to it.
            Until(() => server.Answered == 1 && !Locked("cloudLoadLock"));
            DataToServer.CloudSave();
            // Stored returns null until the upload has reached the server.
            Until(() => Stored(server) != null);
            Assert.Empty(Engine.Exceptions);
        }
        finally
        {
            server.Stop();
        }
    }

    static GameObject Shown(UIObjects.UIScreen screen)
    {
        return ScreenFactory.Instance.LoadElement(screen);
    }

    /// <summary>
    /// At AppRateStage, a tab click shows the rating screen and its mail button opens feedback. An
    /// empty message is refused with the FeedBack_Warning text. A filled one returns to Main and
    /// reaches the server with the user id and GameCore.Version. A later tab click does not ask
    /// again.
    /// </summary>
    [Fact]
    public void AtTheRatingStageATabAsksOnceForARatingWhoseMailSendsFeedbackToTheServer()
    {
        GameServer server = StartServer();
        try
        {
            GameRun.Start();
            PointAt(server.Port);
            PlayerDataMgr.Instance.currentStage = ChaosModule.commonParamCfg.GetInt("AppRateStage");
            // SendMessage calls the tab's OnClick handler directly, without a real press.
            GameObject.Find("Tabs/ButtonHero").SendMessage("OnClick");
            Assert.Equal(UIObjects.UIScreen.ScreenAppRate, TUIScreenMgr.Instance.GetCurrentScreen());
            GameRun.Press("ScreenAppRate/ButtonWriteEmail");
            Assert.Equal(UIObjects.UIScreen.ScreenFeedBack, TUIScreenMgr.Instance.GetCurrentScreen());

            // An empty message is refused with a message box.
            UIFeedBack feedback = Shown(UIObjects.UIScreen.ScreenFeedBack).GetComponent<UIFeedBack>();
            GameRun.Press(feedback, "ButtonSend");
            Assert.Equal(Localization.Get("FeedBack_Warning"), Shown(UIObjects.UIScreen.DialogMessage).GetComponent<DialogMessage>().labelMessage.text);
            PressOk();
            Assert.Equal(UIObjects.UIScreen.ScreenFeedBack, TUIScreenMgr.Instance.GetCurrentScreen());

            feedback.inputMessage.value = "the boss is too strong";
            feedback.inputEmail.value = "player@example.com";
            GameRun.Press(feedback, "ButtonSend");
            Assert.Equal(UIObjects.UIScreen.Main, TUIScreenMgr.Instance.GetCurrentScreen());
            Until(() => server.Feedbacks.Count > 0);
            GpFeedbackReq sent = server.Feedbacks[0];
            Assert.Equal("the boss is too strong", sent.content);
            Assert.Equal("player@example.com", sent.email);
            Assert.Equal(PlayerDataMgr.Instance.UserId, sent.userName);
            Assert.Equal(GameCore.Version, sent.version);

            // Another tab click at the same stage stays on Main: the rating screen is not shown
            // again.
            GameObject.Find("Tabs/ButtonShop").SendMessage("OnClick");
            Assert.Equal(UIObjects.UIScreen.Main, TUIScreenMgr.Instance.GetCurrentScreen());
        }
        finally
        {
            server.Stop();
        }
    }

    /// <summary>
    /// leftActiveTime is the number of seconds the friend stays active; socialId is the name with a
    /// prefix, which the tab uses in its row names.
    /// </summary>
    static FriendInfo Friend(string name, int stage, string aniformId, int activeSeconds)
    {
        FriendInfo friend = new FriendInfo();
        friend.name = name;
        friend.socialId = "fb-" + name;
        friend.socialType = SocialType.Facebook;
        friend.stage = stage;
        friend.aniformId = aniformId;
        friend.leftActiveTime = activeSeconds;
        return friend;
    }

    // The friend tab's button shows from its stage; UIFriendTrigger asks 3 s after the tab shows.
    static void OpenFriendTab()
    {
        PlayerDataMgr.Instance.currentStage = ChaosModule.commonParamCfg.GetInt("FriendTabHideStage");
        // OnStageChanged makes the tab's button react to the new stage before it is clicked.
        FightMgr.OnStageChanged();
        GameObject.Find("Tabs/ButtonFriend").SendMessage("OnClick");
    }

    // No friend for the next test's start.
    static void NoFriends()
    {
        Message none = new Message();
        none.body = new MessageBody();
        none.body.friendRsp = new FriendRsp();
        // An empty FriendRsp goes through the same handler, which clears the friend state left in
        // statics.
        UIFriendTab.HandleFriendRsp(none);
    }

    /// <summary>
    /// One friend that stays active for 2 s multiplies the tap damage by 1 plus GetFriendBonus(1).
    /// Once it goes idle, activeFriendCount is 0 and the damage is back to its value without
    /// friends.
    /// </summary>
    [Fact]
    public void AnActiveFriendRaisesTheTapDamageUntilIdle()
    {
        GameServer server = StartServer();
        server.Friends.Add(Friend("active", 20, "110", 2));
        // The count stays at -1 until OnFriendReceived fires; finally clears friends only if a
        // response arrived.
        int received = -1;
        Action<int> onReceived = count => received = count;
        UIFriendTab.OnFriendReceived += onReceived;
        try
        {
            GameRun.Start();
            PointAt(server.Port);
            double alone = FightMgr.Instance.player.ActiveDamage;
            OpenFriendTab();
            Until(() => received >= 0);
            // The comparison allows for floating point rounding, to 9 decimal places.
            Assert.Equal(alone * (1 + Formular.GetFriendBonus(1)), FightMgr.Instance.player.ActiveDamage, 9);

            // The friend goes idle after its 2 s.
            GameRun.Frames(70);
            Assert.Equal(0, PlayerDataMgr.Instance.activeFriendCount);
            Assert.Equal(alone, FightMgr.Instance.player.ActiveDamage);
            Assert.Empty(Engine.Exceptions);
        }
        finally
        {
            UIFriendTab.OnFriendReceived -= onReceived;
            if (received >= 0)
                NoFriends();
            server.Stop();
        }
    }

    /// <summary>
    /// Of three friends, the one with 0 s is idle and the two with 300 s are active. The tab
    /// receives all three and lists rows named with A or I, and the first active friend's aniform
    /// is used for the assist. Pressing assist uses up the friend kept on this device, and the jump
    /// clips end the assist.
    /// </summary>
    [Fact]
    public void FriendsArriveOnTheFriendTabAndTheActiveOneAssistsInTheFight()
    {
        GameServer server = StartServer();
        server.Friends.Add(Friend("idle", 40, "120", 0));
        server.Friends.Add(Friend("active", 20, "110", 300));
        server.Friends.Add(Friend("active2", 10, "120", 300));
        int received = -1;
        Action<int> onReceived = count => received = count;
        UIFriendTab.OnFriendReceived += onReceived;
        try
        {
            GameRun.Start();
            PointAt(server.Port);
            GameRun.Frames(1);
            // Unity's GameObject.Find skips inactive objects, so the null shows the friend button
            // is hidden below its stage.
            Assert.Null(GameObject.Find("Tabs/ButtonFriend"));
            OpenFriendTab();
            Until(() => received >= 0);

            Assert.Equal(3, received);
            Assert.Equal(2, PlayerDataMgr.Instance.activeFriendCount);
            Assert.Equal("110", UIFriendTab.FriendAniformId);
            // Facebook never signs in.
            Assert.False(UIFriendTab.s_friendConnected);
            Assert.Equal("active", GameObject.Find("FriendTab/Grid/A_9980_fb-active/friendName").GetComponent<UILabel>().text);
            Assert.Equal("Idle", GameObject.Find("FriendTab/Grid/I_9960_fb-idle/friendState").GetComponent<UILabel>().text);
            // The friend stage shows the active friend's aniform, named by its id.
            Assert.Equal("110", FightStageModule.Instance.friendStageMgr.friend.name);

            GameRun.Press("ButtonFriendAssist");
            Assert.True(FightMgr.IsFriendAssisting());
            // The assist uses up the friend kept on this device, not the one in play.
            Assert.False(PlayerPrefs.HasKey(UIFriendTab.KEY_LOCAL_FRIEND_ASSIST_ID));
            Assert.Equal("110", UIFriendTab.FriendAniformId);

            // The jump clips' events end the assist.
            GameRun.Until(() => !FightMgr.IsFriendAssisting());
            Assert.Empty(Engine.Exceptions);
        }
        finally
        {
            UIFriendTab.OnFriendReceived -= onReceived;
            if (received >= 0)
                NoFriends();
            server.Stop();
        }
    }
}
