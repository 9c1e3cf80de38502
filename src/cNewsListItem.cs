/*
 * Shows one news entry as a list row. SetData fills the icon, title, start date and "new" badge
 * from a server entry and records the entry's id, while cNewsController hooks showButton to open
 * that entry.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Library.Common;

public class cNewsListItem : MonoBehaviour
{
    //--------------------------------------------------------------
    //インスペクター
    //--------------------------------------------------------------

    /// <summary>
    /// アイコンImage
    /// </summary>
    [SerializeField]
    GameObject iconObj = null;

    /// <summary>
    /// タイトルText
    /// </summary>
    [SerializeField]
    Text nameText = null;

    /// <summary>
    /// 日付Text
    /// </summary>
    [SerializeField]
    Text dateText = null;

    /// <summary>
    /// Newバナー
    /// </summary>
    [SerializeField]
    public GameObject newObj = null;

    /// <summary>
    /// グレーアウトバナー
    /// </summary>
    [SerializeField]
    public GameObject grayObj = null;

    //見るボタン
    [SerializeField]
    public Button showButton = null;

    /// <summary>
    /// スプライト配列
    /// </summary>
    [SerializeField]
    Sprite[] iconSprites = null;

    //--------------------------------------------------------------
    //メンバ変数
    //--------------------------------------------------------------

    public int newsId { get; private set; }

    /// <summary>
    /// アイコン用スプライトの配列のリスト
    /// </summary>
    readonly string[] ICONSPRITE = { 
        "ks_menu_oshirase_mainte"
        ,"ks_menu_oshirase_oshirase"
        ,"ks_menu_oshirase_zyuyou"
        ,"ks_menu_oshirase_event"
        ,"ks_menu_oshirase_gacha"
        ,"ks_menu_oshirase_owabi"
    };
    //--------------------------------------------------------------
    /*!
     * 
     * @brief   設定
     * @param   NewsInfo
     * @param   
     * @return  
    */
    //--------------------------------------------------------------
    public void SetData(cServerConnectManager.cReceiveNewsList.cResultInfo.cNewsInfo set_data)
    {
        //画像設定
        if(iconObj != null && set_data.type - 1 < iconSprites.Length)
        {
            // type counts from 1, so type 2 picks iconSprites[1]; a type greater than
            // iconSprites.Length keeps the prefab's current sprite.
            iconObj.GetComponent<Image>().sprite = iconSprites[set_data.type - 1];
        }

        //名前設定
        if (nameText != null)
        {
            nameText.text = set_data.title;
        }

        //日付設定
        if(dateText != null) {
            DateTime data_tmp = set_data.StartAt;
            // Month and day are written without zero padding, so a StartAt of March 5 shows "3/5";
            // the year and time are dropped.
            dateText.text = data_tmp.Month + "/" + data_tmp.Day;
        }

        //新規バナー
        if(newObj != null) {
            // The badge shows only when new_flag is 1 and opened_flag is not 1: new_flag 1 with
            // opened_flag 0 shows it, and any new_flag other than 1 hides it.
            newObj.SetActive((set_data.new_flag == 1 && !(set_data.opened_flag == 1)));
        }
        //ニュースid設定
        newsId = set_data.id;
    }

    public void SetBannar(cServerConnectManager.cReceiveNewsList.cResultInfo.cBannarInfo set_data) {
        if(iconObj != null) {
        }
    }
}//public class cNewsListItem : MonoBehaviour
