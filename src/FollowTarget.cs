/*
 * Moves the camera smoothly toward a target, with y clamped to [minY, maxY], and sums the camera's
 * horizontal travel as a distance score. Publishing STOP_FALLOW disables the component, which
 * freezes both the camera and the score.
 */
using System;
using UnityEngine;

public class FollowTarget : MonoBehaviour {
    public GameObject target;

    public float minY;
    public float maxY;

    private float length;
    private float offset;

    void Awake() {
        EventService.Instance.GetEvent<MessageImp.STOP_FALLOW>().Subscribe(stopFollow);
        offset = 0;
    }

    void OnDestroy() {
        EventService.Instance.GetEvent<MessageImp.STOP_FALLOW>().Unsubscribe(stopFollow);
    }

	// Use this for initialization
	void Start () {
	}

    void FixedUpdate() {
        float lastX = transform.position.x;

        Vector3 targetPos = target.transform.position;
        targetPos.z = transform.position.z;

        if (targetPos.y > maxY) {
            targetPos.y = maxY;
        }

        if (targetPos.y < minY) {
            targetPos.y = minY;
        }

        targetPos.x += offset;

        // Each step covers 5·fixedDeltaTime of the remaining gap, for example 10% at 0.02 s.
        targetPos.x = Mathf.Lerp(transform.position.x, targetPos.x, 5 * Time.fixedDeltaTime);
        targetPos.y = Mathf.Lerp(transform.position.y, targetPos.y, 5 * Time.fixedDeltaTime);
        transform.position = targetPos;

        length += (targetPos.x - lastX);
    }

    void stopFollow() {
        this.enabled = false;
    }

    public float getFollowLength() {
        // Scaled by 10, so 12.3 world units read as 123.
        return length * 10;
    }
}
