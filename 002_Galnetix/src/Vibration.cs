/*
 * Forwards vibrate and cancel calls to an Android Java controller object read from the current
 * Unity activity. Both Vibrate overloads return early when the model manager's IsRequireVibration
 * is false, while Cancel always forwards.
 */
using UnityEngine;

public static class Vibration {
  /// <summary>
  /// Resolved once, in the static initializer, from the activity's vibrationController field.
  /// </summary>
  private static AndroidJavaObject vibrationObj = VibrationActivity.activityObj.Get<AndroidJavaObject>("vibrationController");

  public static void Vibrate() {
    if (!MVP.Singleton<MVP.ModelManager>.Instance.IsRequireVibration) {
      return;
    }
    vibrationObj.Call("Vibrate");
  }

  public static void Vibrate(long milliseconds) {
    if (!MVP.Singleton<MVP.ModelManager>.Instance.IsRequireVibration) {
      return;
    }
    vibrationObj.Call("Vibrate", milliseconds);
  }

  public static void Cancel() {
    vibrationObj.Call("Cancel");
  }
}

public static class VibrationActivity {
  public static AndroidJavaClass activityClass = new AndroidJavaClass("com.tencent.tmgp.cmbnb.U3DActivity");
  public static AndroidJavaClass unityActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
  public static AndroidJavaObject activityObj = unityActivityClass.GetStatic<AndroidJavaObject>("currentActivity");
}
