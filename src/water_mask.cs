/*
 * In Awake, sets this object's Image sprite to the language-specific watermark loaded from
 * Resources at LanguageInfo.water_mask_path.
 */
using UnityEngine;
using UnityEngine.UI;

public class water_mask : MonoBehaviour
{

    void Awake()
    {

        Image image = GetComponent<Image>();

        Sprite sprite = Resources.Load<Sprite>(LanguageInfo.water_mask_path);

        image.sprite = sprite;

    }

    void Start()
    {
    }
    
    void Update()
    {

    }
}
