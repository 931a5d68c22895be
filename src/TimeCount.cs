/*
 * Shows an elapsed-time clock on this object's Text, driven by a Timer over a ten-hour span. The
 * Timer reports progress as a fraction, and onProgress turns it back into seconds, stores it in
 * value and shows it as mm:ss:ff. A FAIL or SUCCESS event destroys the Timer's object, so value
 * keeps the last time reached for getTimeCount.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TimeCount : MonoBehaviour
{

    private Timer timer;

    private Text time;

    private float value;

    /// <summary>
    /// 36000 seconds, the longest time the clock can reach.
    /// </summary>
    private float seconds = 3600 * 10;

    void Awake()
    {

        EventService.Instance.GetEvent<MessageImp.FAIL>().Subscribe(fail);
        EventService.Instance.GetEvent<MessageImp.SUCCESS>().Subscribe(success);

    }

    void OnDestroy()
    {

        EventService.Instance.GetEvent<MessageImp.FAIL>().Unsubscribe(fail);
        EventService.Instance.GetEvent<MessageImp.SUCCESS>().Unsubscribe(success);

    }

    // Use this for initialization
    void Start()
    {
        timer = Timer.createTimer("Timer");
        time = this.GetComponent<Text>();
        setTime(0);

        timer.startTiming(seconds, complete, onProgress, true, false, true);
    }

    // Update is called once per frame
    void Update()
    {

    }

    //获取timer的值
    public float getTimeCount()
    {
        // Truncates to hundredths, with no rounding: 12.3456 becomes 1234 and then 12.34.
        int t = (int)(value * 100);

        return t / 100f;
    }

    private void fail()
    {

        // Destroying the timer stops progress updates, freezing value at the time of failure or
        // success.
        Destroy(timer.gameObject);

    }

    private void success()
    {
        Destroy(timer.gameObject);
    }


    private void complete()
    {
    }


    private void onProgress(float p)
    {
        // Progress is a fraction of the full span, so p = 0.001 gives 36 seconds.
        value = seconds * p;
        setTime(value);
    }

    private void setTime(float seconds)
    {

        // The local DateTime hides the Text field of the same name, hence this.time below, and the
        // parameter hides the seconds field.
        DateTime time = new DateTime(1970, 1, 1);
        time = time.AddMilliseconds(seconds * 1000);

        // Hours are not shown, so minutes wrap after 59; 75.5 seconds shows as "01:15:50".
        this.time.text = time.ToString("mm:ss:ff");
    }
}
