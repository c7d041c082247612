// Stand-in for the CameraShake script that the project takes from outside (not its code), written
// from its callers: a component on the main camera that shakes it, then puts it back.
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public enum ShakeMode { XY }

    Vector3 origin;
    float timeLeft;
    float amount;

    /// <summary>
    /// Moves the main camera by up to amount on x and y for duration seconds.
    /// </summary>
    public static void Shake(float duration, float amount, ShakeMode mode)
    {
        var shake = Camera.main.GetComponent<CameraShake>();
        if (shake.timeLeft <= 0f) shake.origin = shake.transform.position;
        shake.timeLeft = duration;
        shake.amount = amount;
    }

    void Update()
    {
        if (timeLeft <= 0f) return;
        timeLeft -= Time.deltaTime;
        transform.position = timeLeft > 0f ? origin + new Vector3(Random.Range(-amount, amount), Random.Range(-amount, amount), 0f) : origin;
    }
}
