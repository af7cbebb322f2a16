/*
 * Downloads an Android package on a background thread into a Download folder under the persistent
 * data path, then hands it to a static Java InstallApk method. DownloadRequeset must run first: it
 * stores the URL, file name, expected CRC and callback, and reloads the saved completion flag.
 * Check then either offers install, offers resume or lets a fresh download be offered, and
 * confirming a prompt starts the thread. A partial file is resumed with an HTTP range request, and
 * its CRC32 is seeded from the bytes already on disk. All state is static and shared between
 * threads: the download thread sets flags, and Update on the main thread polls them to save and
 * install exactly once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Net;
using System;



public class ApkDownloader : MonoBehaviour
{
	private const string DOWNLOAD_APK_FINISHED = "download_apk_finished";

	private static string destinationPath = Application.persistentDataPath + "/Download/";
	private static string sourceURL;
	private static string apkName;
	/// <summary>
	/// Expected CRC from the server; zero means no check, because InstallApk only verifies when
	/// this is positive.
	/// </summary>
	private static long s_crcCode = 0L;
	

	private static System.Action downloadCallBack;
	private static bool s_crcSuccess = false;
	/// <summary>
	/// Set after a CRC mismatch deletes the download, so the next DownloadRequeset shows the CRC
	/// failure text instead of the version prompt.
	/// </summary>
	private static bool s_crcReDownLoad = false;

	private static bool m_forceUpdate;
	/// <summary>
	/// Raised by the download thread once streaming begins, and cleared by Update so that install
	/// runs only once.
	/// </summary>
	private static bool m_existNewVerson = false;
	private static state m_updateApkState = state.none;
	private static System.Threading.Thread m_downloadThread;

	/// <summary>
	/// Fraction from 0 to 1, written by the download thread; during a resume it first tracks
	/// re-hashing of the bytes already on disk.
	/// </summary>
	private static float m_downloadProgress = 0.0f;

	//判断是否已经下载完
	private static bool m_downloadComplete = false;

	//获取文件的全路径
	private static string getFullPath { get { return destinationPath + apkName; } }
	//获取apk下载状态
	public static state updateApkState { get { return m_updateApkState; } }
	//获取下载进度
	public static float downloadProgress { get { return m_downloadProgress; } }

	public static bool downloadComplete
	{
		get
		{
			return m_downloadComplete;
		}
		set
		{
			if (m_downloadComplete == value)
				return;
			m_downloadComplete = value;
		}
	}

	/// <summary>
	/// Waits until a download started in this session has also finished, then saves the completion
	/// flag and installs.
	/// </summary>
	void Update()
	{
		if (!m_existNewVerson)
			return;

		if (!m_downloadComplete)
			return;

		m_existNewVerson = false;
		Save();
		InstallApk();
	}

	/// <summary>
	/// Removes every file in the download folder, not just the package; a missing or empty folder
	/// is a no-op, and errors are logged instead of thrown.
	/// </summary>
	public static void DeleteApk()
	{
		string path = destinationPath;

		try
		{
			if (!Directory.Exists(path))
				return;

			string[] files = Directory.GetFiles(path);
			if (files == null || files.Length == 0)
				return;

			foreach (string f in files)
				File.Delete(f);
		}
		catch (Exception e)
		{
			CLog.LogError("delete " + path + " failed : " + e.Message);
		}
	}

	public static void DownloadRequeset(string url, string serverVersion, bool force, System.Action callBack, string crcCode)
	{
		if (!string.IsNullOrEmpty(crcCode))
		{
			// long.Parse throws on non-numeric text; an empty code keeps the previous expected
			// value.
			s_crcCode = long.Parse(crcCode);
		}
		Load();

		downloadCallBack = callBack;
		m_forceUpdate = force;

		if (string.IsNullOrEmpty(url))
			return;

		m_updateApkState = state.ready;
		string[] str = url.Split('/');
		sourceURL = url;
		// The file name is the last URL segment, e.g. a URL ending in /files/game.apk gives
		// game.apk.
		apkName = str[str.Length - 1];

		// Check returns false when it has already handled an existing file by offering install or
		// resume.
		if (!Check(serverVersion))
			return;

		if (force)
		{
			string content = string.Format(Localization.Localize("Download_APKMsg"), serverVersion);
			if (s_crcReDownLoad)
			{
				content = Localization.Localize("Download_CrcFail");
			}
			MessageBox.Show(content, string.Empty, new System.Action(ForceApk));
		}
		else
		{
			string content = string.Format(Localization.Localize("Download_APKPrompt"), serverVersion);
			if (s_crcReDownLoad)
			{
				content = Localization.Localize("Download_CrcFail");
			}
		}
	}

	/// <summary>
	/// With a finished flag and the file present, it moves to loadingFinished and, when forced,
	/// offers install. With a non-empty partial file, a forced update offers a resume through
	/// ForceApk. It returns true only when no usable file exists, even if the saved flag claims
	/// completion.
	/// </summary>
	static bool Check(string serverVersion)
	{
		bool fileExists = File.Exists(getFullPath);
		if (m_downloadComplete && fileExists && m_forceUpdate)
		{
			m_updateApkState = state.loadingFinished;
			string content = string.Format(Localization.Localize("Download_APKInstallMsg"), serverVersion);
			MessageBox.Show(content, string.Empty, new System.Action(MessageBoxCallBack));
			return false;
		}
		else if (m_downloadComplete && fileExists && !m_forceUpdate)
		{
			m_updateApkState = state.loadingFinished;
			string content = string.Format(Localization.Localize("Download_APKInstallPrompt"), serverVersion);
			return false;
		}

		//如果没有下载完成 那么查询是否有下载到SD文件 有的话继续下载没有返回true
		long totalByte = 0;
		if (fileExists)
		{
			//获取已经下载文件的大小
			FileInfo fileInfo = new FileInfo(getFullPath);
			totalByte = fileInfo.Length;
		}

		if (totalByte > 0 && !m_forceUpdate)
		{
			string content = string.Format(Localization.Localize("Download_APKContinuePrompt"), serverVersion);
			return false;
		}
		else if (totalByte > 0 && m_forceUpdate)
		{
			string content = string.Format(Localization.Localize("Download_APKContinueMsg"), serverVersion);
			MessageBox.Show(content, string.Empty, new System.Action(ForceApk));
			return false;
		}
		return true;
	}

	static void CallBack()
	{
		if (downloadCallBack != null)
		{
			downloadCallBack();
		}
	}
	/// <summary>
	/// Declining runs the caller's callback and cancels; accepting starts the download thread.
	/// </summary>
	static void UpdateApkRequestResult(bool result)
	{
		if (!result)
		{
			CallBack();
			m_updateApkState = state.cancelLoading;
			return;
		}

		CreateAndStartThread();
	}
	/// <summary>
	/// Recomputes the CRC from disk before installing, because s_crcSuccess starts false in a new
	/// session even if an earlier run verified the file.
	/// </summary>
	static void DownloadFinishedPromte(bool result)
	{
		if (!result)
		{
			CallBack();
			m_updateApkState = state.cancelLoading;
			return;
		}
		if (File.Exists(getFullPath))
		{
			long clientCrc = CRC32.Crc32.GetFileCRC32(getFullPath);
			verifyCrc(clientCrc);
		}
		InstallApk();
	}

	static void MessageBoxCallBack()
	{
		if (File.Exists(getFullPath))
		{
			long clientCrc = CRC32.Crc32.GetFileCRC32(getFullPath);
			verifyCrc(clientCrc);
		}
		InstallApk();
	}

	static void ForceApk()
	{
		CreateAndStartThread();
	}

	/// <summary>
	/// Only the latest thread is kept, so OnApplicationQuit can abort it.
	/// </summary>
	static void CreateAndStartThread()
	{
		m_downloadThread = new Thread(new ThreadStart(Start));
		m_downloadThread.Start();
	}
	/// <summary>
	/// Catches every download exception so none escapes the thread; downloadComplete stays false,
	/// so Update will not install.
	/// </summary>
	public static void Start()
	{
		try
		{
			DownloadApk();
		}
		catch (System.Exception e)
		{
			m_updateApkState = state.error;
			CLog.LogError("Download APK Error :" + e.Message + "; Stack :" + e.StackTrace);
		}
	}
	static bool DownloadApk()
	{
		if (sourceURL == null || string.IsNullOrEmpty(sourceURL))
		{
			m_updateApkState = state.cancelInstall;
			return false;
		}

		m_updateApkState = state.loading;

		long bufSize = 1048576;
		long totalByte = 0;
		long startPoint = 0;

		if (!Directory.Exists(destinationPath))
			Directory.CreateDirectory(destinationPath);

		//如果文件存在
		if (File.Exists(getFullPath))
		{
			//获取已经下载文件的大小
			FileInfo fileInfo = new FileInfo(getFullPath);
			startPoint = fileInfo.Length;
		}
		else
		{
			// Clears a stale saved completion flag when the file is gone.
			downloadComplete = false;
		}
		//是否下载完成
		if (downloadComplete)
			return true;

		HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(sourceURL);
		// The range starts at the bytes already saved, so the server sends only the remainder.
		httpWebRequest.AddRange((int)startPoint);
		System.Net.HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
		// ContentLength counts only the remaining bytes. For example, startPoint 10,000,000 and
		// ContentLength 30,000,000 give a total of 40,000,000; after 5,000,000 more bytes,
		// progress is 15,000,000/40,000,000 = 0.375.
		totalByte = httpWebResponse.ContentLength;
		Stream netStream = httpWebResponse.GetResponseStream();
		FileStream fileStream;
		CRC32.Crc32 crcVerify = new CRC32.Crc32();
		if (startPoint > 0)
		{
			// Hashes the existing bytes first, so the final CRC covers the whole file and not just
			// the appended part.
			InitCrcByStream(crcVerify, getFullPath, totalByte + startPoint);
			fileStream = new FileStream(getFullPath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
		}
		else
		{
			fileStream = new FileStream(getFullPath, FileMode.Create, System.IO.FileAccess.Write, FileShare.ReadWrite);
		}

		byte[] buffer = new byte[bufSize];
		int r;
		long readCount = startPoint;
		m_existNewVerson = true;
		// Keeps Update from installing mid-download after m_existNewVerson is raised.
		downloadComplete = false;

		while ((r = netStream.Read(buffer, 0, buffer.Length)) > 0)
		{
			fileStream.Write(buffer, 0, r);
			readCount += r;
			m_downloadProgress = readCount / (float)(totalByte + startPoint);
			crcVerify.Update(buffer, 0, r);
		}

		// A mismatch is only logged here; InstallApk refuses later because s_crcSuccess stays
		// unset.
		verifyCrc(crcVerify.Value);
		netStream.Close();
		fileStream.Close();

		m_updateApkState = state.loadingFinished;
		// Set last so Update sees a closed, fully written file.
		downloadComplete = true;
		return true;
	}
	static void InstallApk()
	{
		try
		{
			// A failed check deletes the download and marks it for re-download instead of
			// installing.
			if (s_crcCode > 0 && !s_crcSuccess)
			{
				m_updateApkState = state.cancelInstall;
				CrcVerifyFail();
				return;
			}
			m_updateApkState = state.installing;
			object[] obj = { getFullPath };
			AndroidJavaClass cls = new AndroidJavaClass("com.belnera.SmashActivity");
			cls.CallStatic("InstallApk", obj);
		}
		catch (System.Exception e)
		{
			m_updateApkState = state.error;
			CLog.LogError("install " + destinationPath + "/" + apkName + " failed: " + e.Message);
		}
	}

	/// <summary>
	/// If the key was never saved or is not a boolean, bool.Parse throws; this is logged and the
	/// flag keeps its value.
	/// </summary>
	static void Load()
	{
		try
		{
			//从PlayerPrefs中读取已经下载完成的标志
			m_downloadComplete = bool.Parse(PlayerPrefs.GetString(DOWNLOAD_APK_FINISHED));

		}
		catch (System.Exception ex)
		{
			CLog.Log("Load download_apk_finished failed: " + ex.Message);
		}

	}

	static void Save()
	{
		// Stored as "True" or "False", which bool.Parse reads back in Load.
		PlayerPrefs.SetString(DOWNLOAD_APK_FINISHED, m_downloadComplete.ToString());
	}

	void OnDisable()
	{
		Save();
	}

	/// <summary>
	/// Stopping the thread leaves the partial file on disk, so the next run resumes it.
	/// </summary>
	void OnApplicationQuit()
	{
		if (m_downloadThread == null)
			return;

		if (m_downloadThread.IsAlive)
		{
			m_downloadThread.Abort();
		}
	}

	void OnApplicationPause(bool pause)
	{
		if (!pause)
		{
			// Resuming while still marked as installing counts as an interrupted install; a forced
			// update then exits the game, while an optional one returns control through the
			// callback.
			if (m_updateApkState != state.installing)
				return;

			// 被打断的安装变更状态
			m_updateApkState = state.cancelInstall;

			if (m_forceUpdate)
				GameCore.Instance.Exit();
			else if (downloadCallBack != null)
				downloadCallBack();
		}
	}


	/// <summary>
	/// Reads the file at getFullPath in 4096-byte chunks, feeding the CRC and moving progress up to
	/// the resume point; 10,000,000 bytes out of 40,000,000 reaches 0.25.
	/// </summary>
	static void InitCrcByStream(CRC32.Crc32 crc, string path, long totalSize)
	{
		FileStream stream = new FileStream(getFullPath, FileMode.Open, System.IO.FileAccess.Read, FileShare.Read);

		if (null == stream)
		{
			throw new ArgumentNullException("stream");
		}
		if (false == stream.CanRead)
		{
			throw new ArgumentException("stream is not readable.");
		}
		stream.Position = 0;
		int bytesReadCount = 0;
		byte[] readBuff = new byte[4096];
		int n = 0;
		while ((n = stream.Read(readBuff, 0, readBuff.Length)) != 0)
		{
			crc.Update(readBuff, 0, n);
			bytesReadCount += n;
			m_downloadProgress = bytesReadCount / (float)totalSize;
		}

		stream.Position = 0;
		stream.Close();
	}

	/// <summary>
	/// Only an exact match sets s_crcSuccess; a mismatch leaves it unchanged.
	/// </summary>
	static void verifyCrc(long clientCrc)
	{
		if (clientCrc == s_crcCode)
		{
			s_crcSuccess = true;
			return;
		}
		CLog.LogWarning("APK verification failed! Client crcCode = " + clientCrc + " and server crcCode=" + s_crcCode);
	}

	static void CrcVerifyFail()
	{
		DeleteApk();
		s_crcReDownLoad = true;
	}

	/// <summary>
	/// Written by both threads and exposed through updateApkState for polling.
	/// </summary>
	public enum state
	{
		none,          	//默认状态
		ready,        	//Apk更新就绪 进入询问框状态
		loading,      	//正在下载Apk
		cancelLoading,  //取消下载 不更新Apk
		loadingFinished,//下载完成
		installing,     //更新Apk包
		error,        	//有错误 取消Apk更新
		cancelInstall,  //取消Install
	}
}
