/*
 * Reads a float variable, named by volume, from an FSM on a given GameObject. It applies the value
 * as the live volume of soundType through the audio manager and copies it into the saved
 * preferences. The FSM is looked up again only when the GameObject changes. OnEnter applies once
 * and finishes unless everyFrame is set, in which case OnUpdate reapplies it every frame.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("DORRELOR Unique")]
	public sealed class DORRELOR_ChangeVolume : FsmStateAction
	{
		[Tooltip("The GameObject that owns the FSM.")]
		[RequiredField]
		public FsmGameObject gameObject;

		[Tooltip("Optional name of Fsm on GameObject. Useful if there is more than one FSM on the GameObject.")]
		[UIHint(UIHint.FsmName)]
		public FsmString fsmName;

		[UIHint(UIHint.FsmFloat)]
		public FsmString volume;

		public cAudioManager.eSoundType soundType;

		[Tooltip("Repeat every frame. Useful if you're waiting for a particular result.")]
		public bool everyFrame;

		private GameObject previousGo;

		private PlayMakerFSM fsm;

		public override void Reset()
		{
			gameObject = null;
			fsmName = null;
			soundType = cAudioManager.eSoundType.Master;
			volume = null;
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
			GameObject go = gameObject.Value;
			if (go == null)
			{
				return;
			}
			if (go != previousGo)
			{
				fsm = ActionHelpers.GetGameObjectFsm(go, fsmName.Value);
				previousGo = go;
			}
			if (fsm == null)
			{
				return;
			}

			FsmFloat fsmFloat = fsm.FsmVariables.GetFsmFloat(volume.Value);
			// Nothing is applied unless the variable exists and both the audio and preference
			// managers are present.
			if (fsmFloat != null && cSystem.AudioMgr != null && cSystem.PrefMgr != null)
			{
				//音量を調整
				cSystem.AudioMgr.SetVolume (soundType, fsmFloat.Value);

				//保存データに反映
				switch (soundType) {
					// Master, the Reset default, and any type without a case here change only the
					// live volume and are not saved.
					case cAudioManager.eSoundType.BGM:
						cSystem.PrefMgr.SaveData.VolumeBGM = fsmFloat.Value;
						break;
					
					case cAudioManager.eSoundType.SE:
						cSystem.PrefMgr.SaveData.VolumeSE = fsmFloat.Value;
						break;
					
					case cAudioManager.eSoundType.Jingle:
						cSystem.PrefMgr.SaveData.VolumeJingle = fsmFloat.Value;
						break;
					
					case cAudioManager.eSoundType.Voice:
						cSystem.PrefMgr.SaveData.VolumeVoice = fsmFloat.Value;
						break;
				}
			}
		}

	}
}
