/*
 * Waits for an externally assigned order controller to appear and finish loading, then starts the
 * order screen. OnInit starts the wait coroutine. While waiting, it shows a touch-blocking connect
 * indicator. Once the controller is ready, the callback hides the indicator, logs an analytics
 * event and moves the FSM to "TRANSITION" in tutorial mode or "SWITCH_1" otherwise. The coroutine
 * checks ControlData and IsLoaded once per frame.
 */
using System.Collections;
using UnityEngine;

///----------------------
/// <summary>
/// ビッグリーグ: 注文.
/// </summary>
[AddComponentMenu("Scripts/Unique/BigLeague/BigLeague Order")]
[DisallowMultipleComponent]
public sealed class cBigLeagueOrder : cActor
{
	#region Accessor.
	public cOrderController ControlData { private get; set; }
	#endregion

	#region Functions.
	private IEnumerator Action_WaitControlIsNull(System.Action call)
	{
		// Both loops share this flag, so the indicator is shown at most once, even when both waits
		// last several frames.
		bool isFirstWait = true;
		while (this.ControlData == null)
		{
			if (isFirstWait)
			{
				isFirstWait = false;
				if (cSystem.SceneCtrl && cSystem.SceneCtrl.Scene)
				{
					cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
				}
			}
			yield return null;
		}
		// Activation happens only after ControlData is assigned, so IsLoaded is polled on an
		// active controller.
		this.ControlData.SafeSetActivate(true);
		while (!this.ControlData.IsLoaded)
		{
			if (isFirstWait)
			{
				isFirstWait = false;
				if (cSystem.SceneCtrl && cSystem.SceneCtrl.Scene)
				{
					cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
				}
			}
			yield return null;
		}
		if (call != null)
		{
			call.Invoke();
		}
	}
    #endregion

    #region FSM funtions.
    private void OnInit()
    {
        StartCoroutine(Action_WaitControlIsNull(() =>
        {
            if (cSystem.SceneCtrl && cSystem.SceneCtrl.Scene)
            {
                cSystem.SceneCtrl.Scene.InvisibleConnect();
            }

            cGoogleAnalytics.SetEvent(cGoogleAnalytics.eCategoryType.BigLeague, cGoogleAnalytics.eActionType.Order, string.Empty);

            if (cGlobalData.tutorialModeBigOrderFlg)
            {
                this.TransitionFSM("TRANSITION");
            }
            else
            {
                this.TransitionFSM("SWITCH_1");
            }
        }));
    }

    private void OnOrder()
    {
    }
    #endregion
}
