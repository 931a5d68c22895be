using UnityEngine;
using UnityEngine.UI;

public class Length : MonoBehaviour {
    private Text length;

	// Use this for initialization
	void Start () {
        length = GetComponent<Text>();
        length.text = (int)Camera.main.GetComponent<FollowTarget>().getFollowLength() + "m";
    }
	
	// Update is called once per frame
	void Update () {
        length.text = (int)Camera.main.GetComponent<FollowTarget>().getFollowLength() + "m";
    }
}
