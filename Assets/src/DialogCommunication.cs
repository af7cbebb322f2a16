/*
 * Rewinds every UITweener on this object and plays each one forward, so the dialog's show
 * animation replays on each call.
 */
using UnityEngine;

public class DialogCommunication : MonoBehaviour {

	public void PlayShow()
	{
		UITweener[] tweeners = GetComponents<UITweener>();
		System.Array.ForEach<UITweener>(tweeners, t => {
			t.ResetToBeginning();
			t.Play(true);
		});
	}
}
