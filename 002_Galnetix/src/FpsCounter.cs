/*
 * Samples the frame rate in a coroutine started from Start. Each loop counts the frames and real
 * seconds that pass during a WaitForSeconds(frequency) pause, then stores the rounded quotient, so
 * 30 frames over 0.5 s gives a FramesPerSec of 60.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class FpsCounter : MonoBehaviour {

    public float frequency = 0.5f;
    public int FramesPerSec { get; protected set; }

   
    void Start()
    {
        StartCoroutine(FPS());
    }

    private IEnumerator FPS()
    {
        // Infinite loop executed every "frecuency" secs.
        while (true) {
            // Update the FPS
            int lastFrameCount = Time.frameCount;
            float lastTime = Time.realtimeSinceStartup;
            yield return new WaitForSeconds(frequency);
            float timeSpan = Time.realtimeSinceStartup - lastTime;
            int frameCount = Time.frameCount - lastFrameCount;
            FramesPerSec = Mathf.RoundToInt(frameCount / timeSpan);
        }
    }
}
