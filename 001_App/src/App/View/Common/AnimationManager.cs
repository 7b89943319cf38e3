/*
 * Plays a legacy Animation's default clip or all its clips queued in order, then polls in
 * FixedUpdate until playback stops and fires onFinished once.
 */
using UnityEngine;
using System.Collections.Generic;

namespace App.View.Common {
  public class AnimationManager : MonoBehaviour {
    [SerializeField]
    protected UnityEngine.Animation animation;

    [SerializeField]
    protected List<EventDelegate> onFinished;

    [SerializeField]
    protected bool isPlayClipAll;

    [SerializeField]
    protected bool playAtStart = true;

    bool isStarted = false;

    List<string> clipNames;

    /// <summary>
    /// Stopping first restarts playback; isStarted arms the finish check.
    /// </summary>
    public void Play() {
      animation.Stop();
      if (!isPlayClipAll) {
        animation.Play();
      }
      else {
        PlayQueue();
      }
      isStarted = true;
    }

    protected void PlayQueue() {
      // With at most one clip, queueing is dropped for good and Play reruns in single-clip mode.
      if(animation != null && animation.GetClipCount() <= 1) {
        isPlayClipAll = false;
        Play();
      }
      else {
        foreach(string clipName in clipNames) {
          animation.PlayQueued(clipName);
        }
      }
    }

    void Start() {
      Play();
    }

    /// <summary>
    /// OnDisable clears isStarted, so re-enabling replays.
    /// </summary>
    void OnEnable() {
      if(!isStarted) {
        Play();
      }
    }

    void OnDisable() {
      isStarted = false;
    }

    /// <summary>
    /// PlayQueue depends on names cached here.
    /// </summary>
    void Awake() {
      clipNames = new List<string>();
      foreach(AnimationState state in animation) {
        clipNames.Add(state.name);
      }
    }

    void FixedUpdate() {
      if(!isStarted || animation.isPlaying) {
        return;
      }

      isStarted = false;

      if(onFinished != null) {
        EventDelegate.Execute(onFinished);
      }
      else {
        // Without callbacks only this component is removed.
        Destroy(this);
      }
    }

  }
}
