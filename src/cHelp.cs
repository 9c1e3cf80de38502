//----------------------------------------------
// ヘルプ処理
//----------------------------------------------

using UnityEngine;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Help screen with three levels: group titles, the entries of one group, and an entry's detail in
/// a popup. Moves between levels send "TRANSITION"/"BACK" to the PlayMakerFSM, and m_bTitle,
/// m_bSubject and m_bDetail record which back action applies.
/// </summary>
public class cHelp : cMonoBehaviourEx {

	[SerializeField]
	private GameObject m_TitleSubject;

	[SerializeField]
	private Transform m_TitleParent;

	[SerializeField]
	private GameObject m_Title;

	[SerializeField]
	private GameObject m_Subject;

	[SerializeField]
	private Transform m_Parent;

    [SerializeField]
    private cPopupController popupCtrl;

    /// <summary>
    /// Database index of the group whose entries are listed.
    /// </summary>
    private int subjectIndex = 0;

    cServerConnectManager.cReceiveHelpList helpListData;

    /// <summary>
    /// Each back handler acts only while its flag is set, so one press sends a single "BACK".
    /// </summary>
    private bool m_bTitle = false;
    private bool m_bSubject = false;
    private bool m_bDetail = false;

    // 開始
    void Start () {
       
    }

    void OnEnable()
    {
        cGoogleAnalytics.SetEvent("OptionMenu", "Help", string.Empty);

        m_bTitle = false;
        m_bSubject = false;
        m_bDetail = false;

        // Titles are built only once; on re-enable the existing buttons are reused.
        if (m_TitleParent.childCount != 0)
        {
            m_bTitle = true;
        }
        else
        {
            SetHelpTitleList();
        }
    }

    /// <summary>
    /// ヘルプトピックス
    /// </summary>
    private void SetHelpTitleList()
    {
        // Without a database the list is not built and m_bTitle stays false.
        if(cSystem.DatabaseMgr == null)
        {
            return;
        }
        subjectIndex = 0;

        //ヘルプタイトルリストを取得
        int count = cSystem.DatabaseMgr.GetMasterCount(cDatabaseManager.eMasterList.Help);

        for (int i = 0; i < count; i++)
        {
            cServerConnectManager.cMasterHelpInfo help = cSystem.DatabaseMgr.GetHelp(i);
            // Null entries are skipped; the button ids below still use the database index i.
            if(help == null)
            {
                continue;
            }

            string title = help.group_title;

			// A missing prefab ends the build early and leaves m_bTitle false.
			if(m_TitleSubject == null) 
			{
				return;
			}

			GameObject subject = Instantiate<GameObject>( m_TitleSubject );
			subject.SafeSetParent( m_TitleParent );
			subject.transform.localScale = Vector3.one;

			cListButton listButton = subject.GetComponent<cListButton>();
			if( listButton != null )
			{
				listButton.SetNameText( title );
			}

			Button button = null; 
			if( listButton != null ) button = listButton.GetButton();
			if( listButton != null ) listButton.SetId( i );
			// The handler reads the id from the captured listButton, so it opens the group it was
			// created for.
			if( button != null ) button.onClick.AddListener(() => 
			{
				this.subjectIndex = listButton.GetId();
                this.m_bSubject = true;
                SetHelpList(subjectIndex);
				GetComponent<PlayMakerFSM>().SendEvent( "TRANSITION" );
			} );
		}
        m_bTitle = true;
    }

    /// <summary>
    /// ヘルトリスト生成
    /// </summary>
    private void SetHelpList(int index)
    {
        if (cSystem.DatabaseMgr == null)
        {
            return;
        }

        //全て削除
        foreach (Transform child in m_Parent.transform)
        {
            Destroy(child.gameObject);
        }

        //ヘルプリストを取得
        int count = cSystem.DatabaseMgr.GetMasterCount(cDatabaseManager.eMasterList.Help);

        for (int i = 0; i < count; i++)
        {
            // Only the entry at index is processed; all others are skipped.
            if (i == index)
            { }
            else
            {
                continue;
            }
            cServerConnectManager.cMasterHelpInfo help = cSystem.DatabaseMgr.GetHelp(i);
            string title = help.group_title;

            // A header with the group title comes first, followed by one button per help entry.
            GameObject obj = Instantiate<GameObject>(m_Title);
            obj.transform.parent = m_Parent;
            obj.transform.localScale = Vector3.one;

            Text go = obj.transform.Find("Text").GetComponent<Text>();

            go.text = title;

            for (int j = 0; j < help.helps.Length; j++)
            {
                string subject = help.helps[j].title;

                obj = Instantiate<GameObject>(m_Subject);
                obj.SafeSetParent(m_Parent);

                cListButton listButton = obj.GetComponent<cListButton>();

                if (listButton != null)
                {
                    listButton.SetNameText(subject);
                }   

                obj.transform.localScale = Vector3.one;

                Button button = null;
                if (listButton != null)
                {
                    button = listButton.GetButton();
                }

                // Per-iteration locals, so each button's handler shows its own title and detail.
                string title1 = help.helps[j].title;
                string detail = help.helps[j].detail;
                if (button != null)
                {
                    button.onClick.AddListener(() =>
                    {
                        if (popupCtrl != null)
                        {
                            popupCtrl.OnInit();
                            // PopupCloseBack runs when the popup closes and returns the FSM to the
                            // entry list.
                            popupCtrl.OnPopupOpenOK(title1, this.PopupCloseBack);
                            popupCtrl.SetPopupText2(detail);
                        }

                        GetComponent<PlayMakerFSM>().SendEvent("TRANSITION");
                        m_bDetail = true;
                    });
                }
            }
        }
    }

    public void PopupCloseBack()
    {
        GetComponent<PlayMakerFSM>().SendEvent("BACK");
        m_bSubject = true;
    }

    // タイトルへ戻る
    public void OnClickBackTitle()
    {
        if (m_bTitle)
        {
            GetComponent<PlayMakerFSM>().SendEvent("BACK");
            m_bTitle = false;
        }
    }

    // 項目リストへ戻る
    public void OnClickBackSubject()
    {
        if (m_bSubject)
        {
            GetComponent<PlayMakerFSM>().SendEvent("BACK");
            m_bSubject = false;
            // Leaving the entry list makes the title-level back action available again.
            m_bTitle = true;
        }
    }

    /// <summary>
    /// 戻る
    /// </summary>
    public void OnClickBack()
    {
        if (m_bDetail)
        {
            if (popupCtrl != null)
            {
                // Closes the detail popup through the same path as its own button.
                popupCtrl.OnPushButtonCenter();
            }
            m_bDetail = false;
        }
    }   

    /// <summary>
    /// Notify
    /// </summary>
    /// <param name="subject">subject</param>
    public override bool Notify(cMonoBehaviourEx subject)
    {
        // Only messages from cServerConnectManager are handled here.
        if (subject && subject.SubjectData != null && subject is cServerConnectManager)
        {
            for (int i = 0; i < subject.SubjectData.Count(); ++i)
            {
                switch (subject.SubjectData[i].Command)
                {
                    case Library.Common.telvarenDefine.eSendType.ConnectFinished:
                        {
                            // Argument layout: [0] connection type, [1] payload, [2] connected
                            // flag.
                            cServerConnectManager.eConnectType typeNow = (cServerConnectManager.eConnectType)subject.SubjectData[i].Argument[0];
                            bool isConnect = (bool)subject.SubjectData[i].Argument[2];

                            switch (typeNow)
                            {
                                case cServerConnectManager.eConnectType.HelpList:
                                    {
                                        cServerConnectManager.cReceiveHelpList info = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveHelpList;
                                        helpListData = info;
                                        // Old title buttons are destroyed before rebuilding, so
                                        // the list is not duplicated.
                                        foreach (Transform child in m_TitleParent)
                                        {
                                            Destroy(child.gameObject);
                                        }
                                        SetHelpTitleList();
                                    }
                                    break;
                            }
                        }
                        break;

                    case Library.Common.telvarenDefine.eSendType.ConnectError:
                        break;
                }
            }
        }


		// A connect error stops handling before the base Notify runs.
		if( Library.Common.telvarenUtility.CheckNotifyConnectError( subject ) == false ) return false;

		return base.Notify( subject );
	}
}
