/*
 * Extends the plate for the result screen by collecting experience per stat and then marking the
 * stats that gained some. InitData resets the plate and zeroes five slots, SetLevelupTypeOne adds
 * gains one slot at a time, and SetLevelupEffect reads the totals to colour the texts red and pick
 * arrow sprites.
 */
using UnityEngine;
using UnityEngine.UI;


//店長名プレート
//リザルト画面の店長管理画面用
public class cPelvetorManagerPlateResult : cPelvetorManagerPlate
{
    [SerializeField]
    private Image[] m_LevelupArrowImage;
    /// <summary>
    /// 数値のスプライト
    /// ０：通常
    /// １：強化ポイント
    /// ２：強化ポイント大
    /// </summary>
    [SerializeField]
    private Sprite[] m_LevelUpArrowSprite;

    //ユニット経験値
    //ユニットごとの経験値
    private int[] levelupTypeExp = null;

    void Awake()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    //初期化
    public void InitData()
    {
        Init();
        if(levelupTypeExp == null) { levelupTypeExp = new int[5]; }     //強化ポイント取得ユニット
        for(int loop = 0; loop < 5; loop++) {
            levelupTypeExp[loop] = 0;
        }
    }

    //スキルポイント反映
    public void SetLevelupTypeOne(int maneStType,int getExp)
    {
        // Allocates the slots lazily, so gains can still be added when InitData was never called.
        if(levelupTypeExp == null) {
            //初期化されてない
            levelupTypeExp = new int[5];
            for(int loop = 0; loop < 5; loop++) {
                levelupTypeExp[loop] = 0;
            }
        }
        // Only indices 0 to 4 match, so a maneStType outside that range is ignored. Repeated calls
        // for one slot accumulate: 30 then 20 leaves 50.
        for (int loop = 0; loop < 5; loop++) {
            //足される側
            if(loop == maneStType) {
                levelupTypeExp[maneStType] += getExp;
            }
                
        }
    }


    //経験値表示
    public void SetLevelupEffect()
    {
        //チェック
        //文章出力
        if(levelText == null || levelText.Length < 5) { return; }
        if(pointText == null || pointText.Length < 5) { return; }
        if(m_LevelupArrowImage == null || m_LevelupArrowImage.Length < 5) { return; }

        Color Rcolor = new Color32(255, 0, 0, 255);         //赤

        int outputtype = 1;
        int outIcontype = 0;
        for(int loop = 0; loop < 5; loop++)
        {
            outIcontype = loop;
            outputtype = loop;

            //レベルアップしていたら赤くする
            if(levelupTypeExp[outputtype] > 0){
                levelText[outIcontype].color = Rcolor;
                pointText[outIcontype].color = Rcolor;
                int upnum = 0;
                // Sprite index is 1 when the total reaches EXP_PINK_VALUE, otherwise 2 when it
                // reaches EXP_RED_VALUE, otherwise 0. Slots with no gain keep their colour and
                // arrow as they were.
                if (cGlobalData.EXP_PINK_VALUE <= levelupTypeExp[outputtype])
                {
                    //大
                    upnum = 1;
                }
                else if(cGlobalData.EXP_RED_VALUE <= levelupTypeExp[outputtype])
                {
                    //特大
                    upnum = 2;
                }

                //画像
                if(m_LevelUpArrowSprite != null && upnum < m_LevelUpArrowSprite.Length) {
                    m_LevelupArrowImage[outIcontype].sprite = m_LevelUpArrowSprite[upnum];
                    m_LevelupArrowImage[outIcontype].gameObject.SetActive(true);
                }
                else
                {
                    m_LevelupArrowImage[outIcontype].gameObject.SetActive(false);
                }
            }
        }
    }
}
