/*
 * Loads one cross-promotion image and hands it out as an Image prefab. getPromotion fetches the
 * promotion JSON once per process. onPromotionInfo picks an image URL by orientation and by
 * whether this app is itself the promoted one. onImageFinish caches the picture as a PNG, fills
 * the prefab's sprite and store link, and publishes PROMOTION_LOADED. A subscriber then calls
 * showFullScreen to place a copy under a parent, and network or parse failures are only logged, so
 * no event fires.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class PromotionHttp : MonoBehaviour
{
    private static string url = "http://api.promo-server.example/ads/data/crossads.json";

    public static PromotionHttp instance;

    static PromotionHttp()
    {
        var instanceObj = new GameObject("PromotionHttp");
        DontDestroyOnLoad(instanceObj);
        instance = instanceObj.AddComponent<PromotionHttp>();
    }


    private bool portrait;
    private static PromotionInfos infos;

    public void getPromotion(bool portrait)
    {
        this.portrait = portrait;
        // infos is static, so after the first successful parse the JSON is not fetched again and
        // null is passed in place of a request.
        if (infos == null)
        {
            StartCoroutine(GET(url, delegate (WWW request)
            {
                this.onPromotionInfo(request);
            }));
        }
        else
        {
            this.onPromotionInfo(null);
        }
    }

    IEnumerator GET(string requestUrl, Action<WWW> action)
    {
        WWW request = new WWW(requestUrl);
        yield return request;
        // On error action is never invoked, so the chain stops here.
        if (request.error != null)
        {
            Debug.Log("http error:" + request.error);
        }
        else
        {
            action.Invoke(request);

        }
    }
         
    private void onPromotionInfo(WWW request)
    {
        try
        {
            
            if (infos == null)
            {
                infos = JsonUtility.FromJson<PromotionInfos>(request.text);
            }
            String url = this.portrait ? infos.orignal.imageurls : infos.orignal.imageurlh;

            // When the running app is the promoted app itself, the backup entry is used instead,
            // so an app does not show itself.
            if(Application.platform == RuntimePlatform.Android && Application.bundleIdentifier == infos.orignal.androidpackagename)
            {
                url = this.portrait ? infos.backup.imageurls : infos.backup.imageurlh;
            }
            
            if (Application.platform == RuntimePlatform.IPhonePlayer && Application.bundleIdentifier == infos.orignal.iosid)
            {
                url = this.portrait ? infos.backup.imageurls : infos.backup.imageurlh;
            }
            

            // A PNG saved earlier under the hash of this URL is read from disk instead of from the
            // network.
            String imgFile = Application.persistentDataPath + "/" + url.GetHashCode() + ".png";
            if (File.Exists(imgFile))
            {
                url = "file:///" + imgFile;
            }

            StartCoroutine(GET(url, delegate (WWW request2)
            {
                this.onImageFinish(request2);
            }));
        }
        catch (Exception ex)
        {
            Debug.Log("http json parse error :" + ex.Message);
        }
    }

    private void onImageFinish(WWW request)
    {
        try
        {
            Texture2D image = request.texture;
            string imgFile = Application.persistentDataPath + "/" + request.url.GetHashCode() + ".png";
            if (!File.Exists(imgFile))
            {
                byte[] buf = image.EncodeToPNG();
                File.WriteAllBytes(imgFile, buf);
            }

            // Resources.Load returns the prefab asset itself, so the sprite and url set here live
            // on that shared asset, and subscribers receive it rather than a copy.
            Image promotionImage = Resources.Load<Image>("Prefabs/ImagePromotion");
            Rect rect = new Rect(0, 0, image.width, image.height);
            // The rect covers the whole texture and the pivot (0.5, 0.5) centres the sprite.
            Sprite sprite = Sprite.Create(image, rect, new Vector2(0.5F, 0.5F));
                        
            promotionImage.sprite = sprite;
            
            if(Application.platform == RuntimePlatform.Android)
            {
                // The store link follows the same rule as the image: the backup link is used when
                // this app is the original.
                if(Application.bundleIdentifier != infos.orignal.androidpackagename)
                {
                    promotionImage.GetComponent<PromotionCs>().url = infos.orignal.gpurl;
                }
                else
                {
                    promotionImage.GetComponent<PromotionCs>().url = infos.backup.gpurl;
                }
            }else if(Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if(Application.bundleIdentifier != infos.orignal.iosid)
                {
                    promotionImage.GetComponent<PromotionCs>().url = infos.orignal.iosurl;
                }
                else
                {
                    promotionImage.GetComponent<PromotionCs>().url = infos.backup.iosurl;
                }
            }
            
            EventService.Instance.GetEvent<Messages.PROMOTION_LOADED>().Publish(promotionImage);
            Debug.Log("load image finish");
        }
        catch (Exception ex)
        {
            Debug.Log("http deal image fail:" + ex.Message);
        }
    }


    public void showFullScreen(Transform parent ,Image promotionImage,string rewardTxt = null)
    {
        // These edits change the passed image before it is cloned, so this clone and any later
        // clones carry them; a null rewardTxt hides the Reward child.
        if (rewardTxt == null)
        {
            promotionImage.transform.Find("Reward").gameObject.SetActive(false);
        }
        else
        {
            promotionImage.transform.Find("Reward").Find("Reward_txt").gameObject.GetComponent<Text>().text = rewardTxt;
        }

        Image imgObj = Instantiate(promotionImage);
        // SetParent keeps the world position, so the scale is reset to one afterwards under the
        // new parent.
        imgObj.GetComponent<Transform>().SetParent(parent, true);

        RectTransform rectTransform = imgObj.GetComponent<RectTransform>();
        // Moves the lower-left and upper-right edges 5 units outward from the anchors on each
        // side.
        rectTransform.offsetMin = new Vector2(-5, -5);
        rectTransform.offsetMax = new Vector2(5, 5);
        rectTransform.localScale = Vector3.one;
    }

    /// <summary>
    /// JsonUtility maps these fields by exact name, so the JSON must use the key orignal spelled as
    /// here.
    /// </summary>
    [Serializable]
    class PromotionInfos
    {
        public PromotionInfo orignal;
        public PromotionInfo backup;
    }

    [Serializable]
    class PromotionInfo
    {
        public string imageurls;
        public string imageurlh;
        public string gpurl;
        public string iosurl;
        public string androidpackagename;
        public string iosid;
    }
}
