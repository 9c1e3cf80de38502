/*
 * Fills one result plate in the gacha popup by setting a rarity icon, one text line and a position
 * icon, each only when its inspector reference is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class cGachaPopupPlate : MonoBehaviour
{
    //レアアイコン
    [SerializeField]
    private Image rareIconImg;
    //実函名
    [SerializeField]
    private Text plateText1;
    //デザイン(?)アイコン
    [SerializeField]
    private Image positionImg;

    public cGachaPopupPlate()
    {

    }

    public void SetRareIconImg(Sprite set_spr)
    {
        if(rareIconImg != null)
        {
            rareIconImg.sprite = set_spr;
            // SetNativeSize resizes the Image to the new sprite's pixel size, so icons of
            // different sizes keep their own dimensions.
            rareIconImg.SetNativeSize();
        }
    }

    public void SetPlateText1(string set_text)
    {
        if(plateText1 != null)
        {
            plateText1.text = set_text;
        }
    }

    public void SetPositionImg(Sprite set_spr)
    {
        if(positionImg != null)
        {
            positionImg.sprite = set_spr;
            positionImg.SetNativeSize();
        }
    }
}
