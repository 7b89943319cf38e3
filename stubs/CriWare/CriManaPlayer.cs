// Stand-in for CRIWARE Sofdec2's CriManaPlayer: no movie is decoded, so its frame size is unknown (0) and
// Stop only ends the playback state.
using UnityEngine;

public class CriManaPlayer : MonoBehaviour
{
	bool playing = true;

	public int width { get; private set; }
	public int height { get; private set; }

	public void Stop()
	{
		playing = false;
	}
}
