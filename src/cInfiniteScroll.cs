/*
 * Keeps a small pool of clones of a template item inside a ScrollRect's content and recycles them
 * as the content moves. OnEnable clones the template, spaces the clones ItemScale apart and lets
 * each IInfiniteScrollSetup component on this object fill them in. Update compares the content's
 * anchored position with m_DiffPreFramePosition, moves the item at one end of the pool to the
 * other end and reports its new logical index through OnUpdateItem. Optional center tracking
 * reports the item nearest the position captured at the end of OnEnable.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Library.Common;

/// <summary>
/// 無限スクロール制御クラス.
/// </summary>
[AddComponentMenu("Script/Behaviour/UserInterface/InfiniteScroll")]
[DisallowMultipleComponent]
public class cInfiniteScroll : UIBehaviour
{
	[System.Serializable]
	public class OnItemPositionChange : UnityEngine.Events.UnityEvent<int, GameObject> { }
	[System.Serializable]
	public class OnCenterChange : UnityEngine.Events.UnityEvent<GameObject> { }

	/// <summary> スクロール方向 </summary>
	public enum eDirection
	{
		Vertical,
		Horizontal,
	}

	/// <summary> オリジナルアイテム </summary>
	[SerializeField]
	[Tooltip("複製元")]
	private RectTransform m_ItemBase;

	/// <summary> スクロール方向 </summary>
	[SerializeField]
	[Tooltip("スクロール方向")]
	private eDirection m_Direction;

	/// <summary>
	/// Pool size. Update uses it as the index offset for items moved to the end and as the pool's
	/// last index plus one, so it must equal m_ItemList.Count while the pool exists.
	/// </summary>
	[SerializeField]
	[Tooltip("初期設置アイテム数")]
	[Range(0, 999)]
	private int m_InstantateItemCount = 9;

	[SerializeField]
	[Tooltip("空白")]
	private float m_Spacing;

	[SerializeField]
	[Tooltip("アイテム更新時")]
	private OnItemPositionChange m_OnUpdateItem = new OnItemPositionChange();

	[SerializeField]
	[Tooltip("設置方向反転")]
	private bool m_ReverseInstall;

	/// <summary>
	/// Pooled items in on-screen order; index 0 sits at the start side and holds logical index
	/// m_CurrentItemNo.
	/// </summary>
	[System.NonSerialized]
	public List<RectTransform> m_ItemList = new List<RectTransform>();
	/// <summary>
	/// -1 means not yet computed; ItemScale fills it once, so later changes to the template size or
	/// spacing are not picked up.
	/// </summary>
	private float m_ItemScale = -1;
	/// <summary>
	/// Scroll offset already consumed by recycling, moved in whole ItemScale steps; Update measures
	/// AnchoredPosition relative to it.
	/// </summary>
	protected float m_DiffPreFramePosition;
	protected int m_CurrentItemNo;
	private RectTransform m_RectTransform;

	/// <summary>
	/// Set when a cItemControllerLimited component is present; then backward recycling stops at
	/// logical index 0.
	/// </summary>
	private bool m_Limited;
	private bool m_FirstEnable = true;
	private RectTransform m_CenterItem;
	private OnCenterChange m_OnCenterChangingItem = new OnCenterChange();
	private List<IInfiniteScrollSetup> m_SetupItemControllers;
	private Vector2 m_DefaultCenterPosition = Vector2.zero;

	/// <summary>
	/// 変換コンポーネント.
	/// </summary>
	protected RectTransform RectTransform
	{
		get
		{
			if(null == m_RectTransform)
			{
				m_RectTransform = GetComponent<RectTransform>();
			}
			return m_RectTransform;
		}
	}

	/// <summary>
	/// アンカー位置の取得.
	/// </summary>
	private float AnchoredPosition
	{
		get
		{
			if(m_Direction == eDirection.Vertical)
			{
				// Items run along -y when vertical and +x when horizontal, so negating y makes
				// forward scrolling give a negative value on either axis.
				return -this.RectTransform.anchoredPosition.y;
			}
			else
			{
				return this.RectTransform.anchoredPosition.x;
			}
		}
	}

	/// <summary>
	/// 表示アイテムサイズの取得.
	/// </summary>
	public float ItemScale
	{
		get
		{
			if(null != m_ItemBase && m_ItemScale == -1)
			{
				// Example: a template height of 100 and spacing of 10 give a vertical step of 110.
				m_ItemScale = m_Direction == eDirection.Vertical ? m_ItemBase.sizeDelta.y + m_Spacing : m_ItemBase.sizeDelta.x + m_Spacing;
			}
			return m_ItemScale;
		}
	}

	/// <summary>
	/// スクロール方向の取得/設定.
	/// </summary>
	public eDirection Direction
	{
		get { return m_Direction; }
		set { m_Direction = value; }
	}

	/// <summary>
	/// イベント：アイテム更新時.
	/// </summary>
	public OnItemPositionChange OnUpdateItem
	{
		get { return m_OnUpdateItem; }
		set { m_OnUpdateItem = value; }
	}

	/// <summary>
	/// イベント：アイテム生成時.
	/// </summary>
	public OnCenterChange OnCenterChangingItem
	{
		get { return m_OnCenterChangingItem; }
		set { m_OnCenterChangingItem = value; }
	}

	/// <summary>
	/// アイテム生成数の取得.
	/// </summary>
	public int InstantateItemCount
	{
		get { return m_InstantateItemCount; }
		set { m_InstantateItemCount = value; }
	}

	/// <summary>
	/// アイテム生成完了時.
	/// </summary>
	public System.Action<RectTransform[]> OnCreatedItems { private get; set; }

	/// <summary>
	/// 原型アイテムの取得.
	/// </summary>
	public RectTransform ItemBase {get{return m_ItemBase;} }

	/// <summary>
	/// 表示位置インデックスの取得.
	/// </summary>
	public int Index {get{return m_CurrentItemNo;} }

	/// <summary>
	/// 多重作成のステータスの取得/設定.
	/// </summary>
	public bool IsCreateMulti { private get; set; }

	/// <summary>
	/// 中心判定.
	/// </summary>
	public bool IsCheckCenter { private get; set; }

	/// <summary>
	/// 中心に位置するアイテムの取得.
	/// </summary>
	public GameObject CenterItem
	{
		get { return m_CenterItem == false ? null : m_CenterItem.gameObject; }
	}

	/// <summary>
	/// 空白の取得.
	/// </summary>
	public float Spacing
	{
		get { return m_Spacing; }
	}

	//---------------------------------------------------------------
	// UIBehaviour override
	//---------------------------------------------------------------
	protected override void OnEnable()
	{
		// Without IsCreateMulti the pool is built only on the first enable and kept across later
		// disable and enable cycles.
		if(!IsCreateMulti && !m_FirstEnable)
		{
			return;
		}

		m_FirstEnable = false;
		m_SetupItemControllers = this.GetComponents<MonoBehaviour>().Where(item  => item is IInfiniteScrollSetup).Select(item => item as IInfiniteScrollSetup).ToList();

		// The parent ScrollRect is locked to this axis and given this object as content, so
		// dragging moves the RectTransform that Update reads.
		var scrollRect = this.GetComponentInParent<ScrollRect>();
		if(scrollRect != null)
		{
			scrollRect.horizontal = m_Direction == eDirection.Horizontal;
			scrollRect.vertical = m_Direction == eDirection.Vertical;
			scrollRect.content = this.RectTransform;
		}

		foreach(IInfiniteScrollSetup controller in m_SetupItemControllers)
		{
			controller.OnForwardSetupItems();
		}

		if(m_ItemBase != null)
		{
			// Hiding the template keeps it out of view, and clones made from it start inactive
			// until they are positioned and listed.
			m_ItemBase.gameObject.SetActive(false);

			for(int i = 0; i < m_InstantateItemCount; i++)
			{
				RectTransform item = Instantiate<RectTransform>(m_ItemBase);
				item.gameObject.AddComponent<cAutoDestroyMaterials>();
				item.SetParent(transform, false);
				item.name = i.ToString();
				if(m_Direction == eDirection.Horizontal)
				{
					// Item i starts at i times ItemScale; with a step of 110 the clone with i = 3
					// sits 330 along the axis (y -330 when vertical).
					item.anchoredPosition = new Vector2(ItemScale * i, 0);
				}
				else
				{
					item.anchoredPosition = new Vector2(0, -ItemScale * i);
				}

				// ゲームオブジェクトの有効化
				m_ItemList.Add(item);
				item.gameObject.SetActive(true);
				foreach(IInfiniteScrollSetup controller in m_SetupItemControllers)
				{
					// Controllers see only this initial index; later index changes in Update go
					// out through the OnUpdateItem event.
					controller.OnUpdateItem(i, item.gameObject);
				}
			}
		}

		if(OnCreatedItems != null)
		{
			OnCreatedItems(m_ItemList.ToArray());
		}

		foreach(IInfiniteScrollSetup controller in m_SetupItemControllers)
		{
			controller.OnPostSetupItems();
		}

		// 固定アイテム数の場合はスクロールの始点と終点を制限する
		if(this.GetComponent<cItemControllerLimited>())
		{
			m_Limited = true;
		}
		else
		{
			m_Limited = false;
		}

		// 中心位置の取得
		m_DefaultCenterPosition = (this.transform as RectTransform).position;
	}

	protected void OnDisable()
	{
		// Without IsCreateMulti nothing is torn down, so the existing pool is reused on the next
		// enable.
		if(!IsCreateMulti)
		{
			return;
		}

		m_FirstEnable = true;
		m_CurrentItemNo = 0;
		m_DiffPreFramePosition = 0;
		// 子ゲームオブジェクトの削除
		for(int i = this.transform.childCount - 1; i >= 0; i--)
		{
			Transform child = this.transform.GetChild(i);
			if(child == m_ItemBase)
			{
				continue;
			}
			GameObject.Destroy(child.gameObject);
		}

		// アイテムリストのクリア
		m_ItemList.Clear();
	}

	/// <summary>
	/// 更新.
	/// </summary>
	private void Update()
	{
		if(null == m_ItemList || m_ItemList.Count == 0)
		{
			return;
		}

		// Forward: once the content has moved two steps past the last recycle point, the first
		// item goes to the end, and the loop handles several steps in one frame. Example with step
		// 110, 9 items and diff 0: at -220 the diff becomes -110, the item moves to 990 with index
		// 9, m_CurrentItemNo becomes 1, and -220 minus -110 ends the loop.
		while(this.AnchoredPosition - m_DiffPreFramePosition <= -ItemScale * 2)
		{
			m_DiffPreFramePosition -= ItemScale;
			RectTransform item = m_ItemList[0];
			m_ItemList.RemoveAt(0);
			m_ItemList.Add(item);

			float position = ItemScale * m_InstantateItemCount + ItemScale * m_CurrentItemNo;
			var layout = this.GetComponent<LayoutGroup>();
			if(m_Direction == eDirection.Horizontal)
			{
				item.anchoredPosition = new Vector2(position + (layout == null ? 0 : layout.padding.left), item.anchoredPosition.y);
			}
			else
			{
				item.anchoredPosition = new Vector2(item.anchoredPosition.x, -position + (layout == null ? 0 : layout.padding.top));
			}
			OnUpdateItem.Invoke(m_CurrentItemNo + m_InstantateItemCount, item.gameObject);
			m_CurrentItemNo++;
		}

		// Backward: whenever the content is back past the last recycle point, the last item moves
		// to the front. Continuing the example, at -100 the diff returns to 0, m_CurrentItemNo
		// returns to 0 and the item goes to position 0 with index 0.
		while(this.AnchoredPosition - m_DiffPreFramePosition > 0)
		{
			if(m_Limited)
			{
				// Without the limit, logical indices can go below 0.
				if(m_CurrentItemNo <= 0)
				{
					break;
				}
			}

			m_DiffPreFramePosition += ItemScale;
			int idx = m_InstantateItemCount - 1;
			RectTransform item = m_ItemList[idx];
			m_ItemList.RemoveAt(idx);
			m_ItemList.Insert(0, item);
			m_CurrentItemNo--;

			float position = ItemScale * m_CurrentItemNo;
			var layout = this.GetComponent<LayoutGroup>();
			if(m_Direction == eDirection.Horizontal)
			{
				item.anchoredPosition = new Vector2(position + (layout == null ? 0 : layout.padding.left), item.anchoredPosition.y);
			}
			else
			{
				item.anchoredPosition = new Vector2(item.anchoredPosition.x, -position + (layout == null ? 0 : layout.padding.top));
			}
			OnUpdateItem.Invoke(m_CurrentItemNo, item.gameObject);
		}

		if(IsCheckCenter)
		{
			bool isCenter = false;

			float closestDistance = -1;
			RectTransform closestItem = null;
			// The first item seeds the search; a later item replaces it when its distance is equal
			// or smaller, so ties go to the later item in pool order.
			foreach(RectTransform item in m_ItemList)
			{
				Vector2 pos = Vector2.zero;
				pos = item.position;
				// The y coordinate is negated, and m_DefaultCenterPosition is negated the same way
				// when compared.
				pos.y *= -1;

				if(!closestItem)
				{
					closestItem = item;
					closestDistance = Vector2.Distance(pos, new Vector2(m_DefaultCenterPosition.x, -m_DefaultCenterPosition.y));
				}
				else
				{
					float dist = Vector2.Distance(pos, new Vector2(m_DefaultCenterPosition.x, -m_DefaultCenterPosition.y));
					if(dist > closestDistance)
					{
						continue;
					}

					closestDistance = dist;
					closestItem = item;
				}
			}

			// Controllers are told only when the nearest item changes, not every frame.
			if(closestItem != m_CenterItem)
			{
				if(closestItem)
				{
					// 中心に位置するアイテムが変更された
					m_CenterItem = closestItem;
					isCenter = true;
				}
			}

			if(isCenter && m_SetupItemControllers != null)
			{
				foreach(IInfiniteScrollSetup controller in m_SetupItemControllers)
				{
					controller.OnCenterChanging(m_CenterItem.gameObject);
				}
			}
		}
	}

	/* Public メソッド 略さず書く */

	/// <summary>
	/// ゲームオブジェクトを取得.
	/// </summary>
	/// <param name="idx">インデックス番号.</param>
	/// <returns>ゲームオブジェクト.</returns>
	public RectTransform GetItem(int idx)
	{
		// idx counts positions in the current pool order, not logical list indices; an index out
		// of range gives null.
		if(idx < 0 || idx >= m_ItemList.Count) {
			return null;
		}
		return m_ItemList[idx];
	}
}
