// Stand-in for SpriteStudio's SsSprite: holds its animation and plays it on the engine's clock, FPS frames a
// second times Speed, from StartFrame to EndFrame (backwards when Reverse); when PlayCount plays are done (0:
// endless) it stops and calls AnimationFinished. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class SsSprite : MonoBehaviour
{
	public delegate void AnimationCallback(SsSprite sprite);

	public AnimationCallback AnimationFinished;
	public float _animeFrame;
	public int depth_;
	public Dictionary<string, Material> createdMaterials = new Dictionary<string, Material>();

	SsAnimation animation_;
	// A sprite placed in a scene plays from the start.
	bool playing = true;
	bool finished;
	int playedCount;
	readonly Dictionary<string, SsPart> parts = new Dictionary<string, SsPart>();

	public SsAnimation Animation
	{
		get { return animation_; }
		set {
			animation_ = value;
			StartFrame = 0;
			EndFrame = value != null ? value.EndFrame : 0;
			ForceInitialize();
		}
	}

	public int PlayCount { get; set; }
	public float Speed { get; set; } = 1f;
	public SsAnimePlayDirection PlayDirection { get; set; }
	public float StartFrame { get; set; }
	public float EndFrame { get; set; }
	public bool hFlip { get; set; }

	public float AnimFrame
	{
		get { return _animeFrame; }
		set { _animeFrame = value; }
	}

	public int depth
	{
		get { return depth_; }
		set { depth_ = value; }
	}

	bool Reverse
	{
		get { return PlayDirection == SsAnimePlayDirection.Reverse; }
	}

	float LastFrame
	{
		get { return Mathf.Max(EndFrame, StartFrame); }
	}

	public void Play()
	{
		if (finished) {
			finished = false;
			playedCount = 0;
			if (Reverse ? _animeFrame <= StartFrame : _animeFrame >= LastFrame) {
				_animeFrame = Reverse ? LastFrame : StartFrame;
			}
		}
		playing = true;
	}

	public void Pause()
	{
		playing = false;
	}

	// A sprite with no animation yet (one the editor's prefab would hold, not loaded) plays nothing.
	public bool IsPlaying()
	{
		return playing && animation_ != null;
	}

	public void ResetAnimationStatus()
	{
		_animeFrame = Reverse ? LastFrame : StartFrame;
		playedCount = 0;
		finished = false;
	}

	public void ForceInitialize()
	{
		parts.Clear();
		createdMaterials.Clear();
		if (animation_ == null) {
			return;
		}
		foreach (var material in animation_.Materials) {
			if (material != null) {
				createdMaterials[material.name] = new Material(material);
			}
		}
	}

	public SsPart GetPart(string name)
	{
		SsPart part;
		if (parts.TryGetValue(name, out part)) {
			return part;
		}
		if (animation_ == null || !System.Array.Exists(animation_.PartList, res => res != null && res.Name == name)) {
			return null;
		}
		part = new SsPart(this, name);
		parts.Add(name, part);
		return part;
	}

	public void UpdateRenderQueue(int renderQueue)
	{
		foreach (var material in createdMaterials.Values) {
			material.renderQueue = renderQueue;
		}
	}

	void Update()
	{
		if (!playing) {
			return;
		}
		// Without an animation the sprite plays one empty frame, so callers waiting for the end still get it.
		float fps = animation_ != null ? animation_.FPS : 30f;
		float last = LastFrame;
		float span = last - StartFrame + 1f;
		_animeFrame += Time.deltaTime * fps * Speed * (Reverse ? -1f : 1f);
		while (_animeFrame >= last + 1f || _animeFrame < StartFrame) {
			bool pastEnd = _animeFrame >= last + 1f;
			if (PlayCount <= 0) {
				_animeFrame = StartFrame + Mod(_animeFrame - StartFrame, span);
				return;
			}
			playedCount++;
			if (playedCount >= PlayCount) {
				_animeFrame = pastEnd ? last : StartFrame;
				playing = false;
				finished = true;
				if (AnimationFinished != null) {
					AnimationFinished(this);
				}
				return;
			}
			_animeFrame += pastEnd ? -span : span;
		}
	}

	static float Mod(float value, float span)
	{
		float r = value % span;
		return r < 0 ? r + span : r;
	}
}
