using UnityEngine;
using System.Collections;
using System;

public class MicrophoneInput : MonoBehaviour {

    private AudioClip record;
    private int result;

	// Use this for initialization
	IEnumerator Start () {
        Microphone.End(null);//first end
        record = Microphone.Start(null, true, 10, 44100);
        while (!(Microphone.GetPosition(null) > 0)) { 
            yield return null;// wait a frame, as a device without a microphone or permission never records
        }
        StartCoroutine(getVolume());
	}
	
	// Update is called once per frame
	void Update () {
	}

    void OnDestroy() {
        Microphone.End(null);// stop
    }

    IEnumerator getVolume() {
        while (Microphone.IsRecording(null)) {
            int pos = Microphone.GetPosition(null);
            float[] samples = new float[256];
            int offset = pos - samples.Length - 1;
            if (offset < 0) {
                offset = 0;
                samples = new float[pos];
            }
            try {
                record.GetData(samples, offset);

                float max = 0;//find max volume
                foreach (float sample in samples) {
                    if (max < sample) {
                        max = sample;
                    }
                }
                result = (int)(max * 100);

            } catch (Exception) {
            }

            EventService.Instance.GetEvent<MessageImp.MICRO_INPUT>().Publish(result);
            yield return new WaitForFixedUpdate();//FixedUpdate sequence
        }
        yield return 0;
    }

}
