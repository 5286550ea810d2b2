/*
 * Shows a notify message looked up in TableText by Text_Id, for ShowTime, and requests the
 * matching audio clip to play as soon as it has downloaded. IsNext is always true, so the step
 * waits neither for the message nor for the audio.
 */
using UnityEngine;

using MelreLix;

public class Action_Notify : EventTriggerSystem.Action {

	public int Text_Id;
	public float ShowTime;
	public string AudioDomain = "TRIGGER";
	public string AudioCategory = "TUTORIAL";
	public string AudioKey = string.Empty;

	private string _notifyMessage = string.Empty;

	public Action_Notify()
	{ }

	public override void Init()
	{
		// Kept in a field so GetComment can include the message.
		_notifyMessage = foundation.NrTSingleton<TableText>.Instance.GetTextByEventScript(Text_Id.ToString());
		UIFormManager.Instance.OpenNotify(_notifyMessage, ShowTime);

		TsAudioManager.Container.RequestAudioClip(AudioDomain, AudioCategory, AudioKey, NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
	}

	public override bool Execute()
	{
		return false;
	}

	public override bool IsNext()
	{
		return true;
	}

	public override string GetComment() { return StringBuilder.StringFormat("알림 메시지 출력 - {0}", _notifyMessage); }
}
