/*
 * Builds and opens a general-purpose popup from the current scene, then finishes in the same
 * frame. Reset supplies the inspector defaults. OnEnter asks the scene for a new popup and copies
 * the action's fields onto it: frame height, font size, part visibility, texts, button callbacks
 * and optional body effects. It opens the popup only after all of that is set. The button
 * callbacks send their FSM events only when a button is clicked, not when the action ends.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("DORRELOR Unique")]
	public sealed class DORRELOR_OpenPopup : ComponentAction<cPopup>
	{
		/// <summary>
		/// Copied to the popup's PopType in OnEnter; Reset defaults it to ScaleFade.
		/// </summary>
		public cPopup.ePopType isMoment;
		public FsmFloat height;
		public FsmFloat width;
		/// <summary>
		/// Inverted into IsManualHeightChange, so the default false makes the popup use manual
		/// height changes.
		/// </summary>
		public FsmBool autoResizeHeight;
		/// <summary>
		/// When true, SwapButtonLayout runs after the texts and click events are bound to the left
		/// and right buttons.
		/// </summary>
		public FsmBool swapButton;

		[ActionSection("題名")]
		public FsmBool enableCaption;
		public FsmString caption;

		[ActionSection("本文")]
		public FsmBool enableBody;
		public FsmString body;
		public FsmInt fontSize;

		[ActionSection("左ボタン")]
		public FsmBool visibleLeftButton;
		public FsmString leftButtonText;
		public FsmEventTarget leftButtonEventTarget;
		public FsmEvent leftButtonEvent;

		[ActionSection("右ボタン")]
		public FsmBool visibleRightButton;
		public FsmString rightButtonText;
		public FsmEventTarget rightButtonEventTarget;
		public FsmEvent rightButtonEvent;

		[ActionSection("内部フレーム")]
		public FsmBool enableInnerFrame;

		[ActionSection("本文レイアウト (グラデーション)")]
		public FsmBool enableBodyGradient;
		public FsmColor bodyGradientFrom;
		public FsmColor bodyGradientTo;
		public cGradient.eDirectionType bodyGradientDirection;

		[ActionSection("本文レイアウト (境界線)")]
		public FsmBool enableBodyOutline;
		public FsmVector2 bodyOutlineThickness;
		public FsmColor bodyOutlineColor;
		public FsmInt bodyOutlineQuality;
		public FsmBool bodyOutlineUseGraphicAlpha;

		[ActionSection("本文レイアウト (ドロップシャドウ)")]
		public FsmBool enableBodyShadow;
		public FsmVector2 bodyShadowDistance;
		public FsmColor bodyShadowColor;
		public FsmBool bodyShadowUseGraphicAlpha;

		public override void Reset()
		{
			isMoment = cPopup.ePopType.ScaleFade;
			height = cPopup.DEFAULT_HEIGHT;
			width = cPopup.DEFAULT_WIDTH;
			fontSize = 28;

			swapButton = false;
			autoResizeHeight = false;

			enableCaption = true;
			enableBody = true;

			visibleLeftButton = true;
			visibleRightButton = true;

			enableInnerFrame = true;

			caption = string.Empty;
			body = string.Empty;
			leftButtonText = "Yes!";
			rightButtonText = "No...";
			leftButtonEvent = null;
			rightButtonEvent = null;

			enableBodyGradient = false;
			bodyGradientFrom = Color.black;
			bodyGradientTo = Color.white;
			bodyGradientDirection = cGradient.eDirectionType.TopToBottom;

			enableBodyOutline = false;
			bodyOutlineThickness = cOutline.DEFAULT_THICKNESS;
			bodyOutlineColor = cOutline.DEFAULT_COLOR;
			bodyOutlineQuality = 8;
			bodyOutlineUseGraphicAlpha = true;

			enableBodyShadow = false;
			// Default shadow offset is x 1, y -1 with half-transparent black.
			bodyShadowDistance = new Vector2(1f, -1f);
			bodyShadowColor = new Color(0f, 0f, 0f, .5f);
			bodyShadowUseGraphicAlpha = true;
		}

		public override void OnEnter()
		{
			// When no popup comes back, the action neither opens anything nor calls Finish.
			cPopup _popup = cSystem.SceneCtrl.Scene.CreateGeneralPurposePopup();
			if (_popup == null) return;

			_popup.PopType = isMoment;
			_popup.IsManualHeightChange = !autoResizeHeight.Value;
			_popup.SetFrameHeight(height.Value);
			_popup.SetBodyFontSize(fontSize.Value);
			_popup.SetEnable(cPopup.eAccessType.Caption, enableCaption.Value);
			_popup.SetEnable(cPopup.eAccessType.Body, enableBody.Value);
			_popup.SetEnable(cPopup.eAccessType.Left, visibleLeftButton.Value);
			_popup.SetEnable(cPopup.eAccessType.Right, visibleRightButton.Value);
			// Passes a one-element int array, which holds 0, together with the inner frame flag.
			_popup.SetEnableUnique(enableInnerFrame.Value, new int[1]);
			_popup.SetMessage(cPopup.eAccessType.Caption, caption.Value);
			_popup.SetMessage(cPopup.eAccessType.Body, body.Value);
			_popup.SetMessage(cPopup.eAccessType.Left, leftButtonText.Value);
			_popup.SetMessage(cPopup.eAccessType.Right, rightButtonText.Value);
			// The lambdas read the target and event fields when the click happens, so Fsm.Event
			// uses whatever values those fields hold at that moment.
			_popup.SetEventClickedClose(cPopup.eButtonType.Left, () => { Fsm.Event(leftButtonEventTarget, leftButtonEvent); });
			_popup.SetEventClickedClose(cPopup.eButtonType.Right, () => { Fsm.Event(rightButtonEventTarget, rightButtonEvent); });
			
			if (swapButton.Value)
			{
				_popup.SwapButtonLayout();
			}

			// Each body effect is applied only when its flag is set. Otherwise the popup keeps
			// whatever body styling it was created with.
			if (enableBodyGradient.Value)
			{
				_popup.SetBodyComponentGradient(bodyGradientFrom.Value, bodyGradientTo.Value, bodyGradientDirection);
			}

			if (enableBodyOutline.Value)
			{
				_popup.SetBodyComponentOutline(bodyOutlineThickness.Value, bodyOutlineColor.Value, bodyOutlineQuality.Value, bodyOutlineUseGraphicAlpha.Value);
			}

			if (enableBodyShadow.Value)
			{
				_popup.SetBodyComponentShadow(bodyShadowDistance.Value, bodyShadowColor.Value, bodyShadowUseGraphicAlpha.Value);
			}

			// Open comes last so every setting above is in place first, and Finish follows at
			// once.
			_popup.Open();
			Finish();
		}
	}
}
