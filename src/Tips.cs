/*
 * Shows the localized tip text on this object's Text, then destroys the object after five seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tips : MonoBehaviour
{

    void Start()
    {

        this.gameObject.GetComponent<Text>().text = LanguageInfo.tips;

        Destroy(this.gameObject, 5f);
    }

    void OnDestroy()
    {

    }

    void Update()
    {

    }
}
