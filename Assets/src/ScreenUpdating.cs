/*
 * Shows progress on the update screen, choosing each frame between the APK download and resource
 * updating. While ApkDownloader reports an active state, the slider follows the download and the
 * label tracks the download state. Otherwise both follow ResourceUpdater. Each path caches the
 * last state it showed, so the label is rebuilt only when something changes.
 */
using UnityEngine;

public class ScreenUpdating : MonoBehaviour
{
	public UILabel labelMessage;
	public UISlider sliderProgress;

	private ApkDownloader.state currentLoadState;

	void Start ()
	{
		sliderProgress.sliderValue = 0;
		labelMessage.text = Localization.Localize("UPDATE_CHECKING");
	}

	void Update ()
	{
		ApkDownloader.state state = ApkDownloader.updateApkState;
		// The default value and both cancel states fall back to resource progress.
		if(state!=default(ApkDownloader.state)
		   &&state!=ApkDownloader.state.cancelInstall
		   &&state!=ApkDownloader.state.cancelLoading)
		{
			this.UpdateDownloadApkProress();
			return;
		}
		this.UpdateLoadingProgress();
	}

	private void UpdateDownloadApkProress()
	{
		float progress = ApkDownloader.downloadProgress;
		sliderProgress.sliderValue = progress;
		// The percentage text appears only once the cached state is already loading. The first
		// frame of a download therefore shows the default key, and later frames show a progress of
		// 0.42 as 42.
		if (currentLoadState == ApkDownloader.state.loading) {
            labelMessage.text = string.Format(Localization.Localize("Download_APKDownloading"), (progress*100));
		}

		// An unchanged state ends here, which keeps the per-frame download message.
		if (currentLoadState ==  ApkDownloader.updateApkState)
			return;

		currentLoadState =  ApkDownloader.updateApkState;
		string key;
		switch (currentLoadState)
		{
		case ApkDownloader.state.ready:
			key = "Download_APKReady";
			break;
		case ApkDownloader.state.error:
			key = "UPDATE_ERROR";
			break;

		case ApkDownloader.state.loadingFinished:
		case ApkDownloader.state.installing:
			key = "READ_INSTALL";
			break;

		// States not listed, including loading, use UPDATE_READY.
		default:
			key = "UPDATE_READY";
			break;
		}
		labelMessage.text = Localization.Localize(key);
	}

	private float m_progress;
	private ResourceUpdater.State m_state;
	private void UpdateLoadingProgress()
	{
		ResourceUpdater resUpdater = ResourceUpdater.Instance;
		if(resUpdater==null)return;
		float curProgress = resUpdater.Progress;
		// Skips the label update while both the progress and the state are unchanged.
		if(m_progress == curProgress && m_state == resUpdater.CurrentState)
		{
			return;
		}
		m_progress = curProgress;
		m_state = resUpdater.CurrentState;
		sliderProgress.sliderValue = curProgress;
		string key;
		switch(resUpdater.CurrentState)
		{
		case ResourceUpdater.State.Initializing:
		case ResourceUpdater.State.Initialized:
            key = "UPDATE_INITIALIZING";
            break;
                
        case ResourceUpdater.State.Preloading:
            key = "UPDATE_PRELOADING";
            break;
                
        case ResourceUpdater.State.AllDone:
            key = "MSG_LOGIN_REQ";
            break;
                
        case ResourceUpdater.State.Error:
        case ResourceUpdater.State.Fini:
            key = "UPDATE_ERROR";
            break;
                
        default:
            key = "UPDATE_UPDATING";
            break;
		}

		// Every key gets the percentage as a format argument, so a progress of 0.5 passes 50; keys
		// without a placeholder ignore it.
		labelMessage.text = string.Format(Localization.Localize(key), curProgress*100);
	}
}
