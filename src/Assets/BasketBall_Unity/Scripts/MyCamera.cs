/*
 * Positions the camera relative to the hoop in Global.TARGET. Reset snaps it behind a given point
 * and zeroes the power slider; BasketBallPlayer2 passes a point 7 units above the player. Follow
 * and SmoothFollow turn on LateUpdate tracking, which turns the camera toward the target and eases
 * it toward targetPos, while coroutines animate targetPos.y and the easing rate smoothDamp. Shake
 * jitters the position and may vibrate the device.
 */
using UnityEngine;
using System.Collections;

public class MyCamera : MonoBehaviour
{
    public static MyCamera instance;
    Transform target;
    Vector3 targetPos;
    bool follow;
    Transform mTrans;
    float speed = 8.0f;
    float smoothDamp = 0.5f;

    void Awake()
    {
        instance = this;
        mTrans = transform;
    }

	void Start () 
    {
        target = Global.TARGET;
	}
	
	void Update () 
    {
	
	}

    void LateUpdate()
    {
        if (!follow)
            return;

        Vector3 lookDir = target.position - mTrans.position;

        Quaternion rotation = Quaternion.LookRotation(lookDir);

        // Clamp01 caps the slerp factor at 1, so at speed 8 any frame longer than 0.125 s snaps
        // straight to the look rotation.
        mTrans.rotation = Quaternion.Slerp(mTrans.rotation, rotation, Mathf.Clamp01(speed * Time.deltaTime));

        // Example: with smoothDamp 0.5 at 60 fps, about 0.8% of the remaining gap closes each
        // frame.
        mTrans.position = Vector3.Lerp(mTrans.position, targetPos, Time.deltaTime * smoothDamp);
    }

    public void Reset()
    {
        follow = false;
        // Stops Smooth and SmoothPos so they cannot keep changing targetPos after the snap.
        StopAllCoroutines();
        mTrans.LookAt(Global.TARGET);
        // After aiming at the hoop, steps 6 units back along the view and 1 unit up, then aims
        // again.
        mTrans.position -= mTrans.rotation * Vector3.forward * 6;
        mTrans.position -= mTrans.rotation * -Vector3.up * 1;
        mTrans.LookAt(Global.TARGET);
        if (Global.POWER_SLIDER)
            Global.POWER_SLIDER.sliderValue = 0;
    }

    public void Reset(Vector3 position)
    {
        follow = false;
        StopAllCoroutines();
        mTrans.position = position;
        mTrans.LookAt(Global.TARGET);
        // Steps 14 units back, 0.8 right in total (two 0.4 steps) and 1 down relative to the view,
        // then aims again.
        mTrans.position -= mTrans.rotation * Vector3.forward * 14;
        mTrans.position -= mTrans.rotation * -Vector3.right * 0.4f;
        mTrans.position -= mTrans.rotation * -Vector3.up * -1;
        mTrans.position -= mTrans.rotation * -Vector3.right * 0.4f;
        mTrans.LookAt(Global.TARGET);
        if (Global.POWER_SLIDER)
            Global.POWER_SLIDER.sliderValue = 0;
    }

    public void Follow()
    {
        // Stopping by string only affects coroutines started by string, as Shake does for ShakeIt.
        StopCoroutine("ShakeIt");
        targetPos = mTrans.position;
        follow = true;
        StartCoroutine(Smooth(1, 2, 0.5f));
        // targetPos.y eases from 10 above its current value down to it over 0.5 s, while
        // smoothDamp rises from 1 to 2.
        StartCoroutine(SmoothPos(targetPos.y + 10, targetPos.y, 0.5f));

    }

    public void SmoothFollow()
    {
        StopCoroutine("SmoothPos");
        // targetPos starts 25 above the hoop, but SmoothPos then drives its y as absolute values
        // from 25 to −10 over 5 s.
        targetPos = Global.TARGET.position;
        targetPos.y += 25;
        follow = true;
        StartCoroutine(Smooth(0.6f, 0.3f, 5));
        StartCoroutine(SmoothPos(25, -10, 5));
    }

    /// <summary>
    /// i advances by deltaTime/time, so the loop lasts about time seconds, and Lerp clamps i so the
    /// final value is to.
    /// </summary>
    IEnumerator Smooth(float frm, float to, float time)
    {
        float i = 0.0f;
        float rate = 1.0f / time;

        while (i < 1.0f)
        {
            i += rate * Time.deltaTime;
            smoothDamp = Mathf.Lerp(frm, to, i);
            yield return 0;
        }
    }

    IEnumerator SmoothPos(float frm, float to, float time)
    {
        float i = 0.0f;
        float rate = 1.0f / time;

        while (i < 1.0f)
        {
            i += rate * Time.deltaTime;
            targetPos.y = Mathf.Lerp(frm, to, i);
            yield return 0;
        }
    }
    public void Shake()
    {
        StopCoroutine("ShakeIt");
        // GetInt returns 0 for a missing key, so vibration is on unless Vibration has been set to
        // another value.
        if (PlayerPrefs.GetInt("Vibration") == 0 && SystemInfo.supportsVibration)
        {
            Handheld.Vibrate();
        }
        StartCoroutine("ShakeIt");
    }

    IEnumerator ShakeIt()
    {
        float shakeVal = 0.05f;

        float rate = 2;

        float i = 0.0f;

        while (i < 1.0f)
        {
            // A rate of 2 gives about half a second of random offsets of up to 0.05 per axis per
            // frame; the offsets accumulate and are not undone.
            i += rate * Time.deltaTime;
            mTrans.position = new Vector3(mTrans.position.x + Random.Range(-shakeVal, shakeVal), mTrans.position.y + Random.Range(-shakeVal, shakeVal), mTrans.position.z + Random.Range(-shakeVal, shakeVal));
            yield return 0;
        }
    }
}
