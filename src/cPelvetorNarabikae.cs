/*
 * Drives the sort-and-filter popup for the player list and the manager list, and builds sorted
 * copies of those lists. OpenNarabikaePopup picks the mode and starts a grow animation, which
 * Update advances each frame until the popup waits for input. Button handlers then change a
 * working order and a position-filter mask; OK copies these into confirmed fields and starts the
 * shrink animation. Callers poll CheckNarabikaeEnd, call EndInit, and pass their lists to
 * GetSortSenshuList or GetSortManagerList, which read the working fields. Right after OK, the
 * working fields equal the confirmed ones.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 並び替えスクリプト
/// 
/// </summary>
public class cPelvetorNarabikae : MonoBehaviour
{
    //種別
    public enum ePopMode { SENSHU, MANAGER }            //SORT_TYPE_* と同じ値
    public enum eTabType { TAB_SENSHU, TAB_MANAGER }
    private readonly int SORT_TYPE_SENSHU = 0;   //選手
    private readonly int SORT_TYPE_MANAGER = 1;  //監督

    //並び順
    private readonly int SORT_NARABI_NONE = 0; //なし

    //監督・選手共通
    private readonly int SORT_NARABI_RARE = 1;  //レア
	//カードの「役割×ポジション
	//なので廃止

    //選手の並び
    private readonly int SORT_NARABI_KOUDA = 3;  //巧打
    /// <summary>
    /// Each order value is its shadowNarabiList index plus one. No constant here takes the value 2,
    /// so slot 1 matches no order defined in this class.
    /// </summary>
    private readonly int SORT_NARABI_CHODA = 4;  //長打
    private readonly int SORT_NARABI_SHUSO = 5;  //走力
    private readonly int SORT_NARABI_KYUUI = 6;  //球威
    private readonly int SORT_NARABI_HENKA = 7;  //変化球
    private readonly int SORT_NARABI_STUMI = 8;  //スタミナ

    //監督の並び
    private readonly int SORT_NARABI_IYASI = 9;	// 癒し
    private readonly int SORT_NARABI_OUEN = 10;	// 応援
    private readonly int SORT_NARABI_SIDOU = 11;	// 指導
    private readonly int SORT_NARABI_KIAI = 12;	// 気合
    private readonly int SORT_NARABI_ZAIMU = 13;	// 財務


    /// <summary>
    /// Equals the highest order value, so shadow updates cover values 1 to 13 through indices 0 to
    /// 12.
    /// </summary>
    private readonly int SORT_NARABI_MAX = 13;

    //絞込み
    private static readonly int SORT_SHIBORI_TOSHU = ( 1 << 0 ); //投手
    /// <summary>
    /// One bit per position group, and the mask combines them; all four together make 15.
    /// </summary>
    private static readonly int SORT_SHIBORI_HOSHU = ( 1 << 1 ); //捕手
    private static readonly int SORT_SHIBORI_NAIYA = ( 1 << 2 ); //内野手
    private static readonly int SORT_SHIBORI_GAIYA = ( 1 << 3 ); //外野手
    private readonly int SORT_SHIBORI_ALL = (SORT_SHIBORI_TOSHU | SORT_SHIBORI_HOSHU | SORT_SHIBORI_NAIYA | SORT_SHIBORI_GAIYA); //全て

    private readonly int SORT_SHIBORI_NONE = 0; //無し



    /// <summary>
    /// Popup states in order are idle, growing, waiting for input, shrinking and finished; EndInit
    /// returns the popup to idle.
    /// </summary>
    private readonly int SUBMODE_NONE = 0;
    private readonly int SUBMODE_OPEN = 1;
    private readonly int SUBMODE_WAIT = 2;
    private readonly int SUBMODE_CLOSE = 3;
    private readonly int SUBMODE_END = 4;


    /// <summary>
    /// Scale step per frame, not per second: opening goes 0.25, 0.5, 0.75, 1.0 and reaches the wait
    /// state on the fourth Update, whatever the frame rate.
    /// </summary>
    private readonly float POPUP_SPEED = 0.25f;


    /// <summary>
    /// Working values edited while the popup is open; the sort methods and shadow updates read
    /// these.
    /// </summary>
    private int sortType = 0;
    private int sortNarabiSenshu = 0;
    private int sortNarabiManager = 0;
    private int sortShibori = 0;
    private int subMode = 0;

    /// <summary>
    /// Confirmed values, written by OnInit and the OK button and restored into the working fields
    /// each time the popup opens, so edits made without OK are dropped on the next open.
    /// </summary>
    private int sortNarabiSenshuOK = 0;
    private int sortNarabiManagerOK = 0;
    private int sortShiboriOK = 0;

    private float popupScale = 0.0f;

    /// <summary>
    /// OK sets this after calling close, which clears it. It therefore stays true from OK until the
    /// next close.
    /// </summary>
    private bool okFlg = false;


    [SerializeField]
    private GameObject plateObj;

    [SerializeField]
    private GameObject senshuObj;

    [SerializeField]
    private GameObject managerObj;


    [SerializeField]
    private GameObject[] shadowNarabiList;

    [SerializeField]
    private GameObject[] shadowShiboriList;



    // Update is called once per frame
    void Update()
    {
        if( subMode == SUBMODE_OPEN ) {
            //ポップアップ
            popupScale += POPUP_SPEED;
            if( plateObj != null ) {
                Vector3 setScale = plateObj.transform.localScale;
                // Only x and y follow the animated value while z stays 1; the clamp below stops
                // growth at exactly 1.
                setScale.x = popupScale;
                setScale.y = popupScale;
                setScale.z = 1.0f;

                plateObj.transform.localScale = setScale;
            }

            if( popupScale >= 1.0f ) {
                popupScale = 1.0f;
                subMode = SUBMODE_WAIT;
            }


        } else if( subMode == SUBMODE_CLOSE ) {
            //ポップダウン
            popupScale -= POPUP_SPEED;
            if( plateObj != null ) {
                Vector3 setScale = plateObj.transform.localScale;
                setScale.x = popupScale;
                setScale.y = popupScale;
                setScale.z = 1.0f;

                plateObj.transform.localScale = setScale;
            }

            // Reaching zero marks the popup finished, and CheckNarabikaeEnd reports true until
            // EndInit or the next open changes the state.
            if( popupScale <= 0.0f ) {
                popupScale = 0.0f;
                subMode = SUBMODE_END;
            }

        }
    }

    //初期化
    public void OnInit() {
        // Both lists start ordered by rarity with all four position groups included, and the
        // confirmed copies match, so the first open shows these defaults.
        subMode = SUBMODE_NONE;

        //初期化
        sortNarabiSenshu = SORT_NARABI_RARE;
        sortNarabiManager = SORT_NARABI_RARE;
        sortShibori = SORT_SHIBORI_ALL;

        //並び替え用保存
        sortNarabiSenshuOK = sortNarabiSenshu;
        sortNarabiManagerOK = sortNarabiManager;
        sortShiboriOK = sortShibori;

        //シャドウ
        UpdateShadowNarabikae();
        UpdateShadowShiborikomi();
    }


    public void OnResetInit() {
        // Only the current mode is reset. The player mode restores both order and filter; the
        // manager mode restores only the order, because the filter is applied to the player list
        // alone. Confirmed values are untouched until OK.
        if( sortType == SORT_TYPE_SENSHU ) {
            sortNarabiSenshu = SORT_NARABI_RARE;
            sortShibori = SORT_SHIBORI_ALL;

            UpdateShadowNarabikae();
            UpdateShadowShiborikomi();

        } else if( sortType == SORT_TYPE_MANAGER ) {
            sortNarabiManager = SORT_NARABI_RARE;

            UpdateShadowNarabikae();

        }
    }

    //開いたときの初期化
    public void OpenInit() {
        // Copies the confirmed values for the current mode back into the working fields, so the
        // popup starts from what was last accepted.
        if( sortType == SORT_TYPE_SENSHU ) {
            sortNarabiSenshu = sortNarabiSenshuOK;
            sortShibori = sortShiboriOK;

            UpdateShadowNarabikae();
            UpdateShadowShiborikomi();

        } else if( sortType == SORT_TYPE_MANAGER ) {
            sortNarabiManager = sortNarabiManagerOK;

            UpdateShadowNarabikae();

        }

        UpdateShadowNarabikae();
        UpdateShadowShiborikomi();
    }

    //閉じたときの初期化
    public void EndInit() {
        // Without this call the state stays finished, and CheckNarabikaeEnd keeps returning true.
        subMode = SUBMODE_NONE;
    }



    //並び替えオープン
    public void OpenNarabikaePopup( int sort_type ) {
        sortType = sort_type;
        subMode = SUBMODE_OPEN;

        // The scale is zeroed here as well as in Update, so the plate does not show at its
        // previous size before the first animated frame.
        popupScale = 0.0f;
        OpenInit();

        if( plateObj != null ) {
            Vector3 setScale = plateObj.transform.localScale;
            setScale.x = popupScale;
            setScale.y = popupScale;
            setScale.z = 1.0f;

            plateObj.transform.localScale = setScale;
        }

        // Any value other than SORT_TYPE_SENSHU shows the manager panel here.
        if( sortType == SORT_TYPE_SENSHU ) {
            if( senshuObj != null ) {
                senshuObj.SetActive( true );
            }
            if( managerObj != null ) {
                managerObj.SetActive( false );
            }
        } else {
            if( senshuObj != null ) {
                senshuObj.SetActive( false );
            }
            if( managerObj != null ) {
                managerObj.SetActive( true );
            }
        }
    }


    //並び替え終了
    public void OnCloseNarabikaePopup() {
        // Ignored unless the popup is waiting for input, so a press during the grow animation or a
        // second close does nothing.
        if( subMode != SUBMODE_WAIT ) { return; }

        okFlg = false;
        subMode = SUBMODE_CLOSE;

        popupScale = 1.0f;

        if( plateObj != null ) {
            Vector3 setScale = plateObj.transform.localScale;
            setScale.x = popupScale;
            setScale.y = popupScale;
            setScale.z = 1.0f;

            plateObj.transform.localScale = setScale;
        }
    }

    //並び替え終了チェック
    public bool CheckNarabikaeEnd() {
        if( subMode == SUBMODE_END ) {
            return true;
        }

        return false;
    }



    //並び替え種別セット
    public void OnSetSortNarabi( int set_narabi ) {
        if( sortType == SORT_TYPE_SENSHU ) {
            // The value is stored as given. A value matching no shadow slot leaves every shadow
            // on, and an order the sort code does not handle keeps entries in input order.
            sortNarabiSenshu = set_narabi;

            cGlobalData.AddDebugStr( "sortNarabi:" + sortNarabiSenshu );

        } else if( sortType == SORT_TYPE_MANAGER ) {
            sortNarabiManager = set_narabi;

            cGlobalData.AddDebugStr( "sortNarabiManager:" + sortNarabiManager );

        }

        UpdateShadowNarabikae();
    }


    //並び替え絞込みセット
    public void OnSetSortShibori( int set_shibori ) {

        // Passing exactly the current mask returns early, so the last remaining group cannot be
        // switched off: with only pitchers (1) on, pressing pitcher keeps the mask at 1.
        if( sortShibori == set_shibori ) {
            return;
        }

        // Toggles one bit: with all groups on (15), pressing catcher (2) gives 13, and pressing it
        // again gives 15. The subtraction and addition act as a toggle only when the argument is a
        // single bit.
        if( ( sortShibori & set_shibori ) != 0 ) {
            sortShibori -= set_shibori;
        } else {
            sortShibori += set_shibori;
        }

        cGlobalData.AddDebugStr( "sortShibori:" + sortShibori );

        UpdateShadowShiborikomi();
    }


    //並び替え更新
    public void UpdateShadowNarabikae() {
        //シャドウ
        if( shadowNarabiList != null ) {
            // Requires at least 13 entries; a shorter array leaves every shadow as it was.
            if( shadowNarabiList.Length >= SORT_NARABI_MAX ) {
                for( int loop = 0; loop < SORT_NARABI_MAX; loop++ ) {
                    if( sortType == SORT_TYPE_SENSHU ) {
                        // The selected order's slot is its value minus one, and that is the only
                        // slot left unshadowed: rarity (1) clears slot 0 and shadows slots 1 to
                        // 12.
                        if( loop == sortNarabiSenshu - 1 ) {
                            shadowNarabiList[loop].SetActive( false );
                        } else {
                            shadowNarabiList[loop].SetActive( true );
                        }

                    } else if( sortType == SORT_TYPE_MANAGER ) {
                        if( loop == sortNarabiManager - 1 ) {
                            shadowNarabiList[loop].SetActive( false );
                        } else {
                            shadowNarabiList[loop].SetActive( true );
                        }
                    }
                }
            }
        }
    }


    //絞込み更新
    public void UpdateShadowShiborikomi() {
        //シャドウ
        if( shadowShiboriList != null ) {
            if( shadowShiboriList.Length >= 4 ) {
                //投手
                if( ( sortShibori & SORT_SHIBORI_TOSHU ) != 0 ) {
                    // A group included in the mask has its shadow hidden; slots 0 to 3 follow the
                    // four bits from lowest to highest.
                    shadowShiboriList[0].SetActive( false );
                } else {
                    shadowShiboriList[0].SetActive( true );
                }

                //捕手
                if( ( sortShibori & SORT_SHIBORI_HOSHU ) != 0 ) {
                    shadowShiboriList[1].SetActive( false );
                } else {
                    shadowShiboriList[1].SetActive( true );
                }

                //内野手
                if( ( sortShibori & SORT_SHIBORI_NAIYA ) != 0 ) {
                    shadowShiboriList[2].SetActive( false );
                } else {
                    shadowShiboriList[2].SetActive( true );
                }

                //外野手
                if( ( sortShibori & SORT_SHIBORI_GAIYA ) != 0 ) {
                    shadowShiboriList[3].SetActive( false );
                } else {
                    shadowShiboriList[3].SetActive( true );
                }
            }
        }
    }



    //リストを返す
    public List<cCharactorData.Parameta> GetSortSenshuList( List<cCharactorData.Parameta> get_list ) {
        //並び順
        int narabi_sub = sortNarabiSenshu; //リスト生成時にnarabi変更したら死ぬんだが



        // Builds a new list and never modifies the input. It keeps only entries whose position
        // group is in the filter, in descending order of the chosen stat. Each entry is inserted
        // into the growing result one at a time.
        List<cCharactorData.Parameta> list = new List<cCharactorData.Parameta>();

        if( get_list != null ) {
            for( int loop = 0; loop < get_list.Count; loop++ ) {

                // mainposition 0 and 1 count as pitcher, 2 as catcher, 3 to 6 as infield and 7 to
                // 9 as outfield; any other value is never added, whatever the filter.
                int get_kind = get_list[loop].mainposition;

                bool iv_sort_add = false;

                switch( get_kind ) {
                    case 0:
                    case 1:
                        if( ( sortShibori & SORT_SHIBORI_TOSHU ) != 0 ) {
                            iv_sort_add = true;
                        }
                        break;

                    case 2:
                        if( ( sortShibori & SORT_SHIBORI_HOSHU ) != 0 ) {
                            iv_sort_add = true;
                        }
                        break;

                    case 3:
                    case 4:
                    case 5:
                    case 6:
                        if( ( sortShibori & SORT_SHIBORI_NAIYA ) != 0 ) {
                            iv_sort_add = true;
                        }
                        break;

                    case 7:
                    case 8:
                    case 9:
                        if( ( sortShibori & SORT_SHIBORI_GAIYA ) != 0 ) {
                            iv_sort_add = true;
                        }
                        break;
                }


                if( iv_sort_add == true ) {
                    //ソートリストに代入する
                    int list_cnt = list.Count;
                    if( list_cnt == 0 ) {
                        list.Add( get_list[loop] );

                    } else {
                        //リストが既に1以上ある

                        int check_skip = ( list_cnt / 10 );
                        // The coarse stride is a tenth of the current length, and at least 1. With
                        // 25 entries the stride is 2, so checkpoints 2, 4, 6 and so on are tested
                        // until index 24.
                        if( check_skip <= 0 ) { check_skip = 1; }

                        int check_id = 0;
                        int check_sub = 0;
                        int check_while = 1;
                        bool iv_check_ok = false;

                        // Coarse pass: moves from checkpoint to checkpoint until the new entry
                        // beats the one at check_sub or the checkpoint reaches the last index. It
                        // then falls through to a fine scan from check_id, which covers every
                        // index up to that checkpoint.
                        while( check_while == 1 ) {
                            iv_check_ok = false;
                            check_sub = ( check_id + check_skip );
                            if( check_sub >= ( list_cnt - 1 ) ) {
                                check_sub = ( list_cnt - 1 );
                                iv_check_ok = true;
                            }

                            //最後じゃない時は手前の対比を見る
                            if( iv_check_ok == false ) {

                                // For rarity the sign comes from CheckRare on the listed entry
                                // with the new entry's rare. For stats it is the new value minus
                                // the listed value. In both cases a positive result means the new
                                // entry goes before the listed one.
                                if( narabi_sub == SORT_NARABI_RARE ) {
                                    int check_kind = list[check_sub].CheckRare( get_list[loop].rare );
                                    if( check_kind > 0 ) {
                                        iv_check_ok = true;
                                    }
                                }
                                if( narabi_sub == SORT_NARABI_KOUDA ) {
                                    int check_kind = ( get_list[loop].GetNowTec() - list[check_sub].GetNowTec() );
                                    if( check_kind > 0 ) {
                                        iv_check_ok = true;
                                    }
                                }
                                if( narabi_sub == SORT_NARABI_CHODA ) {
                                    int check_kind = ( get_list[loop].GetNowPow() - list[check_sub].GetNowPow() );
                                    if( check_kind > 0 ) {
                                        iv_check_ok = true;
                                    }
                                }
                                if( narabi_sub == SORT_NARABI_SHUSO ) {
                                    int check_kind = ( get_list[loop].GetNowRun() - list[check_sub].GetNowRun() );
                                    if( check_kind > 0 ) {
                                        iv_check_ok = true;
                                    }
                                }
                                if( narabi_sub == SORT_NARABI_KYUUI ) {
                                    int check_kind = ( get_list[loop].GetNowFst() - list[check_sub].GetNowFst() );
                                    if( check_kind > 0 ) {
                                        iv_check_ok = true;
                                    }
                                }
                                if( narabi_sub == SORT_NARABI_HENKA ) {
                                    int check_kind = ( get_list[loop].GetNowBrk() - list[check_sub].GetNowBrk() );
                                    if( check_kind > 0 ) {
                                        iv_check_ok = true;
                                    }
                                }
                                if( narabi_sub == SORT_NARABI_STUMI ) {
                                    int check_kind = ( get_list[loop].GetNowSta() - list[check_sub].GetNowSta() );
                                    if( check_kind > 0 ) {
                                        iv_check_ok = true;
                                    }
                                }

                            }

                            if( iv_check_ok == true ) {
                                // Fine scan: inserts before the first entry the new one strictly
                                // beats, and otherwise appends. A strict win places an equal value
                                // after those already listed, so ties keep input order. An order
                                // not handled here leaves every difference at 0, which appends
                                // every entry in input order.
                                for( int llll = check_id; llll < list_cnt; llll++ ) {
                                    int check_kind = 0;
                                    if( narabi_sub == SORT_NARABI_RARE ) {
                                        check_kind = list[llll].CheckRare( get_list[loop].rare );

                                    }
                                    if( narabi_sub == SORT_NARABI_KOUDA ) {
                                        check_kind = ( get_list[loop].GetNowTec() - list[llll].GetNowTec() );
                                    }
                                    if( narabi_sub == SORT_NARABI_CHODA ) {
                                        check_kind = ( get_list[loop].GetNowPow() - list[llll].GetNowPow() );
                                    }
                                    if( narabi_sub == SORT_NARABI_SHUSO ) {
                                        check_kind = ( get_list[loop].GetNowRun() - list[llll].GetNowRun() );
                                    }
                                    if( narabi_sub == SORT_NARABI_KYUUI ) {
                                        check_kind = ( get_list[loop].GetNowFst() - list[llll].GetNowFst() );
                                    }
                                    if( narabi_sub == SORT_NARABI_HENKA ) {
                                        check_kind = ( get_list[loop].GetNowBrk() - list[llll].GetNowBrk() );
                                    }
                                    if( narabi_sub == SORT_NARABI_STUMI ) {
                                        check_kind = ( get_list[loop].GetNowSta() - list[llll].GetNowSta() );
                                    }
                                    if( check_kind > 0 ) {
                                        list.Insert( llll, get_list[loop] );
                                        //抜ける
                                        llll = list_cnt;
                                        // Stopping both the for loop and the while loop here
                                        // places each entry exactly once.
                                        check_while = 0;
                                        break;
                                    }

                                    if( llll >= ( list_cnt - 1 ) ) {
                                        // Reached at the last index without a win, so the entry
                                        // goes to the end, as when its stat is lower than every
                                        // listed one.
                                        list.Add( get_list[loop] );
                                        //抜ける
                                        llll = list_cnt;
                                        check_while = 0;
                                        break;
                                    }

                                }
                                //抜ける
                                check_while = 0;
                                break;
                            }

                            // The new fine-scan start becomes the checkpoint just tested, which
                            // the new entry did not beat.
                            check_id += check_skip;
                        }
                    }

                } //if( iv_sort_add == true
            }
        }

        return list;
    }

    //リストを返す
    public List<cManagerCharData.Parameta> GetSortManagerList( List<cManagerCharData.Parameta> get_list ) {
        //並び順
        int narabi_sub = sortNarabiManager; //リスト生成時にnarabi変更したら死ぬんだが



        // Uses the same insertion as the player list, but keeps every entry because there is no
        // position filter. The orders are rarity and the five manager stats.
        List<cManagerCharData.Parameta> list = new List<cManagerCharData.Parameta>();

        if( get_list != null ) {
            for( int loop = 0; loop < get_list.Count; loop++ ) {

                bool iv_sort_add = true;


                if( iv_sort_add == true ) {
                    //ソートリストに代入する
                    int list_cnt = list.Count;
                    if( list_cnt == 0 ) {
                        list.Add( get_list[loop] );

                    } else {
                        //リストが既に1以上ある

                        int check_skip = ( list_cnt / 10 );
                        if( check_skip <= 0 ) { check_skip = 1; }

                        int check_id = 0;
                        int check_sub = 0;
                        int check_while = 1;
                        bool iv_check_ok = false;

                        while( check_while == 1 ) {
                            iv_check_ok = false;
                            check_sub = ( check_id + check_skip );
                            if( check_sub >= ( list_cnt - 1 ) ) {
                                check_sub = ( list_cnt - 1 );
                                iv_check_ok = true;
                            }

                            //最後じゃない時は手前の対比を見る
                            if( iv_check_ok == false ) {

                                if( narabi_sub == SORT_NARABI_RARE ) {
                                    int check_kind = list[check_sub].CheckRare( get_list[loop].rare );
                                    if( check_kind > 0 ) {
                                        iv_check_ok = true;
                                    }
                                }
                                if( narabi_sub == SORT_NARABI_IYASI ) {
                                    // Each manager order compares its matching stat getter, new
                                    // minus listed: a new 30 against a listed 25 gives 5, so the
                                    // new entry is placed before the listed one.
                                    int check_kind = ( get_list[loop].GetNowiya() - list[check_sub].GetNowiya() );
                                    if( check_kind > 0 ) {
                                        iv_check_ok = true;
                                    }
                                }
                                if( narabi_sub == SORT_NARABI_OUEN ) {
                                    int check_kind = ( get_list[loop].GetNowoue() - list[check_sub].GetNowoue() );
                                    if( check_kind > 0 ) {
                                        iv_check_ok = true;
                                    }
                                }
                                if( narabi_sub == SORT_NARABI_SIDOU ) {
                                    int check_kind = ( get_list[loop].GetNowsid() - list[check_sub].GetNowsid() );
                                    if( check_kind > 0 ) {
                                        iv_check_ok = true;
                                    }
                                }
                                if( narabi_sub == SORT_NARABI_KIAI ) {
                                    int check_kind = ( get_list[loop].GetNowkia() - list[check_sub].GetNowkia() );
                                    if( check_kind > 0 ) {
                                        iv_check_ok = true;
                                    }
                                }
                                if( narabi_sub == SORT_NARABI_ZAIMU ) {
                                    int check_kind = ( get_list[loop].GetNowzai() - list[check_sub].GetNowzai() );
                                    if( check_kind > 0 ) {
                                        iv_check_ok = true;
                                    }
                                }

                            }

                            if( iv_check_ok == true ) {
                                for( int llll = check_id; llll < list_cnt; llll++ ) {
                                    int check_kind = 0;
                                    // Mirrors the coarse comparisons above. Any order not listed
                                    // leaves the difference at 0, so entries are appended in input
                                    // order.
                                    if( narabi_sub == SORT_NARABI_RARE ) {
                                        check_kind = list[llll].CheckRare( get_list[loop].rare );

                                    }
                                    if( narabi_sub == SORT_NARABI_IYASI ) {
                                        check_kind = ( get_list[loop].GetNowiya() - list[llll].GetNowiya() );
                                    }
                                    if( narabi_sub == SORT_NARABI_OUEN ) {
                                        check_kind = ( get_list[loop].GetNowoue() - list[llll].GetNowoue() );
                                    }
                                    if( narabi_sub == SORT_NARABI_SIDOU ) {
                                        check_kind = ( get_list[loop].GetNowsid() - list[llll].GetNowsid() );
                                    }
                                    if( narabi_sub == SORT_NARABI_KIAI ) {
                                        check_kind = ( get_list[loop].GetNowkia() - list[llll].GetNowkia() );
                                    }
                                    if( narabi_sub == SORT_NARABI_ZAIMU ) {
                                        check_kind = ( get_list[loop].GetNowzai() - list[llll].GetNowzai() );
                                    }
                                    if( check_kind > 0 ) {
                                        list.Insert( llll, get_list[loop] );
                                        //抜ける
                                        llll = list_cnt;
                                        check_while = 0;
                                        break;
                                    }

                                    if( llll >= ( list_cnt - 1 ) ) {
                                        list.Add( get_list[loop] );
                                        //抜ける
                                        llll = list_cnt;
                                        check_while = 0;
                                        break;
                                    }

                                }
                                //抜ける
                                check_while = 0;
                                break;
                            }

                            check_id += check_skip;
                        }
                    }


                } //if( iv_sort_add == true
            }
        }

        return list;
    }


    //リセットボタン
    public void OnPushResetButton() {
        // A single-pass loop used as a breakable block: the reset happens only while the popup is
        // waiting for input.
        for( int loop = 0; loop < 1; loop++ ) {
            if( subMode != SUBMODE_WAIT ) {
                break;
            }

            OnResetInit();
        }
    }

    //OKボタン
    public void OnPushOkButton() {
        for( int loop = 0; loop < 1; loop++ ) {
            if( subMode != SUBMODE_WAIT ) {
                break;
            }

            // Close runs first because it clears okFlg, so setting the flag afterwards leaves OK
            // recorded. The working values are then confirmed, so the next open restores them.
            OnCloseNarabikaePopup();
            okFlg = true;

            //確定
            sortNarabiSenshuOK = sortNarabiSenshu;
            sortNarabiManagerOK = sortNarabiManager;
            sortShiboriOK = sortShibori;

        }
    }


    //複数画面でロック
    public bool GetOkButton() {
        // Reports whether the last close came from OK; a later close through OnCloseNarabikaePopup
        // clears it again.
        bool iv_ret = false;

        if( okFlg == true ) {
            iv_ret = true;
        }

        return iv_ret;
    }
}
