/*
 * A singleton camera shake around the local position captured at Awake. ShakeCamera sets the power
 * and duration, and Update offsets x and y by up to that power each frame until the time runs out.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public static CameraFollow instance;

    Vector3 restPosition;
    float shakePower;
    float shakeTimeLeft;

    void Awake()
    {
        instance = this;
        this.restPosition = this.transform.localPosition;
    }

    void Update()
    {
        if (this.shakeTimeLeft > 0)
        {
            this.shakeTimeLeft -= Time.deltaTime;
            // Once the time is up the camera settles back where it rests.
            Vector3 offset = this.shakeTimeLeft > 0 ? new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f)) * this.shakePower : Vector3.zero;
            this.transform.localPosition = this.restPosition + offset;
        }
    }

    public void ShakeCamera(float power, float duration)
    {
        // A new call replaces any shake in progress.
        this.shakePower = power;
        this.shakeTimeLeft = duration;
    }
}
