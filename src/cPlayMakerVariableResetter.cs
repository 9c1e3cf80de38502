/*
 * Snapshots the value of every named variable on each PlayMakerFSM attached to this GameObject
 * when the component wakes, and can write those values back later. Awake fills a list of cInfo
 * records, one per variable. Exec walks that list and has each record restore its variable.
 * OnDisable calls Exec when m_ResetOnDisable is set. The baseline is whatever the variables held
 * at Awake time, so changes made earlier become part of it.
 */
using UnityEngine;
using System.Collections.Generic;
using Library.Common;

[AddComponentMenu("Script/Unique/Lobby/PlayMaker VariableResetter")]
[RequireComponent(typeof(PlayMakerFSM))]
public class cPlayMakerVariableResetter : cMonoBehaviourEx
{
	/// <summary>
	/// When true, disabling the component restores the snapshot; when false, only explicit Exec
	/// calls restore it.
	/// </summary>
	[SerializeField] private bool m_ResetOnDisable = true;

	/// <summary>
	/// Pairs one PlayMaker variable with a boxed copy of the value it held when the record was
	/// built.
	/// </summary>
	private sealed class cInfo
	{
		/// <summary>
		/// Thirteen variable types are recognised; for a variable matching none of them,
		/// DefaultValue stays null. For reference types such as GameObject or Material, only the
		/// reference is kept, not the state of the object it points to.
		/// </summary>
		public cInfo(HutongGames.PlayMaker.NamedVariable var)
		{
			this.Variables = var;
			
			if (var is HutongGames.PlayMaker.FsmFloat)
				this.DefaultValue = (var as HutongGames.PlayMaker.FsmFloat).Value;
			else if (var is HutongGames.PlayMaker.FsmInt)
				this.DefaultValue = (var as HutongGames.PlayMaker.FsmInt).Value;
			else if (var is HutongGames.PlayMaker.FsmBool)
				this.DefaultValue = (var as HutongGames.PlayMaker.FsmBool).Value;
			else if (var is HutongGames.PlayMaker.FsmGameObject)
				this.DefaultValue = (var as HutongGames.PlayMaker.FsmGameObject).Value;
			else if (var is HutongGames.PlayMaker.FsmString)
				this.DefaultValue = (var as HutongGames.PlayMaker.FsmString).Value;
			else if (var is HutongGames.PlayMaker.FsmVector2)
				this.DefaultValue = (var as HutongGames.PlayMaker.FsmVector2).Value;
			else if (var is HutongGames.PlayMaker.FsmVector3)
				this.DefaultValue = (var as HutongGames.PlayMaker.FsmVector3).Value;
			else if (var is HutongGames.PlayMaker.FsmColor)
				this.DefaultValue = (var as HutongGames.PlayMaker.FsmColor).Value;
			else if (var is HutongGames.PlayMaker.FsmRect)
				this.DefaultValue = (var as HutongGames.PlayMaker.FsmRect).Value;
			else if (var is HutongGames.PlayMaker.FsmMaterial)
				this.DefaultValue = (var as HutongGames.PlayMaker.FsmMaterial).Value;
			else if (var is HutongGames.PlayMaker.FsmTexture)
				this.DefaultValue = (var as HutongGames.PlayMaker.FsmTexture).Value;
			else if (var is HutongGames.PlayMaker.FsmQuaternion)
				this.DefaultValue = (var as HutongGames.PlayMaker.FsmQuaternion).Value;
			else if (var is HutongGames.PlayMaker.FsmObject)
				this.DefaultValue = (var as HutongGames.PlayMaker.FsmObject).Value;

		}

		public HutongGames.PlayMaker.NamedVariable Variables { get; private set; }

		public object DefaultValue { get; private set; }

		/// <summary>
		/// Each cast unboxes DefaultValue to the same type the constructor stored for that variable
		/// kind, so the casts line up. Reference-typed variables are pointed back at their original
		/// object, but that object's own changes are not undone.
		/// </summary>
		public void Reset()
		{
			if (this.Variables is HutongGames.PlayMaker.FsmFloat)
				(this.Variables as HutongGames.PlayMaker.FsmFloat).Value = (float)this.DefaultValue;
			if (this.Variables is HutongGames.PlayMaker.FsmInt)
				(this.Variables as HutongGames.PlayMaker.FsmInt).Value   = (int)this.DefaultValue;
			if (this.Variables is HutongGames.PlayMaker.FsmBool)
				(this.Variables as HutongGames.PlayMaker.FsmBool).Value  = (bool)this.DefaultValue;
			if (this.Variables is HutongGames.PlayMaker.FsmGameObject)
				(this.Variables as HutongGames.PlayMaker.FsmGameObject).Value = (GameObject)this.DefaultValue;
			if (this.Variables is HutongGames.PlayMaker.FsmString)
				(this.Variables as HutongGames.PlayMaker.FsmString).Value = (string)this.DefaultValue;

			if (this.Variables is HutongGames.PlayMaker.FsmVector2)
				(this.Variables as HutongGames.PlayMaker.FsmVector2).Value = (Vector2)this.DefaultValue;
			if (this.Variables is HutongGames.PlayMaker.FsmVector3)
				(this.Variables as HutongGames.PlayMaker.FsmVector3).Value = (Vector3)this.DefaultValue;
			if (this.Variables is HutongGames.PlayMaker.FsmColor)
				(this.Variables as HutongGames.PlayMaker.FsmColor).Value = (Color)this.DefaultValue;
			if (this.Variables is HutongGames.PlayMaker.FsmRect)
				(this.Variables as HutongGames.PlayMaker.FsmRect).Value = (Rect)this.DefaultValue;
			if (this.Variables is HutongGames.PlayMaker.FsmMaterial)
				(this.Variables as HutongGames.PlayMaker.FsmMaterial).Value = (Material)this.DefaultValue;
			if (this.Variables is HutongGames.PlayMaker.FsmTexture)
				(this.Variables as HutongGames.PlayMaker.FsmTexture).Value = (Texture)this.DefaultValue;
			if (this.Variables is HutongGames.PlayMaker.FsmQuaternion)
				(this.Variables as HutongGames.PlayMaker.FsmQuaternion).Value = (Quaternion)this.DefaultValue;
			if (this.Variables is HutongGames.PlayMaker.FsmObject)
				(this.Variables as HutongGames.PlayMaker.FsmObject).Value = (Object)this.DefaultValue;
		}
	}

	/// <summary>
	/// Filled once in Awake and never cleared, so calling Exec before Awake has nothing to restore.
	/// </summary>
	private List<cInfo> m_Variables = new List<cInfo>();

	protected override void Awake()
	{
		base.Awake();

		// Collects variables from every PlayMakerFSM on this object, not only the one that
		// RequireComponent guarantees.
		var core = this.GetComponents<PlayMakerFSM>();
		if (core != null)
		{
			foreach (var one in core)
			{
				if (one == null) continue;
				if (one.FsmVariables != null)
				{
					foreach(var v in one.FsmVariables.GetAllNamedVariables())
					{
						m_Variables.Add(new cInfo(v));
					}
				}
			}
		}
	}

	/// <summary>
	/// Can be called any number of times; each call writes the same Awake-time values again.
	/// </summary>
	public void Exec()
	{
		foreach(var one in m_Variables)
		{
			if (one != null) one.Reset();
		}
	}

	void OnDisable()
	{
		if (m_ResetOnDisable)
		{
			this.Exec();
		}
	}
}
