/*
 * Drives the game's UI components with pointer events and direct handler calls. Each test resets
 * the engine loop, builds only the objects it needs, and acts on them. Where a swipe or animation
 * follows, it runs frames until that ends, then checks counters, positions or vertices.
 */
using System.Collections.Generic;
using Library.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class UiTests
	{
		/// <summary>
		/// Sends one fresh pointer event straight to go's handlers of type T, with no raycast, so
		/// the object needs no camera or canvas.
		/// </summary>
		static void Touch<T>(GameObject go, ExecuteEvents.EventFunction<T> handler) where T : IEventSystemHandler
		{
			ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current), handler);
		}

		// A tap on the button runs the clicks cButton added, not removed ones, and none while not interactable.
		[Fact]
		public void ButtonTapRunsAddedClickEvents()
		{
			EngineLoop.Reset();
			// Gives EventSystem.current an instance for Touch to build its pointer data from.
			new GameObject("EventSystem", typeof(EventSystem));
			var go = new GameObject("Button", typeof(RectTransform), typeof(Image));
			var button = go.AddComponent<cButton>();
			int a = 0, b = 0;
			UnityEngine.Events.UnityAction addA = () => a++, addB = () => b++;
			// Both clicks are added and then addB is removed, so only addA can count.
			button.AddEventClick(addA, addB);
			button.RemoveEventClick(addB);
			Touch(go, ExecuteEvents.pointerClickHandler);
			// The second tap reaches the same object with its Button not interactable, so a
			// staying at 1 shows that tap was ignored.
			go.GetComponent<Button>().interactable = false;
			Touch(go, ExecuteEvents.pointerClickHandler);
			Assert.Equal(1, a);
			Assert.Equal(0, b);
		}

		// cEventTriggerSetup entries answer only their own event type, and clearing a type removes only its entries.
		[Fact]
		public void EventTriggerSetupEntriesAnswerTheirEventType()
		{
			EngineLoop.Reset();
			var go = new GameObject("Trigger", typeof(EventTrigger));
			int down = 0, up = 0;
			cEventTriggerSetup.AddEventTrigger(go, () => down++, EventTriggerType.PointerDown);
			cEventTriggerSetup.AddEventTrigger(go, () => up++, EventTriggerType.PointerUp);
			Touch(go, ExecuteEvents.pointerDownHandler);
			// Clearing PointerDown between the two down taps leaves down at 1, while the PointerUp
			// entry still fires once.
			cEventTriggerSetup.ClearEventTrigger(go, EventTriggerType.PointerDown);
			Touch(go, ExecuteEvents.pointerDownHandler);
			Touch(go, ExecuteEvents.pointerUpHandler);
			Assert.Equal(1, down);
			Assert.Equal(1, up);
		}

		// A quick swipe at the top of a clamped cScrollRectFixed list snaps: the swipe ends and the snapped event runs.
		[Fact]
		public void ClampedScrollSwipedAtItsStartSnaps()
		{
			EngineLoop.Reset();
			var scroll = new GameObject("Scroll", typeof(RectTransform)).AddComponent<cScrollRectFixed>();
			scroll.movementType = ScrollRect.MovementType.Clamped;
			var content = new GameObject("Content", typeof(RectTransform));
			content.transform.SetParent(scroll.transform, false);
			// The content's cInfiniteScroll gets an item template set by field name.
			LocalGameServer.Set(content.AddComponent<cInfiniteScroll>(), "m_ItemBase", new GameObject("Item", typeof(RectTransform)).transform);
			int snapped = 0;
			scroll.AddSnapedEvent(item => snapped++);
			var pointer = new PointerEventData(EventSystem.current);

			// Press and release with no drag and no velocity, while the content still sits at its
			// start.
			scroll.OnPointerDown(pointer);
			scroll.OnEndDrag(pointer);

			Assert.True(EngineLoop.RunUntil(() => !scroll.IsSwipe, 200));
			Assert.Equal(1, snapped);
			// The content is already at the start, so the snap leaves it at zero.
			Assert.Equal(Vector2.zero, content.GetComponent<RectTransform>().anchoredPosition);
		}

		// A quick leftward swipe in the middle of a clamped horizontal list moves it on one item.
		[Fact]
		public void ClampedHorizontalScrollSwipedInTheMiddleMovesOneItem()
		{
			EngineLoop.Reset();
			var scroll = new GameObject("Scroll", typeof(RectTransform)).AddComponent<cScrollRectFixed>();
			scroll.movementType = ScrollRect.MovementType.Clamped;
			var content = new GameObject("Content", typeof(RectTransform)).GetComponent<RectTransform>();
			content.SetParent(scroll.transform, false);
			var infinite = content.gameObject.AddComponent<cInfiniteScroll>();
			infinite.Direction = cInfiniteScroll.eDirection.Horizontal;
			LocalGameServer.Set(infinite, "m_ItemBase", new GameObject("Item", typeof(RectTransform)).transform);
			scroll.horizontal = true;
			scroll.vertical = false;
			// The content is anchored and pivoted on its left edge, 300 wide and shifted 100 left,
			// so it sits one item past the start. From -100, one item on lands at -200.
			content.anchorMin = content.anchorMax = content.pivot = new Vector2(0f, 0.5f);
			content.sizeDelta = new Vector2(300f, 100f);
			content.anchoredPosition = new Vector2(-100f, 0f);
			var pointer = new PointerEventData(EventSystem.current);

			scroll.OnPointerDown(pointer);
			// The velocity is set between press and release, so the release sees a quick leftward
			// swipe.
			scroll.velocity = new Vector2(-500f, 0f);
			scroll.OnEndDrag(pointer);

			Assert.True(EngineLoop.RunUntil(() => !scroll.IsSwipe, 200));
			Assert.Equal(new Vector2(-200f, 0f), content.anchoredPosition);
		}

		// Each of the Quality passes adds a copy: six vertices at Quality 8 become 54, the originals last.
		[Fact]
		public void OutlineCopiesVerticesPerQualityPass()
		{
			EngineLoop.Reset();
			var go = new GameObject("Label", typeof(RectTransform), typeof(Text));
			var outline = go.AddComponent<cOutline>();
			outline.effectDistance = new Vector2(2f, 2f);
			var verts = new List<UIVertex>();
			for (int i = 0; i < 6; i++) { var v = UIVertex.simpleVert; v.position = new Vector3(i, 0f, 0f); verts.Add(v); }
			outline.ModifyVertices(verts);
			// Six vertices times nine: the originals plus one copy from each of the eight passes.
			Assert.Equal(54, verts.Count);
			// The last vertex is the original at x 5, unmoved.
			Assert.Equal(new Vector3(5f, 0f, 0f), verts[53].position);
			// The first copy of vertex 0 sits 2 up, shifted by the effect distance in y only.
			Assert.Equal(new Vector3(0f, 2f, 0f), verts[0].position);
		}
	}
}
