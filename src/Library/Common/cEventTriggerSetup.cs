/*
 * Attaches and removes callbacks on a Unity EventTrigger component, so code can hook UI events
 * without setting them up in the inspector. Each AddEventTrigger variant wraps the caller's
 * delegate in a lambda that takes BaseEventData. It puts that lambda on a new TriggerEvent and
 * appends a new Entry for the chosen event type. The GameObject overloads fetch the EventTrigger
 * component and forward to the matching overload. A null object, a missing component or a null
 * action makes each method return without doing anything.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace Library.Common {
	//----------------------------------------
	// EventTriggerヘルパークラス.
	//----------------------------------------
	public class cEventTriggerSetup {
		// イベント追加.
		public static void AddEventTrigger( GameObject obj, UnityAction action, EventTriggerType triggerType ) {
			if( obj == null ) {
				return;
			}
			// When no EventTrigger is attached, GetComponent yields null and the forwarded call
			// returns at its null check, so the component must already be on the object.
			AddEventTrigger( obj.GetComponent<EventTrigger>(), action, triggerType );
		}
		public static void AddEventTrigger( EventTrigger eventTrigger, UnityAction action, EventTriggerType triggerType ) {
			if( eventTrigger == null ) {
				return;
			}
			if( action == null ) {
				return;
			}
			// Entries only take listeners with a BaseEventData parameter, so the parameterless
			// action is adapted by discarding the event data.
			UnityEngine.Events.UnityAction<BaseEventData> call = (BaseEventData eventData ) => { action(); };
			EventTrigger.TriggerEvent te = new EventTrigger.TriggerEvent();
			te.AddListener( call );

			// A new entry is appended on every call, even when one for this event type exists, so
			// adding the same action twice makes it run twice per event.
			EventTrigger.Entry entry = new EventTrigger.Entry() { callback = te, eventID = triggerType };
			eventTrigger.triggers.Add( entry );
		}
		public static void AddEventTrigger( GameObject obj, UnityAction<BaseEventData> action, EventTriggerType triggerType ) {
			if( obj == null ) {
				return;
			}
			AddEventTrigger( obj.GetComponent<EventTrigger>(), action, triggerType );
		}
		public static void AddEventTrigger( EventTrigger eventTrigger, UnityAction<BaseEventData> action, EventTriggerType triggerType ) {
			if( eventTrigger == null ) {
				return;
			}
			if( action == null ) {
				return;
			}
			// The event data from the EventSystem is passed straight through to the action.
			UnityEngine.Events.UnityAction<BaseEventData> call = (BaseEventData eventData ) => { action(eventData); };
			EventTrigger.TriggerEvent te = new EventTrigger.TriggerEvent();
			te.AddListener( call );
			EventTrigger.Entry entry = new EventTrigger.Entry() { callback = te, eventID = triggerType };
			eventTrigger.triggers.Add( entry );
		}
		public static void AddEventTrigger<Type>( GameObject obj, UnityAction<Type> action, EventTriggerType triggerType, Type param  ) {
			if( obj == null ) {
				return;
			}
			AddEventTrigger( obj.GetComponent<EventTrigger>(), action, triggerType, param );
		}
		public static void AddEventTrigger<Type>( EventTrigger eventTrigger, UnityAction<Type> action, EventTriggerType triggerType, Type param  ) {
			if( eventTrigger == null ) {
				return;
			}
			if( action == null ) {
				return;
			}
			// param is captured when the trigger is added, so every later event calls action with
			// that same value and drops the event data.
			UnityEngine.Events.UnityAction<BaseEventData> call = (BaseEventData eventData ) => { action(param); };
			EventTrigger.TriggerEvent te = new EventTrigger.TriggerEvent();
			te.AddListener( call );
			EventTrigger.Entry entry = new EventTrigger.Entry() { callback = te, eventID = triggerType };
			eventTrigger.triggers.Add( entry );
		}
		public static void AddEventTriggerEx<Type>( GameObject obj, UnityAction<BaseEventData,Type> action, EventTriggerType triggerType, Type param  ) {
			if( obj == null ) {
				return;
			}
			AddEventTriggerEx( obj.GetComponent<EventTrigger>(), action, triggerType, param );
		}
		public static void AddEventTriggerEx<Type>( EventTrigger eventTrigger, UnityAction<BaseEventData,Type> action, EventTriggerType triggerType, Type param ) {
			if( eventTrigger == null ) {
				return;
			}
			if( action == null ) {
				return;
			}
			// The action receives both the event data and the param fixed at registration, in that
			// order.
			UnityEngine.Events.UnityAction<BaseEventData> call = (BaseEventData eventData ) => { action(eventData,param); };
			EventTrigger.TriggerEvent te = new EventTrigger.TriggerEvent();
			te.AddListener( call );
			EventTrigger.Entry entry = new EventTrigger.Entry() { callback = te, eventID = triggerType };
			eventTrigger.triggers.Add( entry );
		}

		// イベント削除.
		public static void ClearEventTrigger( GameObject obj, EventTriggerType triggerType ) {
			if( obj == null ) {
				return;
			}
			ClearEventTrigger( obj.GetComponent<EventTrigger>(), triggerType );
		}
		public static void ClearEventTrigger( EventTrigger eventTrigger, EventTriggerType triggerType ) {
			if( eventTrigger == null ) {
				return;
			}
			// Removes every entry for this event type, including entries made in the inspector,
			// not only those added by these helpers.
			eventTrigger.triggers.RemoveAll( entry => entry.eventID == triggerType );
		}
		public static void ClearEventTriggerAll( GameObject obj ) {
			if( obj == null ) {
				return;
			}
			ClearEventTriggerAll( obj.GetComponent<EventTrigger>() );
		}
		public static void ClearEventTriggerAll( EventTrigger eventTrigger ) {
			if( eventTrigger == null ) {
				return;
			}
			// Drops the entries for all event types at once.
			eventTrigger.triggers.Clear();
		}

	}

}
