/*
 * Frees renderer materials on destruction: the root copy, in Start, adds a non-root copy to each
 * GameObject in its hierarchy that holds a Renderer, and every copy, root included, destroys the
 * materials of a Renderer on its own object in OnDestroy.
 */
using System;
using UnityEngine;

/// <summary>
/// オートデストロイマテリアル
/// </summary>
[AddComponentMenu("Scripts/Unique/Main/AutoDestroy/AutoDestroyMaterials")]
public class cAutoDestroyMaterials : MonoBehaviour
{
		/// <summary>
		/// ルートであるか否か
		/// </summary>
		[NonSerialized]
		public bool IsRoot = true;

		protected void Start()
		{
				if( IsRoot == true )
				{
						var renderers = this.GetComponentsInChildren< Renderer>();
						foreach( var renderer in renderers )
						{
								var obj = renderer.gameObject.AddComponent< cAutoDestroyMaterials>();
								// Set before the new copy's Start runs, so that copy skips this
								// block and adds no further copies.
								obj.IsRoot = false;
						}
				}

		}

		private void OnDestroy()
		{
				var renderer = this.GetComponent<Renderer>();
				if( renderer != null )
				{
						if( renderer.materials != null )
						{
								foreach( var mat in renderer.materials )
								{
										if( mat == null ){ continue; }

										GameObject.DestroyImmediate( mat );
								}
						}
				}
		}
}
