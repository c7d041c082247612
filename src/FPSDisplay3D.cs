/*
 * Shows frames per second in the first child of the Canvas. A coroutine counts frames over each
 * second of real time and stores the rate, and Update writes it as text every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FPSDisplay3D : MonoBehaviour {

    private int FramesPerSec;
    private int fps;
    private GameObject fpsString;

    private float frequency = 1.0f;

    void Start() {
        fpsString = GameObject.Find("Canvas").transform.GetChild(0).gameObject;
        StartCoroutine(FPS());
    }

    private IEnumerator FPS() {
        for (;;)
        {
            // Capture frame-per-second
            int lastFrameCount = Time.frameCount;
            float lastTime = Time.realtimeSinceStartup;
            yield return new WaitForSeconds(frequency);
            float timeSpan = Time.realtimeSinceStartup - lastTime;
            int frameCount = Time.frameCount - lastFrameCount;

            // Dividing by the measured time corrects for a wait that overruns, so 58 frames over
            // 1.02 seconds rounds to 57.
            fps = Mathf.RoundToInt(frameCount / timeSpan);
        }
    }

    // Update is called once per frame
    void Update () {
        fpsString.GetComponent<Text>().text = fps.ToString() + "fps";
	}
}
