/*
 * Coroutine that averages timeScale divided by each frame's delta time and publishes that mean in
 * current about every half second of scaled time.
 */
using System.Collections;
using UnityEngine;

public class FPSCounter {
	public const float UpdateInterval = 0.5f;
	public float current;
	float accum;
	float delta;
	int frames = 1;
	float timeleft = UpdateInterval;

	public IEnumerator Update() {
		yield return null;
		while (true) {
			delta = Time.deltaTime;
			timeleft -= delta;
			accum += Time.timeScale / delta;

			frames++;
			if( timeleft <= 0.0f )
			{
				current = accum / frames;
				timeleft = UpdateInterval;
				accum = 0.0f;
				frames = 0;
			}
			yield return null;
		}
	}
}
