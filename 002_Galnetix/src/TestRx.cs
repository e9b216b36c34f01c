/*
 * Logs every change of showCounts and runs two one-second counters gated by it, so the log shows
 * the unbuffered and buffered Pausable variants side by side.
 */
using System;
using UnityEngine;
using UniRx;

public class TestRx : MonoBehaviour {
  public BoolReactiveProperty showCounts = new BoolReactiveProperty(false);

  void Start() {
    this.showCounts
      .Subscribe(isShowing => Debug.Log("showState : " + isShowing))
      .AddTo(this);

    int i = 0;
    Observable.Pausable(Observable.Interval(TimeSpan.FromSeconds(1)).Select(_ => i++), this.showCounts)
      .Subscribe(n => Debug.Log("nonBuffered : " + n))
      .AddTo(this);

    int ii = 0;
    Observable.PausableBuffered(Observable.Interval(TimeSpan.FromSeconds(1)).Select(_ => ii++), this.showCounts)
      .Subscribe(n => Debug.Log("buffered : " + n))
      .AddTo(this);
  }
}
