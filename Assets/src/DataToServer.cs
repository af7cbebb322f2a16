/*
 * Uploads the encrypted local save with a readable player summary to the server and downloads it
 * back, guarding each direction with a static lock so repeated requests are ignored until a reply
 * or an error arrives. CloudSave goes through the scene instance set in Awake, which also
 * registers one error handler for both requests. HandleCloudSaveRsp releases the upload lock, or
 * on the cheat error shows the server's data and can upload again with force. CloudLoad requests
 * the download; HandleServerDataDownLoad keeps the bytes and their CRC, rejects a newer save
 * format, and replaces the local save and exits the game once the player confirms.
 */
using UnityEngine;
using com.belnera.proto;
using System.Text;

public class DataToServer : MonoBehaviour {
    /// <summary>
    /// Set by CloudSave; cleared on success, on failure, on an upload error, or when the player
    /// declines the forced upload, and while set further CloudSave calls do nothing.
    /// </summary>
    static bool cloudSaveLock = false;
    /// <summary>
    /// Set by CloudLoad; cleared as soon as a download reply is handled or a download error is
    /// reported.
    /// </summary>
    static bool cloudLoadLock = false;
    /// <summary>
    /// Downloaded bytes and their CRC are kept here between HandleServerDataDownLoad and
    /// DownloadCallback, so the confirmed data can be written after the prompt closes.
    /// </summary>
    static byte[] m_downloadDatas = null;
    static uint m_downloadDatasCRC = 0;

    /// <summary>
    /// Sends the encrypted save together with stage, monster id and the three currencies as unit
    /// strings; force is true only on the re-upload after the player accepts the cheat prompt.
    /// </summary>
    public static void UploadDataToServer(bool force = false)
    {
        MessageBody body = new MessageBody();
        body.encryptedData = LoadSaveModule.LSMgr.EncDatas;
        MsgPlayerInfo info = new MsgPlayerInfo();
        info.stage = PlayerDataMgr.Instance.currentStage;
        info.aniformId = PlayerDataMgr.Instance.MonsterId;
        info.softCurrency = GameParse.UnitStringFromDouble(GameEconomic.SoftCurrency);
        info.hardCurrency = GameParse.UnitStringFromDouble(GameEconomic.HardCurrency);
        info.chip = GameParse.UnitStringFromDouble(GameEconomic.DNA);
        // Local time in text form; this is the value shown back to the player in the cloud
        // prompts.
        info.saveTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        info.forceUpload = force;
        body.playerInfo = info;
        NetworkClient.RequestServer(MessageId.Req_PlayerInfo_Upload, body, BusyIndicator.Mode.None, 2, 10f, false);
    }

    public static void DownloadDatas()
    {
        NetworkClient.RequestServer(MessageId.Req_PlayerInfo_Download);
    }

    public static void HandleServerDataDownLoad(Message msg)
    {
        // Released first, so every exit path, including both early returns, lets the player try
        // again.
        cloudLoadLock = false;
        MsgPlayerInfo info = msg.body.playerInfo;
        // A null playerInfo is treated as no save on the server, and nothing is stored.
        if (info == null)
        {
            MessageBox.Show(Localization.Get("CloudNoDataOnServer"));
            return;
        }

        m_downloadDatas = msg.body.encryptedData;
        // The CRC is taken from the still-encrypted bytes and passed along with them to
        // UpdateSavedData.
        m_downloadDatasCRC = CRC32.Crc32.GetCRC32(m_downloadDatas);
        if (!CheckDownloadDataVersion())
        {
            MessageBox.Show(Localization.Get("CloudLoadVersionError"));
            return;
        }

        StringBuilder content = new StringBuilder();
        content.Append(Localization.Get("CloudDownloadContent")); content.Append("\n");
        content.Append(Localization.Get("CloudSaveTime") + info.saveTime + "\n");
        content.Append(Localization.Get("CloudStage") + info.stage + "\n");
        content.Append(Localization.Get("CloudSoftCurrency") + info.softCurrency + "\n");
        content.Append(Localization.Get("CloudHardCurrency") + info.hardCurrency + "\n");
        content.Append(Localization.Get("CloudChip") + info.chip + "\n");
        content.Append(Localization.Get("CloudRestartContent"));
        // Nothing changes locally until the player answers; the answer goes to DownloadCallback.
        MessageBox.Prompt(Localization.Get("CloudDownloadTitle"), content.ToString(), DownloadCallback, NGUIText.Alignment.Left, true);
    }

    /// <summary>
    /// Decrypts the downloaded bytes with the player's key and reads the leading 32-bit integer as
    /// the format version; with dataFormat 3, a saved version 4 fails while 3 or lower passes.
    /// </summary>
    static bool CheckDownloadDataVersion()
    {
        byte[] DecDatas = EncDec.Decrypt(m_downloadDatas, PlayerDataMgr.Instance.EncKey);
        System.IO.MemoryStream ms = new System.IO.MemoryStream(DecDatas);
        System.IO.BinaryReader reader = new System.IO.BinaryReader(ms);
        int ver = reader.ReadInt32();
        if (ver > LoadSaveModule.Instance.dataFormat)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// On confirmation the local save is overwritten with the cloud bytes and the game exits.
    /// </summary>
    static void DownloadCallback(bool val)
    {
        if (val)
        {
            LoadSaveModule.LSMgr.UpdateSavedData(m_downloadDatasCRC, m_downloadDatas);
            GameCore.Instance.Exit();
        }
    }

    /// <summary>
    /// Uploads through the scene instance, so Awake must have run or Instance is null.
    /// </summary>
    public static void CloudSave()
    {
        if (cloudSaveLock)
        {
            return;
        }
        cloudSaveLock = true;
        Instance.ForceToSync();
    }

    public static void CloudLoad()
    {
        if (cloudLoadLock)
        {
            return;
        }
        cloudLoadLock = true;
        DownloadDatas();
    }

    //--------------------------------------------------------------
    static DataToServer s_instance = null;

    /// <summary>
    /// Both requests share one error handler, which tells them apart by msgId.
    /// </summary>
    void Awake()
    {
        s_instance = this;
        NetworkClient.Instance.RegisterErrorHandler(MessageId.Req_PlayerInfo_Upload, HandleDataUploadError);
        NetworkClient.Instance.RegisterErrorHandler(MessageId.Req_PlayerInfo_Download, HandleDataUploadError);
    }

    public static DataToServer Instance
    {
        get { return s_instance; }
    }

    public void ForceToSync()
    {
        UploadDataToServer();
    }

    /// <summary>
    /// On the cheat error the lock stays set while the prompt is open, until
    /// CloudSavePromptCallback either uploads again or releases it.
    /// </summary>
    public static void HandleCloudSaveRsp(ErrorCode errCode, Message msg)
    {
        if (errCode == ErrorCode.Success)
        {
            cloudSaveLock = false;
            MessageBox.Show(Localization.Get("CloudSaveSuccess"));
        }
        else if (errCode == ErrorCode.Failure_PlayerInfo_Upload_Cheat)
        {
            //show cloud data and let the player decide whether to upload anyway.
            MsgPlayerInfo info = msg.body.playerInfo;
            StringBuilder content = new StringBuilder();
            content.Append(Localization.Get("CloudSaveContent")); content.Append("\n");
            content.Append(Localization.Get("CloudSaveTime") + info.saveTime + "\n");
            content.Append(Localization.Get("CloudStage") + info.stage + "\n");
            content.Append(Localization.Get("CloudSoftCurrency") + info.softCurrency + "\n");
            content.Append(Localization.Get("CloudHardCurrency") + info.hardCurrency + "\n");
            content.Append(Localization.Get("CloudChip") + info.chip + "\n");
            content.Append(Localization.Get("CloudSaveContent2") + "\n");
            MessageBox.Prompt(Localization.Get("CloudSaveTitle"), content.ToString(), CloudSavePromptCallback, NGUIText.Alignment.Left, true);
        }
        else
        {
            cloudSaveLock = false;
            MessageBox.Show(Localization.Get("CloudSaveFailed"));
        }
    }

    /// <summary>
    /// Accepting keeps the lock and sends a forced upload; declining releases the lock.
    /// </summary>
    static void CloudSavePromptCallback(bool val)
    {
        if (val)
        {
            UploadDataToServer(true);
        }
        else
        {
            cloudSaveLock = false;
        }
    }

    /// <summary>
    /// Clears only the lock of the failed request, then shows a generic network error.
    /// </summary>
    void HandleDataUploadError(NetworkClient.RequestInfo info)
    {
        if (info.msgId == MessageId.Req_PlayerInfo_Upload)
        {
            cloudSaveLock = false;
        }
        if (info.msgId == MessageId.Req_PlayerInfo_Download)
        {
            cloudLoadLock = false;
        }
        MessageBox.Show(Localization.Get("NetworkError"));
    }
}
