/*
 * Runs the character look editor. OnEnable loads the seven part values (hair, eye, eyebrow, nose,
 * ear, mouth, skin) from cGlobalData.editSelectCharactor and snapshots them for Reset. Init then
 * fills the button labels, builds the list for category 0 and applies every part to the model. A
 * category button rebuilds the scroll list with cEditParts entries; picking one writes its number
 * into the working parameters and reapplies that part through the static SetModelParts.
 * SaveEditData sends the looks to the server, and the server notification or error path copies
 * them into the global character and shows a completion popup.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;
/// <summary>
/// ユニットエディットクラス
/// </summary>
public class cUnitEdit : cMonoBehaviourEx {

    [SerializeField]
    GameObject m_BaseObject;

    [SerializeField]
    GameObject m_Content;

    [Header( "スクロールの親オブジェクト" )]
    [SerializeField]
    GameObject scrollParent;

    /// <summary>
    /// One parts table per category, indexed 0 to 6 in the order hair, eye, eyebrow, nose, ear,
    /// mouth, skin; a row's position is its part number and its detail field is the display name.
    /// </summary>
    [SerializeField]
    cExcelData_PartsList[] m_EditPartsList;


    /// <summary>
    /// The buttons and both label arrays share the category index; SetItemButtonSpriteChange loops
    /// over this array's length and indexes the label arrays with it, so they need at least as many
    /// entries.
    /// </summary>
    [SerializeField]
    [Header( "ボタンのコントロールリスト" )]
    cButtonTouchEffect[] m_ItemButtonList;

    [Header("ボタンの文字:数字")]
    [SerializeField]
    Text[] m_ItemBText1List;

    [Header( "ボタンの文字:名前" )]
    [SerializeField]
    Text[] m_ItemBText2List;

    /// <summary>
    /// Element 0 is the sprite for the selected category and element 1 is the sprite for the
    /// others.
    /// </summary>
    [Header( "ボタンの画像リスト" )]
    [SerializeField]
    Sprite[] m_ButtonSpriteList;

    /// <summary>
    /// The entry whose frame is lit, kept so the next selection can turn it off.
    /// </summary>
    cEditParts m_SelectParts;

    /// <summary>
    /// Category 0 to 6; it chooses which label pair and which parameter field OnSelectParts
    /// updates.
    /// </summary>
    int m_EditMode;    //編集モード

    cCharactorData.Parameta m_NowCharaParam;    // 編集中のデータ

    [SerializeField]
    GameObject m_ModelObject;

    [SerializeField]
    RuntimeAnimatorController m_AnimatorController;

    /// <summary>
    /// Assigning a model also gives its Animator m_AnimatorController when both exist; Unity's bool
    /// test treats a destroyed object as missing.
    /// </summary>
    public GameObject Model { set { 
        m_ModelObject = value; 
        
        if( m_ModelObject )
        {
            Animator ani = m_ModelObject.GetComponent<Animator>();
            if( ani )
            {
                ani.runtimeAnimatorController = m_AnimatorController;
            }
        }
    
    } }

    /// <summary>
    /// Part values captured in OnEnable, in category order, which Reset restores.
    /// </summary>
    int[] m_OldCharaParam = new int[7];

    /// <summary>
    /// SetModelParts case 6 indexes this array directly with the skin value, so it needs an entry
    /// for every skin number in use.
    /// </summary>
    [SerializeField]
    Texture2D[] m_FaceSkinTexture;

    /// <summary>
    /// Set only by Notify from the server reply, just before LooksEditConnenctSuccess reads it.
    /// </summary>
    cServerConnectManager.cReceiveItem resData = null;

    void Awake()
    {
        // When the object has a PlayMaker FSM with a "Scene" variable, that variable is pointed at
        // the SceneLobby object.
        PlayMakerFSM fsm = base.gameObject.GetComponent<PlayMakerFSM>();
        if( fsm != null )
        {
            FsmGameObject scene = fsm.FsmVariables.GetFsmGameObject( "Scene" );
            if( scene != null )
            {
                scene.Value = GameObject.Find( "SceneLobby" );
            }
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        // Category 0 is set first, which builds the hair list and highlights the first button
        // before the labels are written.
        OnEditButtonPress(0);

        // The "00" format matches the two-digit text from cEditParts.SetPartsNo for values under
        // 100, so a label looks the same whether it is set here or by a selection.
        m_ItemBText1List[0].text = m_NowCharaParam.hair.ToString("00");
        m_ItemBText1List[1].text = m_NowCharaParam.eye.ToString("00");
        m_ItemBText1List[2].text = m_NowCharaParam.eyebro.ToString("00");
		m_ItemBText1List[3].text = m_NowCharaParam.nose.ToString("00");
		m_ItemBText1List[4].text = m_NowCharaParam.ear.ToString("00");
		m_ItemBText1List[5].text = m_NowCharaParam.mouth.ToString("00");
		m_ItemBText1List[6].text = m_NowCharaParam.skin.ToString("00");

        string work_str = "オリジナル";
        // A value at or past the category's table size shows the fixed fallback name; for example,
        // hair 12 with 10 table rows gets the fallback.
        if(m_NowCharaParam.hair < m_EditPartsList[0].param.Count) m_ItemBText2List[0].text = m_EditPartsList[0].param[m_NowCharaParam.hair].detail;
        else m_ItemBText2List[0].text = work_str;

        if(m_NowCharaParam.eye < m_EditPartsList[1].param.Count ) m_ItemBText2List[1].text = m_EditPartsList[1].param[m_NowCharaParam.eye].detail;
        else m_ItemBText2List[1].text = work_str;

        if(m_NowCharaParam.eyebro < m_EditPartsList[2].param.Count ) m_ItemBText2List[2].text = m_EditPartsList[2].param[m_NowCharaParam.eyebro].detail;
        else m_ItemBText2List[2].text = work_str;

        if(m_NowCharaParam.nose < m_EditPartsList[3].param.Count ) m_ItemBText2List[3].text = m_EditPartsList[3].param[m_NowCharaParam.nose].detail;
        else m_ItemBText2List[3].text = work_str;

        if(m_NowCharaParam.ear < m_EditPartsList[4].param.Count ) m_ItemBText2List[4].text = m_EditPartsList[4].param[m_NowCharaParam.ear].detail;
        else m_ItemBText2List[4].text = work_str;

        if(m_NowCharaParam.mouth < m_EditPartsList[5].param.Count) m_ItemBText2List[5].text = m_EditPartsList[5].param[m_NowCharaParam.mouth].detail;
        else m_ItemBText2List[5].text = work_str;

        if(m_NowCharaParam.skin < m_EditPartsList[6].param.Count) m_ItemBText2List[6].text = m_EditPartsList[6].param[m_NowCharaParam.skin].detail;
        else m_ItemBText2List[6].text = work_str;

        // All seven categories are applied after the labels, so the model matches the loaded
        // values.
        SetModelPartsAll();
    }

    void OnEnable()
    {
        // When a global edit character exists, the working parameters are rebuilt from it through
        // cCharactorDataJson.Parameta.
        cCharactorDataJson.Parameta param = new cCharactorDataJson.Parameta();
        if (cGlobalData.editSelectCharactor != null)
        {
            param.SetJsonParameta( cGlobalData.editSelectCharactor );
            m_NowCharaParam = param.CreateParam();
        }

        // Falls back to a default Parameta when neither the global character nor an earlier enable
        // supplied one.
        if (m_NowCharaParam == null)
        {
            m_NowCharaParam = new cCharactorData.Parameta();
        }
        // With no selection, a copy of these parameters becomes the global edit character, which
        // saving updates.
        if (cGlobalData.editSelectCharactor == null)
        {
            cGlobalData.editSelectCharactor = (cCharactorData.Parameta)m_NowCharaParam.Clone();
        }

		// The snapshot is taken before Init and before any selection, so Reset returns to the
		// values the screen opened with.
		int[] work_param = { m_NowCharaParam.hair, m_NowCharaParam.eye, m_NowCharaParam.eyebro, m_NowCharaParam.nose, m_NowCharaParam.ear, m_NowCharaParam.mouth, m_NowCharaParam.skin };
		m_OldCharaParam = work_param;

        Init();
    }

    /// <summary>
    /// スクロールの再生成
    /// </summary>
    public void OnEditButtonPress( int no )
    {
        // The mode is stored before the list is rebuilt, because selections from the new entries
        // are applied to the field chosen by m_EditMode.
        m_EditMode = no;
        CreatePartsList(no);
        SetItemButtonSpriteChange(no);
    }

    public void SetItemButtonSpriteChange( int no )
    {
        // The selected category gets dark red text and sprite 0; every other category gets dark
        // blue text and sprite 1.
        Color col_on  = new Color32( 137 , 0 , 0 , 255);
        Color col_off = new Color32( 27 , 20 , 100 , 255);
        for( int i = 0 ; i < m_ItemButtonList.Length ; i++ )
        {
            if( i == no )
            {
                if( m_ItemButtonList[i] != null )
                {
                    m_ItemButtonList[i].SetButtonSprite( m_ButtonSpriteList[0] );
                }
                if( m_ItemBText1List[i] != null )
                {
                    m_ItemBText1List[i].color = col_on;
                }
                if( m_ItemBText2List[i] != null )
                {
                    m_ItemBText2List[i].color = col_on;
                }
            }
            else
            {
                if( m_ItemButtonList[i] != null )
                {
                    m_ItemButtonList[i].SetButtonSprite( m_ButtonSpriteList[1] );
                }
                if( m_ItemBText1List[i] != null )
                {
                    m_ItemBText1List[i].color = col_off;
                }
                if( m_ItemBText2List[i] != null )
                {
                    m_ItemBText2List[i].color = col_off;
                }
            }
        }
    }

    /// <summary>
    /// パーツリスト生成
    /// </summary>
    /// <param name="_id">_id</param>
    public void CreatePartsList(int _id)
    {
        // Without a scroll parent, nothing is cleared or built.
        if (scrollParent != null)
        {
            foreach (Transform chil in scrollParent.transform)
            {
                // Object.Destroy takes effect at the end of the frame, so the old entries are
                // still children while this loop runs.
                Object.Destroy(chil.gameObject);
            }

            // One entry per table row, numbered by row index, so an entry's number equals the part
            // value written when it is selected.
            for (int i = 0; i < m_EditPartsList[_id].param.Count; i++)
            {
                Sprite img = GetPartsSprite(_id, i);
                CreateEditPartsBase(i, m_EditPartsList[_id].param[i].detail, img);
            }
        }

    }

    /// <summary>
    /// 編集パーツの生成
    /// </summary>
    public void CreateEditPartsBase( int no , string name, Sprite sprite )
    {
        // Each call instantiates the entry prefab from Resources; an instance without cEditParts
        // still joins the list but shows no data and reports no selection.
        GameObject base_obj = GameObject.Instantiate( Resources.Load( "Prefab/UI/EditPartsBase" ) ) as GameObject;
        cEditParts parts = base_obj.GetComponent<cEditParts>();
        if( parts != null )
        {
            parts.Init();
            parts.SetPartsNo( no );
            parts.SetPartsName( name );
            parts.SetPartsImg(sprite);
            parts.SetUnitEditController( this );
        }

        // Scale is reset after parenting because assigning transform.parent keeps the world scale,
        // which would otherwise carry the parent's scaling into the entry.
        base_obj.transform.parent = scrollParent.transform;
        base_obj.transform.localScale = Vector3.one;
    }



    /// <summary>
    /// 編集パーツを選択したときの処理
    /// </summary>
    /// <param name="select_parts"></param>
    public void OnSelectParts( cEditParts select_parts )
    {
        // Only one entry is lit at a time: the previous one is switched off here, and the new one
        // lit itself in cEditParts.OnSelectParts.
        if( m_SelectParts != null ) // 古い選択を解除
        {
            m_SelectParts.SetCursorActive( false );
        }

        m_SelectParts = select_parts;
        
        // ボタンの文字をパーツ名に変更
        m_ItemBText1List[m_EditMode].text = select_parts.GetStrNo();
        m_ItemBText2List[m_EditMode].text = select_parts.GetStrName();

        switch(m_EditMode)
        {
            case 0:
                // The part value is parsed back from the entry's two-digit text; for example, "07"
                // gives 7.
                m_NowCharaParam.hair = int.Parse( select_parts.GetStrNo() );
                break;
            case 1:
                m_NowCharaParam.eye = int.Parse( select_parts.GetStrNo() );
                break;
            case 2:
                m_NowCharaParam.eyebro = int.Parse( select_parts.GetStrNo() );
                break;
            case 3:
                m_NowCharaParam.nose = int.Parse( select_parts.GetStrNo() );
                break;
            case 4:
                m_NowCharaParam.ear = int.Parse( select_parts.GetStrNo() );
                break;
            case 5:
                m_NowCharaParam.mouth = int.Parse( select_parts.GetStrNo() );
                break;
            case 6:
                m_NowCharaParam.skin = int.Parse( select_parts.GetStrNo() );
                break;
        }

        // Only the category being edited is reapplied to the model.
        SetModelParts( m_NowCharaParam , m_EditMode , m_ModelObject , m_FaceSkinTexture );
        
    }

    /// <summary>
    /// モデル全体のパーツ設定
    /// </summary>
    void SetModelPartsAll()
    {
        // Walks all seven categories in order, including the hair rebuild of case 0.
        for( int i = 0 ; i < 7 ; i++ )
        {
            SetModelParts( m_NowCharaParam , i , m_ModelObject , m_FaceSkinTexture );
        }
    }

    /// <summary>
    /// 選手のモデルパーツ設定
    /// </summary>
    public static void SetModelParts( cCharactorData.Parameta _param , int _id , GameObject _obj , Texture2D[] _texture )
    {
        // Static, so it can apply parts to any model passed in; _id picks both the switch case and
        // the matching value from setparam.
        GameObject load_obj = _obj;
        GameObject setting_obj = null;
        int[] setparam = { _param.hair , _param.eye , _param.eyebro , _param.nose , _param.ear , _param.mouth , _param.skin };

        switch( _id )
        {
            case 0:
                {
                    // The object at model path entry 0 is the parent for hair prefabs.
                    Transform charaParent = load_obj.transform.FindChild(cModelLoad.ModelPath[0]);

                    // 既存の頭髪オブジェクトを除外
                    for( int i = 0 ; i < charaParent.childCount ; i++ )
                    {
                        // Any child with "hair" in its name is destroyed. Destroy is deferred to
                        // the end of the frame, so the child count and indices stay valid during
                        // the loop.
                        if( charaParent.GetChild(i).name.IndexOf( "hair" ) >= 0 )
                        {
                            GameObject dest = charaParent.GetChild(i).gameObject;
                            Object.Destroy( dest );
                        }
                    }

                    // 新規頭髪オブジェクトを生成
                    string create_num = setparam[_id].ToString( "000" );

                    // Hair prefabs use three-digit names; for example, hair 7 loads
                    // ModelData/hair/hair_007.
                    Object obj = Resources.Load( "ModelData/hair/hair_" + create_num );

                    if( obj != null )
                    {
                        GameObject GetHairObj = GameObject.Instantiate( obj ) as GameObject;
                        GetHairObj.transform.SetParent( charaParent );
                        GetHairObj.transform.localScale = Vector3.one;
                        // The new hair sits at the parent's origin at unit scale, turned 90
                        // degrees about Y.
                        GetHairObj.transform.localEulerAngles = new Vector3( 0 , 90f , 0 );
                        GetHairObj.transform.localPosition = Vector3.zero;
                    }
                    else    // もし規定の髪を越えているならオリジナル
                    {
                        // A hair value with no prefab falls back to hair 000.
                        Object objOri = Resources.Load( "ModelData/hair/hair_000" );
                        GameObject getHairOri = GameObject.Instantiate( objOri ) as GameObject;
                        getHairOri.transform.SetParent( charaParent );
                        getHairOri.transform.localScale = Vector3.one;
                        getHairOri.transform.localEulerAngles = new Vector3( 0 , 90f , 0 );
                        getHairOri.transform.localPosition = Vector3.zero;
                    }
                }
                break;

            case 1:
            case 5:
                {
                        // Eye and mouth replace the main texture on their part object. The path is
                        // the category's local path, the three-digit value and "_1", so value 3
                        // ends in "003_1". A missing texture, object, renderer or material breaks
                        // out of the switch and leaves the model unchanged.
                        string path = cModelLoad.m_LocalPath[ _id ] + setparam[ _id ].ToString( "000" ) + "_1";
                        Texture2D setTexView = Resources.Load( path ) as Texture2D;

						if(setTexView == null)
							break;

						Transform charaParent = load_obj.transform.FindChild( cModelLoad.ModelPath[_id] );

						if(charaParent == null)
							break;
						
						setting_obj = charaParent.gameObject;

						if( setting_obj == null )
							break;
						
						Renderer renderChara = setting_obj.GetComponent<Renderer>();
						if(renderChara == null)
							break;

						// Renderer.material returns an instance belonging to this renderer, so
						// only this model's material changes.
						Material matChara = renderChara.material;
						if(matChara == null)
							break;

						matChara.mainTexture = setTexView;
                }
                break;

            case 2:
                {
                    string path = cModelLoad.m_LocalPath[ _id ] + setparam[ _id ].ToString( "000" ) + "_1";
                    Texture2D setTexView = Resources.Load( path ) as Texture2D;

					if(setTexView == null)
						break;

                    // The eyebrow texture goes to two objects, named by the path plus "2" and then
                    // "1". A missing one breaks the loop, so if "2" is absent, "1" is not set
                    // either.
                    for( int i = 0 ; i < 2 ; i++ )
                    {
                        Transform charaParent = load_obj.transform.FindChild( cModelLoad.ModelPath[_id] + (2-i).ToString() );

						if(charaParent == null)
							break;
                        
                        setting_obj = charaParent.gameObject;

						if( setting_obj == null )
							break;
                        
                        Renderer renderChara = setting_obj.GetComponent<Renderer>();
						if(renderChara == null)
							break;
						
						Material matChara = renderChara.material;
						if(matChara == null)
							break;
						
						matChara.mainTexture = setTexView;
                    }
                }
                break;

            case 4:
                {
                    // The ear uses the object at model path entry 3.
                    int charaPartsNo = 3;
                    Transform charaParent = load_obj.transform.FindChild( cModelLoad.ModelPath[charaPartsNo] );
                    
					if(charaParent == null)
						break;

					// Ear value 0 hides that object and any other value shows it.
					int hide_id = setparam[ _id ];
					if( hide_id == 0 )
					{
						charaParent.gameObject.SetActive( false );
					}
					else
					{
						charaParent.gameObject.SetActive( true );
					}
                }
                break;

            case 3:
                {
                        // The nose uses the children of the object at model path entry 4.
                        int charaPartsNo = 4;
					Transform charaParent = load_obj.transform.FindChild( cModelLoad.ModelPath[charaPartsNo] );

					if(charaParent == null)
						break;

					int no = setparam[ _id ];

					// Only the child whose index equals the nose value stays active; value 2 shows
					// the third child, and a value at or past the child count hides them all.
					for( int i = 0 ; i < charaParent.childCount ; i++ )
					{
						if( i == no )
						{
							charaParent.GetChild(i).gameObject.SetActive( true );
						}
						else
						{
							charaParent.GetChild(i).gameObject.SetActive( false );
						}
					}
                }
                break;

            case 6:
                {
					// The skin value indexes the texture array directly, and
					// cModelLoad.SetSkinTexture then applies the chosen texture to the model.
					Texture2D img = _texture[ setparam[ _id ] ];

                    if(load_obj == null)
						break;

					cModelLoad.SetSkinTexture( load_obj , img );
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 選手編集画面のリセット(開いたときの状態に戻す)
    /// </summary>
    public void Reset()
    {
        // Copies the OnEnable snapshot back and reapplies every part. Only the parameters and the
        // model change; the button labels keep their current text.
        m_NowCharaParam.hair = m_OldCharaParam[ 0 ];
        m_NowCharaParam.eye = m_OldCharaParam[ 1 ];
        m_NowCharaParam.eyebro = m_OldCharaParam[ 2 ];
        m_NowCharaParam.nose = m_OldCharaParam[ 3 ];
        m_NowCharaParam.ear = m_OldCharaParam[ 4 ];
        m_NowCharaParam.mouth = m_OldCharaParam[ 5 ];
        m_NowCharaParam.skin = m_OldCharaParam[ 6 ];

        SetModelPartsAll();
    }

    /// <summary>
    /// 編集データのセーブ
    /// </summary>
    public void SaveEditData()
    {
        // For an NPC character, a failure popup with only the right-hand OK button is shown and no
        // request is sent.
        if (m_NowCharaParam.npc)
        {
            cPopup popup = cSystem.SceneCtrl.Scene.CreateGeneralPurposePopup();
            if (popup != null)
            {
                popup.SetEnable(cPopup.eAccessType.Left, false);
                popup.SetEnable(cPopup.eAccessType.Caption | cPopup.eAccessType.Body | cPopup.eAccessType.Right, true);
                popup.SetMessage(cPopup.eAccessType.Caption, "セーブ失敗");
                popup.SetMessage(cPopup.eAccessType.Body, "甲子園編でプロ入りした選手のみエディットできます。");
                popup.SetMessage(cPopup.eAccessType.Right, "OK");
                popup.Open();
            }
            return;
        }

        if (cSystem.SceneCtrl.Scene != null)
        {
            // Shows the scene's connecting display before the request; LooksEditConnenctSuccess
            // calls InvisibleConnect afterwards.
            cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
        }
        LooksEditConnectStart();
    }


    /// <summary>
    /// 各パーツがどのIDのスプライトか帰す
    /// </summary>
    /// <param name="no"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    public Sprite GetPartsSprite( int no , int id )
    {
        // Maps a category to its icon loader: nose and ear use skin 0, skin uses body 0, and any
        // number outside 0 to 6 returns null, which SetPartsImg ignores.
        switch( no )
        {
            case 0:
                return SetSenshuHair( id );

            case 1:
                return SetSenshuEye( id );

            case 2:
                return SetSenshuEyeBrows( id );

            case 3:
                return SetSenshuNose( id , 0 );

            case 4:
                return SetSenshuEar( id , 0 );

            case 5:
                return SetSenshuMouth( id );

            case 6:
                return SetSenshuFace( 0 , id );


        }

        return null;
    }

    public Sprite SetSenshuFace( int body_id , int skin_id )
    {
        // body_id is overwritten with 0, so the passed body value does not affect the path; for
        // example, skin 2 loads Texture/charface/face_000_002.
        body_id = 0;
        string body = body_id.ToString( "000" );
        string skin = skin_id.ToString( "000" );

        string path = "Texture/charface/";
        string fileName = "face_" + body + "_" + skin;

        Sprite sprite = null;
        sprite = Resources.Load<Sprite>( path + fileName );

        return sprite;
    }

    public Sprite SetSenshuEar( int ear_id , int skin_id )
    {
        // For example, ear 5 with skin 0 loads Texture/charface/ear_005_000.
        string ear = ear_id.ToString( "000" );
        string skin = skin_id.ToString( "000" );

        string path = "Texture/charface/";
        string fileName = "ear_" + ear + "_" + skin;

        Sprite sprite = null;
        sprite = Resources.Load<Sprite>( path + fileName );

        return sprite;
    }

    public Sprite SetSenshuEye( int eye_id )
    {
        string eye = eye_id.ToString( "000" );

        string path = "Texture/charface/";
        string fileName = "eye_" + eye;

        Sprite sprite = null;
        sprite = Resources.Load<Sprite>( path + fileName );

        return sprite;
    }

    public Sprite SetSenshuEyeBrows( int eyebrows_id )
    {
        string eyebrows = eyebrows_id.ToString( "000" );

        string path = "Texture/charface/";
        string fileName = "eyebrows_" + eyebrows;

        Sprite sprite = null;
        sprite = Resources.Load<Sprite>( path + fileName );

        return sprite;
    }

    public Sprite SetSenshuHair( int hair_id )
    {
        string hair = hair_id.ToString( "000" );

        string path = "Texture/charface/";
        // Hair icons carry a "_2" suffix; for example, hair 4 loads Texture/charface/hair_004_2.
        string fileName = "hair_" + hair + "_2";

        Sprite sprite = null;
        sprite = Resources.Load<Sprite>( path + fileName );

        return sprite;
    }

    public Sprite SetSenshuMouth( int mouth_id )
    {
        string mouth = mouth_id.ToString( "000" );

        string path = "Texture/charface/";
        string fileName = "mouth_" + mouth;

        Sprite sprite = null;
        sprite = Resources.Load<Sprite>( path + fileName );

        return sprite;
    }

    public Sprite SetSenshuNose( int nose_id , int skin_id )
    {
        string nose = nose_id.ToString( "000" );
        string skin = skin_id.ToString( "000" );

        string path = "Texture/charface/";
        string fileName = "nose_" + nose + "_" + skin;

        Sprite sprite = null;
        sprite = Resources.Load<Sprite>( path + fileName );

        return sprite;
    }

    public void LooksEditConnenctSuccess()
    {
        // Hides the connecting display that SaveEditData showed.
        if (cSystem.SceneCtrl.Scene != null)
        {
            cSystem.SceneCtrl.Scene.InvisibleConnect();
        }

        // 通信成功判定(サーバからの文字が微妙にNGじゃない感じがするので変更、サーバ側が変わったらここもかえないと)
        bool success = false;
        if (resData != null && resData.common != null && resData.common.status == "OK")
        {
            success = true;
        }
        success = true;	//サーバからのデータがない為とりあえず成功として扱う

        // 通信成功
        if ( success == true )
        {
            // cGlobalData.editSelectCharactor is set in OnEnable even when the screen opened with
            // none selected.
            cGlobalData.editSelectCharactor.hair = m_NowCharaParam.hair;
            cGlobalData.editSelectCharactor.eye = m_NowCharaParam.eye;
            cGlobalData.editSelectCharactor.eyebro = m_NowCharaParam.eyebro;
            cGlobalData.editSelectCharactor.nose = m_NowCharaParam.nose;
            cGlobalData.editSelectCharactor.ear = m_NowCharaParam.ear;
            cGlobalData.editSelectCharactor.mouth = m_NowCharaParam.mouth;
            cGlobalData.editSelectCharactor.skin = m_NowCharaParam.skin;
        }

        // The completion popup, like the NPC popup, enables only the caption, body and right-hand
        // OK button.
        cPopup popup = cSystem.SceneCtrl.Scene.CreateGeneralPurposePopup();
        if (popup != null)
        {
            popup.SetEnable(cPopup.eAccessType.Left, false);
            popup.SetEnable(cPopup.eAccessType.Caption | cPopup.eAccessType.Body | cPopup.eAccessType.Right, true);
            popup.SetMessage(cPopup.eAccessType.Caption, "セーブ完了");
            popup.SetMessage(cPopup.eAccessType.Body, "セーブが完了しました。");
            popup.SetMessage(cPopup.eAccessType.Right, "OK");
            popup.Open();
        }
    }

    /// <summary>
    /// 通信失敗して無限ループではそうにないので成功時の画面遷移を実施
    /// </summary>
    public void LooksEditConnenctError()
    {
        // Runs the same completion as a received reply without refreshing resData, so the global
        // character is still updated and the completion popup is shown.
        cGlobalData.AddDebugStr("LooksEditConnenctError");
		LooksEditConnenctSuccess();
    }

    /// <summary>
    /// 通信の開始
    /// </summary>
    public void LooksEditConnectStart()
    {
        cGlobalData.AddDebugStr("cUnitEdit:LooksEditConnectStart");

		// Sends the character id and all seven part values; the reply comes back through Notify
		// with connect type DormitoryAppearanceEdit.
		cServerConnectManager.cEditLooks editLooks = new cServerConnectManager.cEditLooks()
		{
			id = m_NowCharaParam.id,
			eye = m_NowCharaParam.eye,
			eyebro = m_NowCharaParam.eyebro,
			nose = m_NowCharaParam.nose,
			mouth = m_NowCharaParam.mouth,
			ear = m_NowCharaParam.ear,
			hair = m_NowCharaParam.hair,
			skin = m_NowCharaParam.skin,
		};
        cSystem.ServerMgr.Connect_DormitoryAppearanceEdit( this , 2 , null , editLooks );
    }

    /// <summary>
    /// 通知から呼ばれる通信コールバック
    /// </summary>
    /// <param name="subject"></param>
    /// <returns></returns>
    public override bool Notify( cMonoBehaviourEx subject )
	{
		// 自分の興味を持った通知以外は処理に行かない
		// 複数の通知を同時に興味持つことができます
		if ( subject && subject.SubjectData != null )
		{
			// サーバーの通知
			if ( subject is cServerConnectManager )
			{
                // Each queued notification is handled in order. ConnectFinished for
                // DormitoryAppearanceEdit stores the reply and completes the save; ConnectError is
                // only logged here.
                for( int index = 0 ; index < subject.SubjectData.Count() ; index++ )
                {
                    cGlobalData.AddDebugStr( "cUnitEdit Notify :" + ( int )subject.SubjectData[index].Command );
                    switch( subject.SubjectData[index].Command )
                    {
                        case Library.Common.telvarenDefine.eSendType.ConnectFinished:
                            cGlobalData.AddDebugStr( "cUnitEdit telvarenDefine.eSendType.ConnectFinished" );
                            // Argument 0 holds the connect type and argument 1 the reply; a reply
                            // of another type becomes null through the as cast.
                            cServerConnectManager.eConnectType connectType = ( cServerConnectManager.eConnectType )( ( int )subject.SubjectData[ index ].Argument[ 0 ] );
                            bool recieveSuccess = ( bool )subject.SubjectData[ index ].Argument[ 2 ];

                            switch( connectType )
                            {
                                case cServerConnectManager.eConnectType.DormitoryAppearanceEdit:
                                    {
                                        resData = subject.SubjectData[ index ].Argument[ 1 ] as cServerConnectManager.cReceiveItem;
                                        LooksEditConnenctSuccess();
                                    }
                                    break;
                            }
                            break;

                        case Library.Common.telvarenDefine.eSendType.ConnectError:
                            cGlobalData.AddDebugStr( "cUnitEdit telvarenDefine.eSendType.ConnectError" );
                            break;

                        default:
                            break;
                    }
                }
			}
		}

		// After the queue is handled, a false result from CheckNotifyConnectError returns false;
		// otherwise the base Notify decides the result.
		if( !Library.Common.telvarenUtility.CheckNotifyConnectError( subject ) ) return false;

		return( base.Notify( subject ) );
	}
}
