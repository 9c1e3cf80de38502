/*
 * Drives a gacha popup with two panels, a details panel and a rate panel, and DispShousai and
 * DispTeikyou show one of them at a time. The details content sits under a parent object that
 * callers fetch with GetShousaiParent and can clear with DeleteShousaiChildObj before refilling
 * it. SetTeikyou maps a rarity label to one row of the rate list and either hides that row or
 * writes its percentage.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ガチャの詳細や提供割合を表示するポップアップ用コントローラ
/// </summary>
public class cSceneGachaPopupController : cPopupController
{
    [SerializeField]
    [Header("ガチャの詳細や提供割合の表示用データ")]
    private GameObject shousaiObj;

    [SerializeField]
    private GameObject teikyouObj;

    [SerializeField]
    private GameObject shousaiParentObj;

    [SerializeField]
    private GameObject[] teikyouListObj;

    [SerializeField]
    private Text[] teikyoNumberText;

    /// <summary>
    /// 開始時に一回呼ばれる処理
    /// </summary>
    private void Awake()
    {

    }

    /// <summary>
    /// 処理開始
    /// </summary>
    private void Start()
    {

    }

    /// <summary>
    /// 詳細を表示
    /// </summary>
    public void DispShousai()
    {
        if (shousaiObj != null)
        {
            shousaiObj.SetActive(true);
        }
        if (teikyouObj != null)
        {
            teikyouObj.SetActive(false);
        }
    }

    /// <summary>
    /// 提供割合を表示
    /// </summary>
    public void DispTeikyou()
    {
        if (shousaiObj != null)
        {
            shousaiObj.SetActive(false);
        }
        if (teikyouObj != null)
        {
            teikyouObj.SetActive(true);
        }
    }

    /// <summary>
    /// 詳細の親オブジェクトを取得
    /// </summary>
    /// <returns></returns>
    public GameObject GetShousaiParent()
    {
        return shousaiParentObj;
    }

    /// <summary>
    /// 詳細の子オブジェクトを削除
    /// </summary>
    public void DeleteShousaiChildObj()
    {
        // Destroy only removes objects at the end of the current frame, so the children are still
        // under the parent until then.
        if (shousaiParentObj != null)
        {
            foreach (Transform child in shousaiParentObj.transform)
            {
                Destroy(child.gameObject);
            }
        }
    }

    /// <summary>
    /// レア度ごとの提供割合をセット
    /// </summary>
    /// <param name="rare_text"></param>
    /// <param name="number_ritu"></param>
    public void SetTeikyou(string rare_text, float number_ritu)
    {
        // Labels UR, SSR, SR, R and N select rows 0 to 4 of both teikyouListObj and
        // teikyoNumberText, so both inspector arrays must be ordered that way. Any other label
        // keeps index 0 and writes to the UR row.
        int index = 0;
        if (rare_text == "UR")
        {
            index = 0;
        }
        else if (rare_text == "SSR")
        {
            index = 1;
        }
        else if (rare_text == "SR")
        {
            index = 2;
        }
        else if (rare_text == "R")
        {
            index = 3;
        }
        else if (rare_text == "N")
        {
            index = 4;
        }

        if (teikyouObj != null)
        {
            // A rate of zero or less hides the row instead of showing 0％.
            if (number_ritu <= 0f)
            {
                teikyouListObj[index].SetActive(false);
            }
            else
            {
                teikyouListObj[index].SetActive(true);
                // Concatenating with string.Empty uses the float's default text conversion, so 3
                // shows as 3％ and 2.5 as 2.5％.
                teikyoNumberText[index].text = string.Empty + number_ritu + "％";
            }
        }
    }
}
