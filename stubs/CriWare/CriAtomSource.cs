// Stand-in for CRIWARE ADX2's CriAtomSource: plays a cue of its cue sheet on the engine's clock. A looping
// source plays until stopped; a cue's length is not known (no ACB is decoded), so a one-shot ends after the
// frame it started in.
using UnityEngine;

public class CriAtomSource : MonoBehaviour
{
	public enum Status
	{
		Stop,
		Playing,
		PlayEnd,
	}

	public string cueSheet;
	public string cueName;
	public float volume = 1f;
	public bool loop;
	public long startTime;

	bool started;
	float startedAt;
	long startedFrom;

	public Status status
	{
		get {
			if (!started) {
				return Status.Stop;
			}
			if (!loop && Time.time > startedAt) {
				return Status.PlayEnd;
			}
			return Status.Playing;
		}
	}

	// Milliseconds played since the start, counted from startTime.
	public long time
	{
		get {
			if (!started) {
				return 0;
			}
			return startedFrom + (long)((Time.time - startedAt) * 1000f);
		}
	}

	public void Play()
	{
		Play(cueName);
	}

	public void Play(string cueName)
	{
		started = true;
		startedAt = Time.time;
		startedFrom = startTime;
	}

	public void Stop()
	{
		started = false;
	}
}
