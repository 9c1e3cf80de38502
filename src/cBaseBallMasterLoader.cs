/*
 * Loads a prefab from an asset bundle as a child of a parent transform when the object starts, and
 * releases it on disable or destroy. CreateScene adds a fresh cModelAutoBind to the parent. Its
 * OnLoadFinished callback finds the spawned child, stores it in m_CopyScene, renames and scales
 * it, and restores the parent's earlier active state. ReleaseSubScene destroys that child and
 * releases the bundle through cSystem.AssetBundleMgr. IsLoading keeps OnDisable from releasing
 * while a load is still pending. Each path that completes CreateScene invokes m_LoadEnd if it is
 * set.
 */
using System;
using UnityEngine;

public class cBaseBallMasterLoader : MonoBehaviour
{
	[Header("サブシーンの生成")]

	[SerializeField] private string m_AssetBundleName;
	[SerializeField] private string m_AssetName;

	[SerializeField] private Transform m_ParentObj;

	[SerializeField] private bool InterruptLoad = true;

	[SerializeField] private Vector3 m_Scale = Vector3.one;

	private Transform m_CopyScene;
	/// <summary>
	/// Runs before Start, so after Awake CreateScene falls back to this object's own transform
	/// rather than stopping on a null parent.
	/// </summary>
	private void Awake()
	{
		if (this.m_ParentObj == null)
		{
			this.m_ParentObj = this.transform;
		}
	}

	private void Start()
	{
		this.CreateScene();
	}

	private void OnDisable()
	{
		// During a load m_CopyScene is still null, so the release is left to OnDestroy or to the
		// end of the load.
		if (!this.IsLoading)
		{
			this.ReleaseSubScene();
		}
	}

	private void OnDestroy()
	{
		// A loader disabled while loading keeps its sub-scene until it is destroyed.
		this.ReleaseSubScene();
	}

	bool IsActive;
	bool IsLoading;

	public void CreateScene()
	{
		// With a scene already present or no parent, nothing is reloaded, but m_LoadEnd is still
		// invoked so a listener waiting for completion is notified.
		if (this.m_CopyScene != null ||
		   this.m_ParentObj == null)
		{
			if (this.m_LoadEnd != null)
			{
				this.m_LoadEnd.Invoke();
			}
			return;
		}

		// The parent must be active for the load, so its own active state is saved here and put
		// back once the child is found.
		this.IsActive = this.m_ParentObj.gameObject.activeSelf;
		this.IsLoading = true;

		this.m_ParentObj.SafeSetActivate(true);

		// Any earlier binder is removed so that only a binder with the settings below handles this
		// load.
		var bind = this.m_ParentObj.GetComponent<cModelAutoBind>();
		if (bind != null)
		{
			Component.Destroy(bind);
		}

		bind = this.m_ParentObj.gameObject.AddComponent<cModelAutoBind>();
		bind.AssetBundleName = this.m_AssetBundleName;
		bind.AssetName = this.m_AssetName;
		bind.InterruptLoad = this.InterruptLoad;
		bind.IsResetTransform = true;
		bind.IsAutoDestroyGameObject = false;

		bind.OnLoadFinished = () =>
		{
			// Unity names instantiated copies with a "(Clone)" suffix, so an asset named "Stadium"
			// is looked up as "Stadium(Clone)". If that is not found, the first child is used.
			this.m_CopyScene = this.m_ParentObj.FindChild(this.m_AssetName + "(Clone)");
			if (this.m_CopyScene == null &&
			   m_ParentObj.childCount > 0)
			{
				this.m_CopyScene = this.m_ParentObj.GetChild(0);
			}

			if (this.m_CopyScene == null)
			{
				if (this.m_LoadEnd != null)
				{
					this.m_LoadEnd.Invoke();
				}

				return;
			}

			// Stripping the suffix makes the child's name equal m_AssetName.
			this.m_CopyScene.name = this.m_CopyScene.name.Replace("(Clone)", string.Empty);

			this.m_CopyScene.SetLocalScale(this.m_Scale);

			this.m_ParentObj.SafeSetActivate(this.IsActive);			
			this.m_CopyScene.SafeSetActivate(true);

			if( this.m_LoadEnd != null )
			{
				this.m_LoadEnd.Invoke();
			}

			this.IsLoading = false;

			// A release skipped by OnDisable because the loader was destroyed while loading is
			// carried out now.
			if (this == null)
			{
				this.ReleaseSubScene();
			}
		};
	}

	public void ReleaseSubScene()
	{
		if(this.m_CopyScene == null)
		{
			return;
		}

		this.m_CopyScene.gameObject.AddComponent<cAutoDestroyMaterials>();
		
		Component.Destroy(this.m_CopyScene.gameObject);

		// Clearing the reference makes later calls return early, so OnDisable followed by
		// OnDestroy releases the bundle once.
		m_CopyScene = null;

		cSystem.AssetBundleMgr.Release(m_AssetBundleName);
	}

	private UnityEngine.Events.UnityAction m_LoadEnd;
}
