// UTF-8
using UnityEngine;
using System;
using UnityEngine.UI;

public class cCharactorStatus : MonoBehaviour {
    #region ENUM
    //-----------------------------------------
    // 表示モード
    //-----------------------------------------
    public eSTATE_MODE m_StateMode;
    public enum eSTATE_MODE {
        STATE_PITCH,    // 0
        STATE_BAT,      // 1
    }
    #endregion

    //-----------------------------------------
    // パラメータ

    #region 811Bおよび812Bコード用
    [Header( "背景画像" )]
    [SerializeField]
    Sprite[] m_BaseSprite;

    /// <summary>
    /// Expects four sprites, chosen by GetNamePlateSprite: entry 0 for position 1, entry 1 for
    /// position 2, entry 2 for positions 3 to 6, and entry 3 for any other value.
    /// </summary>
    [Header( "ネームプレート画像" )]
    [SerializeField]
    Sprite[] m_NamePlateSprite;

    /// <summary>
    /// Read only by GetPositionSprite, which indexes up to entry 8, so this array needs at least
    /// nine sprites.
    /// </summary>
    [Header( "守備位置画像" )]
    [SerializeField]
    Sprite[] m_PotisionSprite;

    [Header( "スキル画像" )]
    [SerializeField]
    Sprite[] m_SkillSprite;

    [Header( "必殺技画像" )]
    [SerializeField]
    Sprite[] m_SpecialSprite;

    /// <summary>
    /// Indexed by break-ball type minus one, so type 1 uses entry 0; type 0 means an empty slot and
    /// is never looked up.
    /// </summary>
    [Header( "変化球画像" )]
    [SerializeField]
    Sprite[] m_BleakSprite;

    [Header( "選手の顔ウィンドウ画像" )]
    [SerializeField]
    Sprite[] m_RarityWindowSprite;

    [Header( "選手のレアリティ" )]
    [SerializeField]
    Sprite[] m_RaritySprite;

    /// <summary>
    /// Two panels: entry 0 is shown in pitching mode and entry 1 in batting mode, and exactly one
    /// of them is left active after each refresh or toggle.
    /// </summary>
    [Header( "ステータスオブジェクト" )]
    [SerializeField]
    GameObject[] m_StateObject;

    [Header( "ネームプレート" )]
    [SerializeField]
    Image m_NamePlate = null;

    [Header( "苗字文字列" )]
    [SerializeField]
    Text m_NameText = null;

    [Header( "守備適正" )]
    [SerializeField]
    Image m_Position = null;

    [Header( "守備適正文字列" )]
    [SerializeField]
    Text m_PositionText = null;

    [Header( "投手属性" )]
    [SerializeField]
    Text m_PitchType = null;

    /// <summary>
    /// Both entries get the same throwing-and-batting hand string, one for each panel.
    /// </summary>
    [Header( "利き腕" )]
    [SerializeField]
    Text[] m_Hand;

    [Header( "長打" )]
    [SerializeField]
    Text m_PowText = null;

    [Header( "巧打" )]
    [SerializeField]
    Text m_TecText = null;

    [Header( "守備走塁" )]
    [SerializeField]
    Text m_RunText =  null;

    [Header( "球威" )]
    [SerializeField]
    Text m_FstText = null;

    [Header( "変化球" )]
    [SerializeField]
    Text m_BrkText = null;

    [Header( "スタミナ" )]
    [SerializeField]
    Text m_StaText = null;

    /// <summary>
    /// Each object is switched on when the record reports an injury and off otherwise, on every
    /// refresh.
    /// </summary>
    [Header( "怪我時のステータス減少アニメーション" )]
    [SerializeField]
    GameObject[] m_KegaAnimePitcher;

    [Header( "打率" )]
    [SerializeField]
    Text m_AverageText = null;

    [Header( "本塁打" )]
    [SerializeField]
    Text m_HomerunText = null;

    [Header( "打点" )]
    [SerializeField]
    Text m_PointText = null;

    [Header( "球速" )]
    [SerializeField]
    Text m_SpeedText = null;

    [Header( "防御率" )]
    [SerializeField]
    Text m_ERAText = null;

    [Header( "怪我時のステータス減少アニメーション" )]
    [SerializeField]
    GameObject[] m_KegaAnimeBatter;

    //-----------------------------------------
    // スキル
    //-----------------------------------------

    [Header( "スキル無しの時の画像表示" )]
    [SerializeField]
    GameObject m_Ability = null;

    [Header( "スキル無しの時のレベル画像" )]
    [SerializeField]
    GameObject m_AbilityLv = null;

    [Header( "スキル有りの時のテキスト" )]
    [SerializeField]
    GameObject m_AbilityNameTextObj = null;

    /// <summary>
    /// SetText fills this object's Text with the "Lv." prefix and the skill level; it is shown only
    /// when the skill id is non-zero.
    /// </summary>
    [SerializeField]
    GameObject m_AbilityLvTextObj = null;
    
    //-----------------------------------------
    // 必殺技

    [Header( "必殺技" )]
    [SerializeField]
    Image m_Special = null;

    [Header( "必殺技が無いときのレベル画像" )]
    [SerializeField]
    GameObject m_SpecialLv =  null;

    [Header( "必殺技のレベルテキスト" )]
    [SerializeField]
    GameObject m_SpecialLvTextObj = null;
    

    //-----------------------------------------
    // 変化球

    [Header( "変化球種" )]
    [SerializeField]
    Image[] m_Bleak;

    /// <summary>
    /// Paired by index with m_Bleak and m_BleakObj, one slot each for up to three break balls.
    /// </summary>
    [Header( "変化球レベル" )]
    [SerializeField]
    Text[] m_BleakLv;

    /// <summary>
    /// UpdateStatusWindow hides indexes 0 to 2 without checking the length, so this array needs at
    /// least three entries.
    /// </summary>
    [Header( "変化球オブジェクトの表示/非表示用" )]
    [SerializeField]
    GameObject[] m_BleakObj;

    //-----------------------------------------
    // プレート

    [Header( "選手の顔ウィンドウ" )]
    [SerializeField]
    Image m_RarityWindow = null;

    [Header( "選手のレアリティ" )]
    [SerializeField]
    Image m_Rarity = null;


    /// <summary>
    /// Optional; when null, the face image step is skipped.
    /// </summary>
    [Header( "選手のプレート制御クラス" )]
    [SerializeField]
    cFacePlate m_FacePlate = null;

    /// <summary>
    /// Not null-checked; UpdateStatusWindow activates or deactivates it on every refresh.
    /// </summary>
    [Header( "怪我アイコン" )]
    [SerializeField]
    GameObject m_Kega = null;


    /// <summary>
    /// Toggled only by SetActiveItemEffectIcon, never by UpdateStatusWindow.
    /// </summary>
    [Header( "アイテムアイコン" )]
    [SerializeField]
    GameObject m_ItemEffect = null;

    /// <summary>
    /// Optional; when null, the special-move image and level block is skipped entirely.
    /// </summary>
    [Header( "必殺技入れ替え用のクラス" )]
    [SerializeField]
    cFavoriteChanger m_FavChanger= null;
    #endregion

    /// <summary>
    /// Record drawn by UpdateStatusWindow; while it is null the refresh returns at once, so nothing
    /// is drawn until a setter runs and a refresh follows.
    /// </summary>
    private cCharactorData.Parameta m_Status = null;
    /// <summary>
    /// Passed to each GetNow...Item call and to GetSpeedCalculationItem, so one record can be shown
    /// with or without item-adjusted values.
    /// </summary>
    private bool itemFlg = false;

    private cFacePlateSpriteChanger m_FChanger = null;
    /// <summary>
    /// Lazily finds the shared sprite source and caches it in m_FChanger. It tries a scene-specific
    /// path chosen by cSystem.SceneCtrl.NextSceneName, then an object named FaceSpriteChanger, then
    /// the "(Clone)" name, and finally instantiates the prefab from Resources. If every step fails
    /// it returns null and leaves the cache empty, so the search runs again on the next access.
    /// </summary>
    private cFacePlateSpriteChanger pFChanger
    {
        get
        {
            if ( m_FChanger == null ) {
                GameObject _wk = null;

                if (cSystem.SceneCtrl.NextSceneName == "Main") {
                    _wk = GameObject.Find("UI/FaceSpriteChanger");
                } else {
                    _wk = GameObject.Find("SceneLobby/Variable/Common/FaceSpriteChanger");
                }

                if( _wk != null ) {
                    m_FChanger = _wk.GetComponent<cFacePlateSpriteChanger>();
                } else {
                    // 自分で部品検索
                    _wk =GameObject.Find("FaceSpriteChanger");
                    if( _wk == null ) {
                        _wk =GameObject.Find("FaceSpriteChanger(Clone)");
                    }

                    if ( _wk != null ) {
                        m_FChanger = _wk.GetComponent<cFacePlateSpriteChanger>();
                    } else {


                        // 自分で作る
                        GameObject _new_Obj = GameObject.Instantiate( Resources.Load( "Prefab/UI/FaceSpriteChanger" ) ) as GameObject;
                        if( _new_Obj != null ) {
                            // Dropping the "(Clone)" suffix lets later plain-name GameObject.Find
                            // calls locate this instance instead of creating another one.
                            _new_Obj.name = "FaceSpriteChanger";                            
                            m_FChanger = _new_Obj.GetComponent<cFacePlateSpriteChanger>();
                        }
                    }
                }
            }


            return m_FChanger;
        }
    }



    void Start () {
        // In Unity, OnEnable runs before Start, so a record set before activation is drawn once
        // and then cleared here; later refreshes return early until a setter is called again.
        m_Status = null;
	}

    void Update () {
	}

    public void OnEnable() {
        // Redraws each time the object becomes active, so a record set while the object is
        // inactive is shown on activation.
        UpdateStatusWindow();
    }

    public void SetStatusData( cCharactorData.Parameta _para ) {
        // Stores the record without item effects and does not redraw; call UpdateStatusWindow or
        // re-enable the object afterwards.
        m_Status = _para;
        itemFlg = false;
    }

    public void SetStatusDataItem( cCharactorData.Parameta _para, bool item_flg ) {
        m_Status = _para;
        itemFlg = item_flg;
    }

    /// <summary>
    /// Redraws every part from m_Status. The mode is taken from mainposition, where 1 means
    /// pitching and any other value batting, and this overrides a mode chosen earlier by
    /// StatusChange.
    /// </summary>
    public void UpdateStatusWindow() {
        if ( m_Status == null ) return;

        if ( m_Status.mainposition == 1 ) {
            m_StateMode = eSTATE_MODE.STATE_PITCH;
        } else {
            m_StateMode = eSTATE_MODE.STATE_BAT;
        }

        if ( m_StateMode == eSTATE_MODE.STATE_PITCH ) {
            SetSprite( gameObject, m_BaseSprite[0] );
            m_StateObject[0].SetActive( true );
            m_StateObject[1].SetActive( false );
        } else {
            SetSprite( gameObject, m_BaseSprite[1] );
            m_StateObject[0].SetActive( false );
            m_StateObject[1].SetActive( true );
        }


        // 文字
        m_NameText.text = m_Status.GetFamilyName();

        // レアリティ画像(顔画像の枠)
        SetSprite( m_NamePlate, GetNamePlateSprite( m_Status.mainposition ) );
        // Both rarity sprites come from pFChanger, so the first refresh may trigger the scene
        // search or the prefab instantiation.
        SetSprite( m_RarityWindow, GetRarityWindowSprite( m_Status.rare ) );

        // 選手データ指定
        SetSprite( m_Rarity, GetRaritySprite( m_Status.rare ) );
        if ( m_FacePlate != null ) {
            m_FacePlate.ChangeSenshuFaceImg( m_Status );
        }

        if ( m_Status.injury == true ) {
            m_Kega.SetActive( true );
        } else {
            m_Kega.SetActive( false );
        }

        string _pitchtype = string.Empty;
        string _position = string.Empty;
        // Indexed directly by mainposition, so values outside 0 to 9 throw. Entries 0 and 2 are
        // empty strings, and for a pitcher the entry is replaced by the role chosen below.
        string[] positionstr = new string[] {
            string.Empty,
            "ピッチャー",    //01:ピッチャー
            string.Empty,
            "ファースト",   //03:ファースト
            "セカンド",     //04:セカンド
            "サード",       //05:サード
            "ショート",     //06:ショート
            "レフト",       //07:レフト
            "センター",     //08:センター
            "ライト",       //09:ライト
        };
        _pitchtype = positionstr[ m_Status.mainposition ];
        // The size is reset to 18 on every refresh because the pitcher branch raises it to 21 and
        // the same Text is reused for other players.
        m_PitchType.fontSize = 18;
        if ( m_Status.mainposition == 1 ) {
            _position = "投手";
            if ( m_Status.pitchtype == 0 ) {
                _pitchtype =  "先発";
            } else {
                _pitchtype = "抑え";
            }
            m_PitchType.fontSize = 21;
        } else if ( m_Status.mainposition == 2 ) {
            _position = "捕手";
        } else if ( 3 <= m_Status.mainposition && m_Status.mainposition <= 6 ) {
            _position = "内野";
        } else {
            _position = "外野";
        }

        m_PositionText.text = _position;
        m_PitchType.text = _pitchtype;

        // The string is built as the throwing hand followed by the batting hand; any batting value
        // other than 0 or 1 is shown as switch-hitting.
        string _hand = string.Empty;
        //0:右投、1:左投、
        // 右投げ
        if ( m_Status.pittingdominant == 0 ) {
            _hand = "右投";
        } else {
            _hand = "左投";
        }

        //0:右打ち、1:左打ち、2:両打ち
        if ( m_Status.battingdominant == 0 ) {
            _hand +=  "右打";
        //左打ち
        } else if ( m_Status.battingdominant == 1 ) {
            _hand += "左打";
        } else {
            _hand+= "両打";
        }

        m_Hand[0].text = _hand;
        m_Hand[1].text = _hand;
        m_PowText.text = m_Status.GetNowPowItem(itemFlg).ToString();
        m_TecText.text = m_Status.GetNowTecItem(itemFlg).ToString();
        m_RunText.text = m_Status.GetNowRunItem(itemFlg).ToString();
        m_FstText.text = m_Status.GetNowFstItem(itemFlg).ToString();
        m_BrkText.text = m_Status.GetNowBrkItem(itemFlg).ToString();
        m_StaText.text = m_Status.GetNowStaItem(itemFlg).ToString();

        // Packed as RGBA, one byte each from high to low: 0x1B1464FF unpacks to r=0x1B, g=0x14,
        // b=0x64, a=0xFF. When the player is injured, the second value replaces it before
        // unpacking.
        uint color = 0x1B1464FF;
        if ( m_Status.injury == true ) {
            color = 0x0049D1FF;
        }

        Color32 iro = new Color32( ( byte ) ( ( color >> 24 ) & 0xFF ),
                                    ( byte ) ( ( color >> 16 ) & 0xFF ),
                                    ( byte ) ( ( color >> 8 ) & 0xFF ),
                                    ( byte ) ( color & 0xFF ) );


        m_PowText.color = iro;
        m_TecText.color = iro;
        m_RunText.color = iro;
        m_FstText.color = iro;
        m_BrkText.color = iro;
        m_StaText.color = iro;

        for( int i = 0; i < m_KegaAnimePitcher.Length; ++i ) {
            if ( m_Status.injury == true) {
                m_KegaAnimePitcher[i].SetActive(true);
            } else {
                m_KegaAnimePitcher[i].SetActive(false);
            }
        }
      

        string _value = string.Empty;
        // Formatted to three decimals, then "0." is replaced by "."; for example, 0.325 becomes
        // "0.325" and then ".325".
        _value = ( m_Status.GetAverageCalculation()).ToString("f3");
        m_AverageText.text =  _value.Replace( "0.", "." );
        m_HomerunText.text = m_Status.rechomerun.ToString();
        m_PointText.text = m_Status.recaverage.ToString();
        m_SpeedText.text = m_Status.GetSpeedCalculationItem(itemFlg).ToString();

        // Two decimals, so 3.456 is shown as "3.46".
        m_ERAText.text = m_Status.GetERACalculation().ToString("f2");



        for( int i = 0; i < m_KegaAnimeBatter.Length; ++i ) {
            if ( m_Status.injury == true) {
                m_KegaAnimeBatter[i].SetActive(true);
            } else {
                m_KegaAnimeBatter[i].SetActive(false);
            }
        }

        //---------------------------------------------------
        //スキル読み込み
        //---------------------------------------------------

        if ( m_Status.skill == 0 ) {
            if ( m_Ability != null ) {
                m_Ability.SetActive( true );
            }
            if ( m_AbilityLv != null ) {
                m_AbilityLv.SetActive( true );
            }
            if ( m_AbilityNameTextObj != null ) {
                m_AbilityNameTextObj.SetActive( false );
            }
            if ( m_AbilityLvTextObj != null ) {
                m_AbilityLvTextObj.SetActive( false );
            }
        } else {
            if ( m_Ability != null ) {
                m_Ability.SetActive( false );
            }
            if ( m_AbilityLv != null ) {
                m_AbilityLv.SetActive( false );
            }


            // When the master lookup finds nothing, the name text is cleared so a previous
            // player's name is not left behind, and the level is still written.
            cServerConnectManager.cMasterSkillInfo skillData = cSystem.DatabaseMgr.GetSkill( m_Status.skill );
            if ( skillData == null ) {
                SetText( m_AbilityNameTextObj, string.Empty );
            } else {
                SetText( m_AbilityNameTextObj, skillData.name );
            }

            SetText( m_AbilityLvTextObj, "Lv." + m_Status.lvskill.ToString() );
            if ( m_AbilityNameTextObj != null ) {
                m_AbilityNameTextObj.SetActive( true );
            }
            if ( m_AbilityLvTextObj != null ) {
                m_AbilityLvTextObj.SetActive( true );
            }

        }

        if ( m_FavChanger != null ) {
            // Finisher 0 still sets an image, from GetFavoriteImg(0), and shows the placeholder
            // level object instead of the level text.
            if ( m_Status.finisher == 0 ) {
                SetSprite( m_Special, m_FavChanger.GetFavoriteImg( 0 ));
                if ( m_SpecialLv != null ) {
                    m_SpecialLv.SetActive( true );
                }
                if ( m_SpecialLvTextObj != null ) {
                    m_SpecialLvTextObj.SetActive( false );
                }
            } else {

                int __fini = m_Status.finisher;
                int __finiLv = m_Status.lvfinisher;

                SetSprite( m_Special, m_FavChanger.GetFavoriteImg( __fini ));
                if ( m_SpecialLv != null ) {
                    m_SpecialLv.SetActive( false );
                }
                SetText( m_SpecialLvTextObj, "Lv." + __finiLv );
                if ( m_SpecialLvTextObj != null ) {
                    m_SpecialLvTextObj.SetActive( true );
                }
            }   
        }

        // All three slots are hidden first so slots from a previously shown player do not stay
        // visible. Each slot is then shown only when its type is above zero, using
        // m_BleakSprite[type - 1], so type 3 uses entry 2.
        for ( int i = 0; i < 3; ++i ) {
            m_BleakObj[i].SetActive( false );
        }

        if ( m_Status.typeblk1 > 0 ) {
            m_BleakObj[0].SetActive( true );
            SetSprite( m_Bleak[0], m_BleakSprite[ m_Status.typeblk1 - 1 ] );
            m_BleakLv[0].text = ( ( m_Status.lvblk1 ) ).ToString();
        }
        if ( m_Status.typeblk2 > 0 ) {
            m_BleakObj[1].SetActive( true );
            SetSprite( m_Bleak[1], m_BleakSprite[ m_Status.typeblk2 - 1 ] );
            m_BleakLv[1].text = ( ( m_Status.lvblk2 ) ).ToString();
        }
        if ( m_Status.typeblk3 > 0 ) {
            m_BleakObj[2].SetActive( true );
            SetSprite( m_Bleak[2], m_BleakSprite[ m_Status.typeblk3 - 1 ] );
            m_BleakLv[2].text = ( ( m_Status.lvblk3 ) ).ToString();
        }
    }

    /// <summary>
    /// Uses the same grouping as the position text in UpdateStatusWindow: 1, then 2, then 3 to 6,
    /// and everything else goes to entry 3.
    /// </summary>
    public Sprite GetNamePlateSprite( int _position ) {
        if ( _position == 1 ) {
            return m_NamePlateSprite[ 0 ];
        } else if ( _position == 2 ) {
            return m_NamePlateSprite[ 1 ];
        } else if (3 <= _position && _position <= 6 ) {
            return m_NamePlateSprite[ 2 ];
        }
        return m_NamePlateSprite[ 3 ];
    }

    /// <summary>
    /// Positions 1 to 6 map to entries 0 to 5, 7 to entry 7 and 8 to entry 8; every other value,
    /// including 0 and 9, returns entry 6.
    /// </summary>
    public Sprite GetPositionSprite( int _position ) {
        if ( _position == 1 ) {
            return m_PotisionSprite[ 0 ];
        } else if ( _position == 2 ) {
            return m_PotisionSprite[ 1 ];
        } else if ( _position == 3 ) {
            return m_PotisionSprite[ 2 ];
        } else if ( _position == 4 ) {
            return m_PotisionSprite[ 3 ];
        } else if ( _position == 5 ) {
            return m_PotisionSprite[ 4 ];
        } else if ( _position == 6 ) {
            return m_PotisionSprite[ 5 ];
        } else if ( _position == 7 ) {
            return m_PotisionSprite[ 7 ];
        } else if ( _position == 8 ) {
            return m_PotisionSprite[ 8 ];
        }

        return m_PotisionSprite[ 6 ];
    }

    // リソースから画像を取得する
    public Sprite GetRarityWindowSprite( string _rarity ) {
        // Compares the code exactly and case-sensitively against five codes mapped to plate
        // indexes 0 to 4; an unknown or null code gets index 0, the same as "N".
        if ( _rarity == "N" ) {
            return pFChanger.GetRarePlate( 0 );
        } else if( _rarity == "R" ) {
            return pFChanger.GetRarePlate( 1 );
        } else if( _rarity == "SR" ) {
            return pFChanger.GetRarePlate( 2 );
        } else if( _rarity == "SSR" ) {
            return pFChanger.GetRarePlate( 3 );
        } else if( _rarity == "UR" ) {
            return pFChanger.GetRarePlate( 4 );
        }
        return pFChanger.GetRarePlate( 0 );
    }


    /// <summary>
    /// Same mapping as GetRarityWindowSprite, but it returns the icon through GetRareIcon.
    /// </summary>
    public Sprite GetRaritySprite( string _rarity ) {
        if ( _rarity == "N" ) {
            return pFChanger.GetRareIcon( 0 );
        } else if( _rarity == "R" ) {
            return pFChanger.GetRareIcon( 1 );
        } else if( _rarity == "SR" ) {
            return pFChanger.GetRareIcon( 2 );
        } else if( _rarity == "SSR" ) {
            return pFChanger.GetRareIcon( 3 );
        } else if( _rarity == "UR" ) {
            return pFChanger.GetRareIcon( 4 );
        }
        return pFChanger.GetRareIcon( 0 );
    }

    void SetSprite( GameObject _obj, Sprite _sprite ) {
        // _obj is not null-checked here; the Image overload then ignores a missing Image
        // component.
        Image img = _obj.GetComponent<Image>();
        SetSprite( img, _sprite );
    }

    void SetSprite( Image img, Sprite _sprite ) {
        if ( img != null ) {
            img.sprite = _sprite;
            // SetNativeSize resizes the Image to the sprite's pixel size, so the layout follows
            // each sprite rather than a fixed rectangle.
            img.SetNativeSize();
        }
    }

    void SetText( GameObject _obj, string _text ) {
        // Does nothing when the object or its Text component is missing.
        if ( _obj != null ) {
            Text text = _obj.GetComponent<Text>();
            if ( text != null ) {
                text.text = _text;
            }
        }
    }

    /// <summary>
    /// Toggles the mode and swaps the background and panel the same way UpdateStatusWindow does. It
    /// leaves m_Status unchanged, and the next UpdateStatusWindow resets the mode from
    /// mainposition.
    /// </summary>
    public void StatusChange() {
        if ( m_StateMode == eSTATE_MODE.STATE_PITCH ) {
            m_StateMode = eSTATE_MODE.STATE_BAT;
        } else {
            m_StateMode = eSTATE_MODE.STATE_PITCH;
        }

        if ( m_StateMode == eSTATE_MODE.STATE_PITCH ) {
            SetSprite( gameObject, m_BaseSprite[0] );
            m_StateObject[0].SetActive( true );
            m_StateObject[1].SetActive( false );
        } else {
            SetSprite( gameObject, m_BaseSprite[1] );
            m_StateObject[0].SetActive( false );
            m_StateObject[1].SetActive( true );
        }
    }

    /// <summary>
    /// アイテムアイコンの表示/非表示を変更
    /// </summary>
    /// <param name="set_active"></param>
    public void SetActiveItemEffectIcon (bool set_active) {
        // Null-checked, so a panel without an item icon still accepts the call.
        if( m_ItemEffect != null) {
            m_ItemEffect.SetActive( set_active );
        }
    }
}
