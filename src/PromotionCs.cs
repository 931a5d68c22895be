/*
 * Button handlers for the promotion image: open visits url if one is set, and both open and close
 * hide the image and publish PROMOTION_CLICK or PROMOTION_CLOSE.
 */
using UnityEngine;
using UnityEngine.UI;
public class PromotionCs : MonoBehaviour
{
    public string url;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void open()
    {
        if(url != null)
            Application.OpenURL(url);        

        gameObject.SetActive(false);

        EventService.Instance.GetEvent<Messages.PROMOTION_CLICK>().Publish();
    }

    public void close()
    {
        gameObject.SetActive(false);

        EventService.Instance.GetEvent<Messages.PROMOTION_CLOSE>().Publish();
    }
}
