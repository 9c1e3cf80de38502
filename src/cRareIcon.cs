/*
 * Fills a rarity badge: SetRare assigns the frame and icon sprites and resizes the icon according
 * to the rarity type.
 */
using UnityEngine;
using Library.Common;
using UnityEngine.UI;

public class cRareIcon : MonoBehaviour
{
    //--------------------------------------------------------------
    //インスペクター
    //--------------------------------------------------------------

    [SerializeField]
    Image rareImg = null;

    [SerializeField]
    Image faceImg = null;

    [SerializeField]
    Image rareIcon = null;

    // Use this for initialization
    void Awake()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetRare(Sprite rare_img, Sprite icon_img, int rare_type)
    {
        // Each image is optional, and a null reference skips its part; faceImg is not changed
        // here.
        if(rareImg != null)
        {
            rareImg.sprite = rare_img;
        }

        if(rareIcon != null)
        {
            rareIcon.sprite = icon_img;

            // Starting from the current size means a rare_type outside 0 to 5 keeps the icon's
            // existing size; types 0 and 1 share 28 by 32, and type 3, for example, becomes 49 by
            // 34.
            Vector2 iconsize = rareIcon.rectTransform.sizeDelta;

            //大きさ調整
            switch(rare_type)
            {
                case 0:
                case 1:
                    iconsize.x = 28;
                    iconsize.y = 32;
                    break;
                case 2:
                    iconsize.x = 30;
                    iconsize.y = 33;
                    break;
                case 3:
                    iconsize.x = 49;
                    iconsize.y = 34;
                    break;
                case 4:
                    iconsize.x = 66;
                    iconsize.y = 34;
                    break;
                case 5:
                    iconsize.x = 55;
                    iconsize.y = 38;
                    break;
            }

            rareIcon.rectTransform.sizeDelta = iconsize;
        }
    }
}
