/*
 * Feeds per-player training results to a scrolling list of result plates and reports which player
 * is selected. SetUserData stores the player array with matching level-up types and gained
 * experience. It numbers each plate from its GameObject name, then calls Reflesh and clears the
 * selection. Reflesh sets the item count from the player array and pushes data to every plate, and
 * OnUpdateItem does the same for single rows as the base list updates them. Indices wrap with
 * Mathf.Repeat, so the three arrays are read as parallel arrays of equal length, and selection
 * listeners receive the chosen cCharacterInfo through a UnityEvent.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

using UnityEngine.UI;

[DisallowMultipleComponent]
[AddComponentMenu("Scripts/Unique/BigLeague/Training Level Up List")]
public class cTrainingLevelUpListController : cItemControllerLimited
{
    /// <summary>
    /// A non-generic subclass is needed because Unity serializes only concrete UnityEvent types.
    /// </summary>
    [Serializable]
    private sealed class cCharacterInfoEvent :UnityEvent<cCharacterInfo> { }

    /// <summary>
    /// Sprite tables set by SetSpriteData; each plate is handed this controller in OnUpdateItem and
    /// can reach them through it.
    /// </summary>
    public Sprite[] pPositionPlateList { get; private set; }
    public Sprite[] pPositionIconList { get; private set; }
    public Sprite[] pNamePlateList { get; private set; }
    public Sprite[] pGakunenIconList { get; private set; }

    private cCharacterInfoEvent m_OnSelectedUser = new cCharacterInfoEvent();
    /// <summary>
    /// Runs parallel to lvuptype and getExp, so entry i of each array belongs to the same player.
    /// </summary>
    private cCharacterInfo[] m_CharacterData = null;
    private int[] lvuptype;
    private int[][] getExp;

    /// <summary>
    /// Flat copy of one player's level and experience for each stat. It can be built from any of
    /// three server reply types that carry the same fields, and its setters are private so the
    /// values stay as received.
    /// </summary>
    public sealed class cCharacterInfo {
        public cCharacterInfo() { }
        public cCharacterInfo( cServerConnectManager.cReceiveClubTrainingEnd.cResultInfo.cClubBallPlayerInfo info ) {
            id = info.id;
            lvpow = info.lvpow;
            exppow = info.exppow;
            lvtec = info.lvtec;
            exptec = info.exptec;
            lvrun = info.lvrun;
            exprun = info.exprun;
            lvfst = info.lvfst;
            expfst = info.expfst;
            lvbrk = info.lvbrk;
            expbrk = info.expbrk;
            lvsta = info.lvsta;
            expsta = info.expsta;
            typeblk1 = info.typeblk1;
            lvblk1 = info.lvblk1;
            typeblk2 = info.typeblk2;
            lvblk2 = info.lvblk2;
            typeblk3 = info.typeblk3;
            lvblk3 = info.lvblk3;
        }
        public cCharacterInfo( cServerConnectManager.cReceiveEventPlayerStatusUpdate.cResultInfo.cClubBallPlayerInfo info ) {
            id = info.id;
            lvpow = info.lvpow;
            exppow = info.exppow;
            lvtec = info.lvtec;
            exptec = info.exptec;
            lvrun = info.lvrun;
            exprun = info.exprun;
            lvfst = info.lvfst;
            expfst = info.expfst;
            lvbrk = info.lvbrk;
            expbrk = info.expbrk;
            lvsta = info.lvsta;
            expsta = info.expsta;
            typeblk1 = info.typeblk1;
            lvblk1 = info.lvblk1;
            typeblk2 = info.typeblk2;
            lvblk2 = info.lvblk2;
            typeblk3 = info.typeblk3;
            lvblk3 = info.lvblk3;
        }
        public cCharacterInfo( cServerConnectManager.cReceiveClubGameEnd.cResultInfo.cBallPlayers info ) {
            id = info.id;
            lvpow = info.lvpow;
            exppow = info.exppow;
            lvtec = info.lvtec;
            exptec = info.exptec;
            lvrun = info.lvrun;
            exprun = info.exprun;
            lvfst = info.lvfst;
            expfst = info.expfst;
            lvbrk = info.lvbrk;
            expbrk = info.expbrk;
            lvsta = info.lvsta;
            expsta = info.expsta;
            typeblk1 = info.typeblk1;
            lvblk1 = info.lvblk1;
            typeblk2 = info.typeblk2;
            lvblk2 = info.lvblk2;
            typeblk3 = info.typeblk3;
            lvblk3 = info.lvblk3;
        }

        public int id { get; private set; }
        public int lvpow { get; private set; }
        public int exppow { get; private set; }
        public int lvtec { get; private set; }
        public int exptec { get; private set; }
        public int lvrun { get; private set; }
        public int exprun { get; private set; }
        public int lvfst { get; private set; }
        public int expfst { get; private set; }
        public int lvbrk { get; private set; }
        public int expbrk { get; private set; }
        public int lvsta { get; private set; }
        public int expsta { get; private set; }
        public object typeblk1 { get; private set; }
        public int lvblk1 { get; private set; }
        public object typeblk2 { get; private set; }
        public int lvblk2 { get; private set; }
        public object typeblk3 { get; private set; }
        public int lvblk3 { get; private set; }
    }

    public void SetUserData( cCharacterInfo[] data,int[] lvup_type, int[][] get_exp ) {
        m_CharacterData = data;
        lvuptype = lvup_type;
        getExp = get_exp;
        // 事前にUniqueIDを格納しておく
        cTrainingResultPlate[] ts = GetComponentsInChildren<cTrainingResultPlate>( true );
        if( ts != null ) {
            for( int i = 0 ; i < ts.Length ; i++ ) {
                if( ts[i] == null ) {
                    continue;
                }
                int unique_id = -1;
                // A plate named "3" gets UniqueID 3, while a name that does not parse as an
                // integer gets -1.
                if( int.TryParse( ts[i].name , out unique_id ) ) {
                    ts[i].SetUniqueID( unique_id );
                }
                else {
                    ts[i].SetUniqueID( -1 );
                }
            }
        }
        Reflesh( true );
        // Passing -1 with null data deselects every item and tells listeners that nothing is
        // selected.
        SelectItem( -1 , null );
    }
    public void SetSpriteData( Sprite[] position_plate, Sprite[] position_icon, Sprite[] name_plate, Sprite[] gakunen_icon ) {
        this.pPositionPlateList = position_plate;
        this.pPositionIconList = position_icon;
        this.pNamePlateList = name_plate;
        this.pGakunenIconList = gakunen_icon;
    }

    public void SelectItem( int id, cCharacterInfo data ) {
        cBigLeagueVersusListItem[] ts = GetComponentsInChildren<cBigLeagueVersusListItem>();
        if( ts != null ) {
            foreach( var n in ts ) {
                if( ( bool )n ) {
                    // An item is selected only when a real id is passed and it equals the item's
                    // UniqueID; -1 on either side deselects it.
                    n.SetSelect( id != -1 && n.UniqueID != -1 && n.UniqueID == id );
                }
            }
        }

        if( m_OnSelectedUser != null ) {
            m_OnSelectedUser.Invoke( data );
        }
    }

    public void Reflesh( bool reset_scroll_value ) {
        // スクロール位置を最上位へ
        if( reset_scroll_value ) {
            // A vertical scrollbar value of 1 is the top of the list.
            ScrollRect  sr = GetComponentInParent<ScrollRect>();
            if( ( bool )sr && ( bool )sr.verticalScrollbar ) {
                sr.verticalScrollbar.value = 1.0f;
            }
        }

        // Nothing is refreshed until all three arrays have been set.
        if( m_CharacterData != null && lvuptype != null && getExp != null ) {
            m_Max = m_CharacterData == null ? 0 : m_CharacterData.Length;
            OnPostSetupItems();

            cTrainingResultPlate[] ts = GetComponentsInChildren<cTrainingResultPlate>( true );
            if( ts != null ) {
                foreach( var n in ts ) {
                    if( n == null ) {
                        continue;
                    }
                    base.OnUpdateItem( n.UniqueID , n.gameObject );

                    // Mathf.Repeat wraps the plate ID into the array range: with 5 players,
                    // UniqueID 7 maps to index 2 and -1 maps to 4.
                    int real_idx = ( int )Mathf.Repeat( n.UniqueID , m_CharacterData.Length );
                    n.OnUpdateItem( this , n.UniqueID , m_CharacterData[real_idx] , lvuptype[real_idx] , getExp[real_idx] );
                }
            }
        }
    }
    public override void OnUpdateItem( int itemCount , GameObject obj ) {
        base.OnUpdateItem( itemCount , obj );

        // エディタで編集できるように表示されてる項目に対してのみ更新する
        if( obj && obj.activeSelf ) {
            cTrainingResultPlate fr = obj.GetComponent<cTrainingResultPlate>();
            int real_idx = ( int )Mathf.Repeat( itemCount , m_CharacterData == null ? 0 : m_CharacterData.Length );
            if( fr != null ) {
                fr.OnUpdateItem( this , itemCount , m_CharacterData == null ? null : m_CharacterData[real_idx] , lvuptype == null ? 0 : lvuptype[real_idx] , getExp == null ? null : getExp[real_idx] );
            }
        }
    }

    public void AddSelectedEvent( UnityAction<cCharacterInfo> act ) {
        m_OnSelectedUser.AddListener( act );
    }
    /// <summary>
    /// Replaces every existing listener with the given one.
    /// </summary>
    public void SetSelectEvent( UnityAction<cCharacterInfo> act ) {
        ClearSelectedEvent();
        AddSelectedEvent( act );
    }
    public void RemoveSelectedEvent( UnityAction<cCharacterInfo> act ) {
        m_OnSelectedUser.RemoveListener( act );
    }
    public void ClearSelectedEvent() {
        m_OnSelectedUser.RemoveAllListeners();
    }
}
