/*
 * Fills one character plate in a list from a cManagerCharData.Parameta record and passes taps on
 * to the owning cPelvetorBuinController. Init resets the per-plate state. SetManagerStatus then
 * writes the ID, the name, five level and point texts, the MAX markers and the limit-break label
 * in one pass. OnDispShousai later hands the stored ID back to the controller. The image setters
 * and the callback are independent of that pass and can be called in any order.
 */
using UnityEngine;
using UnityEngine.UI;

public class cPelvetorManagerPlate : MonoBehaviour
{
    [SerializeField]
    private Image rarePlateImg; //レアの土台

    [SerializeField]
    private Image rareIconImg; //レアのキラキラ

    [SerializeField]
    private Image faceImg; //キャラアイコン

    [SerializeField]
    private Image gakunenImg; //学年アイコン

    [SerializeField]
    private GameObject readerObj; //タッチに反応しなくする用のやつ

    [SerializeField]
    private Text nameText; //名前

    /// <summary>
    /// When assigned, levelText, levelMaxText and pointText each need at least five elements,
    /// because SetManagerStatus writes indices 0 to 4 directly.
    /// </summary>
    [SerializeField]
    public Text[] levelText; //能力レベル

    [SerializeField]
    public GameObject[] levelMaxText; //レベルMAXの表示
    
    [SerializeField]
    public Text[] pointText; //ポイント


    public Image pFaceImage { get { return( faceImg  ); } }

    private bool managerFlg = false; //こっちはキャラ選択リストで使う

    /// <summary>
    /// Init sets this to -1, and it stays -1 until SetCharId or SetManagerStatus runs;
    /// OnDispShousai passes it on unchanged.
    /// </summary>
    private int charId = -1; //利用するキャラID

    private bool selectFlg = false; //選択中フラグ
    private cPelvetorBuinController buinController; //呼び出し元


    //限界突破の表示
    [Header("限界突破の表示")]
    [SerializeField]
    private GameObject genkaiObj;

    private Text genkaiText;


    void Awake() {
    }

	// Update is called once per frame
	void Update () {

    }

    public delegate void BuinCallBack();

    private BuinCallBack buinCB; //コールバック関数

    /// <summary>
    /// Resets the flags and the ID and clears the name, but leaves the sprites, level texts and
    /// limit-break label as they were; SetManagerStatus overwrites those.
    /// </summary>
    public void Init() {

        managerFlg = false;
        charId = -1;
        selectFlg = false;
        SetDarkImgActive(false);
        SetSelectIconActive(false);

        //名前
        SetName(string.Empty);


    }

    public void SetBuinController( cPelvetorBuinController buin_ctr ) {
        buinController = buin_ctr;
    }

    public void SetCharId( int set_id ) {
        charId = set_id;
    }

    public void SetRarePlateImg( Sprite set_img ) {
        if ( rarePlateImg != null ) {
            rarePlateImg.sprite = set_img;
        }
    }


    public void SetRareIconImg( Sprite set_img ) {
        if ( rareIconImg != null ) {
            rareIconImg.sprite = set_img;
            // Resizes the image to the sprite's pixel size, so the sparkle icon takes each
            // sprite's own dimensions rather than the rect set in the editor.
            rareIconImg.SetNativeSize();
        }
    }

       
    //顔
    public void SetManagerFaceImg( Sprite set_img ) {
        if ( faceImg != null ) {
            faceImg.sprite = set_img;
        }
    }


    //学年アイコン
    public void SetGakunenIcon(Sprite set_img ) {
        if ( gakunenImg != null ) {
            gakunenImg.sprite = set_img;
        }
    }


    //名前
    public void SetName( string set_name ) {
        if ( nameText != null ) {
            // Concatenating onto string.Empty turns a null name into an empty text instead of a
            // null one.
            nameText.text = string.Empty + set_name;
        }
    }


    //ステータス
    public void SetManagerStatus(cManagerCharData.Parameta manage_para ) {
        SetCharId( manage_para.id );        //IDセット

        SetName( manage_para.GetFullName() );//名前 性+名称

        //level
        if ( levelText != null ) {
            // Slots 0 to 4 take iya, kia, oue, zai and sid in that order, and the point texts
            // below use the same order, so any layout change must keep all three arrays aligned.
            levelText[0].text = "lv." + manage_para.lviya;
            levelText[1].text = "lv." + manage_para.lvkia;
            levelText[2].text = "lv." + manage_para.lvoue;
            levelText[3].text = "lv." + manage_para.lvzai;
            levelText[4].text = "lv." + manage_para.lvsid;
        }

        //point
        if ( pointText != null ) {
            pointText[0].text = string.Empty + manage_para.GetNowiya();
            pointText[1].text = string.Empty + manage_para.GetNowkia();
            pointText[2].text = string.Empty + manage_para.GetNowoue();
            pointText[3].text = string.Empty + manage_para.GetNowzai();
            pointText[4].text = string.Empty + manage_para.GetNowsid();
        }

        //MAX時表示レベル
        if (levelMaxText != null ) {
            // A marker is shown for each stat whose level equals the current maximum; with a
            // maximum of 10, a stat at lv.10 shows its marker and one at lv.9 hides it.
            int now_max_lv = manage_para.GetMaxLV();
            levelMaxText[0].SafeSetActivate( manage_para.lviya == now_max_lv );
            levelMaxText[1].SafeSetActivate( manage_para.lvkia == now_max_lv );
            levelMaxText[2].SafeSetActivate( manage_para.lvoue == now_max_lv );
            levelMaxText[3].SafeSetActivate( manage_para.lvzai == now_max_lv );
            levelMaxText[4].SafeSetActivate( manage_para.lvsid == now_max_lv );
        }

        //限界突破
        SetGenkaiToppa(manage_para.lvunit);
    }

    //////////////////////////////////////
    //表示関係

    //暗くしない
    public void SetDarkImgActive( bool set_visible ) {
        return;
    }

    //選択中フラグ非表示
    public void SetSelectIconActive( bool set_visible ) {
        return;
    }

    public void SetRaderIconActive( bool set_visible ) {
        if ( readerObj != null ) {
            readerObj.SetActive(set_visible);
        }
    }


    public void SetManagerFlg( bool set_flg ) {
        managerFlg = set_flg;
    }

    //コールバック関数設定
    public void SetCallBack(BuinCallBack cb ) {
        buinCB = cb;
    }


    //遅れて表示
    public void OnStartCallBack() {
        // With no callback registered through SetCallBack, the call only logs.
        if ( buinCB != null ) {
            buinCB();
            Debug.Log("OnStartCallBack OK");
        } else {
            Debug.Log("OnStartCallBack NG");
        }
    }


    //詳細を表示する
    public void OnDispShousai() {
        // Without SetBuinController the tap does nothing.
        if( buinController != null ) {
            buinController.OnDispShousaiManager( charId );
        }
    }

    public void OnPlayErrorSe() {
    }

    //限界突破オン
    //
    //  true - 突破してる
    //  false - 突破してない
    public void SetGenkaiToppaActive( bool set_flg ) {
        if( genkaiObj != null ) {
            genkaiObj.SetActive( set_flg );
        }
    }


    //限界突破状態代入
    public void SetGenkaiToppa( int set_lvunit ) {
        // The Text is looked up once on genkaiObj and then cached; if genkaiObj has no Text
        // component, the label is neither filled nor shown nor hidden.
        if( genkaiText == null && genkaiObj != null ) {
            genkaiText = genkaiObj.GetComponent<Text>();
        }

        if( genkaiText != null ) {
            // A positive value shows as a plus-prefixed count, so 3 becomes "+3"; zero or a
            // negative value clears the text and hides the object.
            if( set_lvunit > 0 ) {
                genkaiText.text = "+" + set_lvunit;
                SetGenkaiToppaActive( true );  //表示
            }else {
                genkaiText.text = string.Empty;
                SetGenkaiToppaActive( false );
            }
        }
    }
}
