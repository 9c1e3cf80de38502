/*
 * Forwards the pointer's screen position from pointer-down, begin-drag and drag events to one
 * controller chosen by m_DragMode. Start resolves that controller once, from a parent component
 * for the starting-order and member-change modes or from a fixed scene path for the order-select
 * modes. Each handler then checks its target for null and passes the position on, and ending a
 * drag sends nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class cObjectDragEvent : cActor, IPointerDownHandler, IBeginDragHandler, IEndDragHandler, IDragHandler
{
	/// <summary>
	/// Start fills only the field that matches m_DragMode; the others stay null.
	/// </summary>
	private cStatigOrder m_StartingOrder;
	private cMemberChange m_MemberChange;
	private cOrderSelectController m_OrderSelect;
	private cOrderSelectController m_OrderSelect2;
	public enum eDRAG_OBJ
	{
		STARTINGORDER,
		MEMBERCHANGE,
		ORDERSELECT,
		BIGORDERSELECT,
		BIGORDERSELECT2,
	};
	/// <summary>
	/// Set in the inspector; it picks both the lookup in Start and the target of every event.
	/// </summary>
	[SerializeField]
	private eDRAG_OBJ	m_DragMode;

	void Start()
	{
		if (m_DragMode == eDRAG_OBJ.STARTINGORDER)
		{
			m_StartingOrder = GetComponentInParent <cStatigOrder>();
		}
		else if (m_DragMode == eDRAG_OBJ.MEMBERCHANGE)
		{
			m_MemberChange = GetComponentInParent <cMemberChange>();
		}
		else if (m_DragMode == eDRAG_OBJ.ORDERSELECT)
		{
			// GameObject.Find with a slash-separated path searches the hierarchy and only finds
			// active objects.
			m_OrderSelect = GameObject.Find("SceneLobby/Variable/OrderSelect/OrderSelectController").GetComponent<cOrderSelectController>();
		}
		else if (m_DragMode == eDRAG_OBJ.BIGORDERSELECT)
		{
			m_OrderSelect2 = GameObject.Find("SceneLobby/Variable/GakuseiPelvetor/PelvetorMainController/BigOrderSelectController").GetComponent <cOrderSelectController>();
		}
		else
		{
			// This branch covers BIGORDERSELECT2 and any other value, filling the same
			// m_OrderSelect2 field as BIGORDERSELECT but from another scene path.
			m_OrderSelect2 = GameObject.Find("SceneLobby/Variable/Bigreag/BigreagControllerObj/BigOrderSelectController").GetComponent <cOrderSelectController>();
		}
	}

	/// <summary>
	/// Sending the press position gives the target a point even when no drag follows.
	/// </summary>
	public void OnPointerDown(PointerEventData _event)
	{
		if (m_DragMode == eDRAG_OBJ.STARTINGORDER)
		{
			if (m_StartingOrder != null)
			{
				m_StartingOrder.SetDragEventPosition(_event.position);
			}
		}
		else if (m_DragMode == eDRAG_OBJ.MEMBERCHANGE)
		{
			if (m_MemberChange != null)
			{
				m_MemberChange.SetDragEventPosition(_event.position);
			}
		}
		else if (m_DragMode == eDRAG_OBJ.ORDERSELECT)
		{
			if (m_OrderSelect != null)
			{
				m_OrderSelect.SetDragEventPosition(_event.position);
			}
		}
		else 
		{
			if (m_OrderSelect2 != null)
			{
				m_OrderSelect2.SetDragEventPosition(_event.position);
			}
		}
	}

	public void OnBeginDrag(PointerEventData _event)
	{
		if (m_DragMode == eDRAG_OBJ.STARTINGORDER)
		{
			if (m_StartingOrder != null)
			{
				m_StartingOrder.SetDragEventPosition(_event.position);
			}
		}
		else if (m_DragMode == eDRAG_OBJ.MEMBERCHANGE)
		{
			if (m_MemberChange != null)
			{
				m_MemberChange.SetDragEventPosition(_event.position);
			}
		}
		else if (m_DragMode == eDRAG_OBJ.ORDERSELECT)
		{
			if (m_OrderSelect != null)
			{
				m_OrderSelect.SetDragEventPosition(_event.position);
			}
		}
		else 
		{
			if (m_OrderSelect2 != null)
			{
				m_OrderSelect2.SetDragEventPosition(_event.position);
			}
		}
	}

	public void OnDrag(PointerEventData _event)
	{
		// An exception from the target is caught and logged here, so one failing drag frame does
		// not stop later drag events.
		try
		{
			if (m_DragMode == eDRAG_OBJ.STARTINGORDER)
			{
				if (m_StartingOrder != null)
				{
					m_StartingOrder.SetDragEventPosition(_event.position);
				}
			}
			else if (m_DragMode == eDRAG_OBJ.MEMBERCHANGE)
			{
				if (m_MemberChange != null)
				{
					m_MemberChange.SetDragEventPosition(_event.position);
				}
			}
			else if (m_DragMode == eDRAG_OBJ.ORDERSELECT)
			{
				if (m_OrderSelect != null)
				{
					m_OrderSelect.SetDragEventPosition(_event.position);
				}
			}
			else 
			{
				if (m_OrderSelect2 != null)
				{
					m_OrderSelect2.SetDragEventPosition(_event.position);
				}
			}
		}
		catch
		{
			Debug.Log("OnDrag Error");
		}
	}
	
	/// <summary>
	/// The target keeps the last position it got from OnDrag.
	/// </summary>
	public void OnEndDrag(PointerEventData _event)
	{
	}
}
