/*
 * Displays one row of a mission list. SetListData shows a mission's name, description and reward,
 * picks one of three states (received, achieved, in progress) from received_flag and progress
 * against target, and records missionId. OnReceive switches the row to the received look.
 * SetMenuData instead picks one of three sprites by completion rate and shows a count and a
 * percentage.
 */
using UnityEngine;
using UnityEngine.UI;

public class cMissionListItem : MonoBehaviour {

	[SerializeField]private GameObject iconObj;		
	[SerializeField]private UnityEngine.UI.Text nameText;		
	[SerializeField]private GameObject rateObj;		
	[SerializeField]private UnityEngine.UI.Text rateText;		
	[SerializeField]private UnityEngine.UI.Slider rateGauge;		
	[SerializeField]public UnityEngine.UI.Button receiveButton;		
	[SerializeField]private GameObject receivedObj;		
	[SerializeField]private UnityEngine.UI.Text infoText;		
	[SerializeField]private UnityEngine.UI.Text rewardText;

	/// <summary>
	/// Set only by SetListData, so it is 0 until that has run.
	/// </summary>
	public int missionId { get; private set;}

	//メニューデータセット
	public void SetMenuData( float rate, int newnum, Sprite[] boyList )
	{
		if( iconObj != null )
		{
			Image iconImg = iconObj.GetComponent<Image>();

			if( boyList != null )
			{
				// rate is a fraction, floored to a whole percent. For example, 0.49 gives 49 and
				// boyList[0], 0.5 gives 50 and boyList[1], and 1.0 gives boyList[2]; boyList
				// therefore needs at least three entries.
				int set_pct = Mathf.FloorToInt( rate * 100.0f );
				if( set_pct < 50 )
				{
					if( iconImg != null && boyList[0] != null )
					{
						iconImg.sprite = boyList[0];
						iconImg.SetNativeSize();
					}
				}
				else if( set_pct < 100 )
				{
					if( iconImg != null && boyList[1] != null )
					{
						iconImg.sprite = boyList[1];
						iconImg.SetNativeSize();
					}
				}
				else 
				{
					if( iconImg != null && boyList[2] != null ) 
					{
						iconImg.sprite = boyList[2];
						iconImg.SetNativeSize();
					}
				}
			}
		}

		if( nameText != null )
		{			
			// Counts above 99 are shown as "99+", and receivedObj is shown for any non-zero count.
			nameText.text = ( ( newnum <= 99 ) ? newnum.ToString() : "99+" );				
		}

		if( receivedObj != null )
		{
			receivedObj.SetActive( newnum != 0 );
		}

		if( rateText != null )
		{
			// Floored like the sprite choice, so rate 0.756 shows "75%".
			rateText.text = Mathf.FloorToInt( rate * 100.0f ).ToString() + "%";
		}
	}

	//リストデータセット
	public void SetListData( cServerConnectManager.cMasterMissionsInfo set_data, cServerConnectManager.cReceiveMissionInfo.cResultInfo.cMissionInfo info )
	{
		if( nameText != null )
		{
			nameText.text = set_data.name;
		}

		//受取済み
		if( info.received_flag == 1 )
		{
			if( rateObj != null )
			{
				rateObj.SetActive( false );
			}
			if( receiveButton != null )
			{
				receiveButton.gameObject.SetActive( false );
			}
			if( receivedObj != null )
			{
				receivedObj.SetActive( true );
			}
		}
		//達成済み
		else if( info.num >= set_data.target )
		{
			if( rateObj != null )
			{
				rateObj.SetActive( false );
			}
			if( receiveButton != null )
			{
				receiveButton.gameObject.SetActive( true );
			}
			if( receivedObj != null )
			{
				receivedObj.SetActive( false );
			}
		}
		//未達成
		else
		{
			if( rateObj != null )
			{
				rateObj.SetActive( true );
			}
			if( receiveButton != null )
			{
				receiveButton.gameObject.SetActive( false );
			}
			if( receivedObj != null )
			{
				receivedObj.SetActive( false );
			}
			if( rateText != null )
			{
				// Shows progress as a count, for example "3/10".
				rateText.text = info.num.ToString() + "/" + set_data.target.ToString();
			}
			if( rateGauge != null )
			{
				// maxValue is set before value so the new value is not clamped against the
				// slider's previous maximum.
				rateGauge.maxValue = set_data.target;
				rateGauge.value = info.num;
			}
		}

		if( infoText != null )
		{
			infoText.text = set_data.description;
		}

		if( rewardText != null )
		{
			rewardText.text = "報酬 " + set_data.reward;
		}

		missionId = set_data.id;
	}

	//受注報酬受取
	public void OnReceive()
	{
		// Shows the same objects as the received state in SetListData without needing fresh data.
		if( rateObj != null )
		{
			rateObj.SetActive( false );
		}
		if( receiveButton != null )
		{
			receiveButton.gameObject.SetActive( false );
		}
		if( receivedObj != null )
		{
			receivedObj.SetActive( true );
		}
	}
}
