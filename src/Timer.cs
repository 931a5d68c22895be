/*
 * A Timer does nothing until startTiming is called on it, since Update returns while running is
 * false; createTimer gives a fresh one on its own GameObject. startTiming resets elapsed, so
 * calling it again restarts the count with the new settings.
 */
using UnityEngine;

/// <summary>
/// Counts a duration on its own GameObject: progress (the elapsed fraction) each frame, complete at
/// the end. Destroying the GameObject stops it.
/// </summary>
public class Timer : MonoBehaviour
{
    private float duration;
    private float elapsed;
    private CompleteEvent onComplete;
    private UpdateEvent onProgress;
    private bool ignoreTimeScale;
    private bool repeat;
    private bool destroyOnComplete;
    private bool running;

    public static Timer createTimer(string name)
    {
        return new GameObject(name).AddComponent<Timer>();
    }

    public void startTiming(float duration, CompleteEvent onComplete, UpdateEvent onProgress, bool ignoreTimeScale, bool repeat, bool destroyOnComplete)
    {
        this.duration = duration;
        this.onComplete = onComplete;
        this.onProgress = onProgress;
        this.ignoreTimeScale = ignoreTimeScale;
        this.repeat = repeat;
        this.destroyOnComplete = destroyOnComplete;
        elapsed = 0;
        running = true;
    }

    void Update()
    {
        if (!running)
        {
            return;
        }
        // Clamping to duration makes the last progress call exactly 1: with duration 1 and elapsed
        // 0.99, a 0.02 step gives 1, not 1.01.
        elapsed = Mathf.Min(elapsed + (ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime), duration);
        if (onProgress != null)
        {
            onProgress(elapsed / duration);
        }
        if (elapsed < duration)
        {
            return;
        }
        if (onComplete != null)
        {
            onComplete();
        }
        if (repeat)
        {
            // A repeating timer starts its next round at 0 and never stops or destroys itself;
            // only destroying its GameObject ends it.
            elapsed = 0;
        }
        else
        {
            running = false;
            if (destroyOnComplete)
            {
                Destroy(gameObject);
            }
        }
    }
}
