/*
 * Counts down with Time.deltaTime, so it needs a call every frame. It plays an ambient track first
 * after 4 seconds, then again 18 to 20 seconds later, retrying each frame while the track is still
 * playing.
 */
using Sounds;
using UnityEngine;

namespace Utils
{
	public static class SoundUtil
	{
		private static float windSoundFxTime = 4.0f;
		public static void UpdateInGameSoundFx()
		{
			windSoundFxTime -= Time.deltaTime;
			if (windSoundFxTime <= 0f && !SoundManager.Instance.IsPlayingFx("SoundTracks/inside_day"))
			{
				SoundManager.Instance.PlayFx("SoundTracks/inside_day", false);
				windSoundFxTime = Random.Range(18.0f, 20.0f);
			}
		}
	}
}
