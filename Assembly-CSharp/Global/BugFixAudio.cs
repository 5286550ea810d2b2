// Fix for voices that went on playing after their talk was hidden or skipped: stops every voice clip.
public static class BugFixAudio
{
	public static void RemoveAudio_Voice()
	{
		TsAudioManager.Instance.Stop(EAudioType.VOICE);
	}
}
