/*
 * Applies volume directly as the live volume of soundType, once on enter or every frame with
 * everyFrame. It also stores the value in the saved preferences for BGM, SE, Jingle and Voice;
 * Master changes only the live volume.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("DORRELOR Unique")]
	public sealed class DORRELOR_ChangeVolumeDirect : FsmStateAction
	{
		public cAudioManager.eSoundType soundType;

		[UIHint(UIHint.FsmFloat)]
		public FsmFloat volume;

		[Tooltip("Repeat every frame. Useful if you're waiting for a particular result.")]
		public bool everyFrame;

		private GameObject previousGo;

		private PlayMakerFSM fsm;

		public override void Reset()
		{
			soundType = cAudioManager.eSoundType.Master;
			volume = 1.0f;
			everyFrame = false;
		}

		public override void OnEnter()
		{
			DoFsmStateSwitch();

			if (!everyFrame)
			{
				Finish();
			}
		}


		public override void OnUpdate()
		{
			DoFsmStateSwitch();
		}


		private void DoFsmStateSwitch()
		{
			// If either manager is missing, the call does nothing.
			if (cSystem.AudioMgr != null && cSystem.PrefMgr != null)
			{
				//音量を調整
				cSystem.AudioMgr.SetVolume (soundType, volume.Value);

				//保存データに反映
				switch (soundType) {
				case cAudioManager.eSoundType.BGM:
					cSystem.PrefMgr.SaveData.VolumeBGM = volume.Value;
					break;

				case cAudioManager.eSoundType.SE:
					cSystem.PrefMgr.SaveData.VolumeSE = volume.Value;
					break;

				case cAudioManager.eSoundType.Jingle:
					cSystem.PrefMgr.SaveData.VolumeJingle = volume.Value;
					break;

				case cAudioManager.eSoundType.Voice:
					cSystem.PrefMgr.SaveData.VolumeVoice = volume.Value;
					break;
				}
			}
		}

		/// <summary>
		/// Returns null for a volume from 0 to 1. A value of 1.2 returns the message asking for 1
		/// or less, and -0.1 the one asking for 0 or more.
		/// </summary>
		public override string ErrorCheck ()
		{
			object obj = null;
			if (volume.Value < 0.0) {
				obj = "音量を0以上にしてください。";
			}
			if (volume.Value > 1.0) {
				obj = "音量を1以下にしてください。";
			}
			return (string)obj;
		}

	}
}
