/*
 * Collects static helpers used across scenes. The main part turns a subject's queued notifications
 * into error handling: CheckNotifyConnectError asks GetErrorScene for a target scene, runs the
 * caller's error callback, clears pending server requests and unpauses the network. It then
 * optionally fades out and loads the scene, while the asset-bundle check watches only
 * ConnectError. The remaining helpers are independent of each other: popups, strings, arrays,
 * breadth-first child search, hex colours, coroutine-wrapped hashes, and re-finding shaders by
 * name for graphics and renderers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

namespace Library.Common
{
	/// <summary>
	/// 共通処理
	/// </summary>
	public static class telvarenUtility
	{
		/// <summary>
		/// メンテナンスシーン名
		/// </summary>
		const string SCENE_MAINTENANCE	= "Maintenance";

		#region 通信エラー
		/// <summary>
		/// サーバー通信のエラー確認。エラーなら通信を止めてメンテナンス(セッション切れ/更新ならタイトル)シーンへ移る。
		/// </summary>
		/// <param name="subject">通知元</param>
		/// <param name="fade">遷移前にフェードアウトさせるフェード</param>
		/// <param name="is_maintenance">メンテナンスシーンにいるか(いればメンテナンスへは移らない)</param>
		/// <param name="on_error">エラー時に呼ぶ処理</param>
		/// <param name="on_transition">シーン遷移直前に呼ぶ処理</param>
		/// <returns>true:エラー無し/false:エラー</returns>
		public static bool CheckNotifyConnectError( cMonoBehaviourEx subject, cFade fade = null, bool is_maintenance = false, Action on_error = null, Action on_transition = null )
		{
			// Anything other than a cServerConnectManager, or one with no data, counts as no
			// error, so callers can pass any notifying subject here.
			if( !( subject is cServerConnectManager ) || subject.SubjectData == null ) { return true; }

			string scene = GetErrorScene( subject, is_maintenance );
			// Null means no entry signalled an error, and the method returns before touching
			// requests or the network state.
			if( scene == null ) { return true; }

			// on_error runs before ClearRequest and before any fade or scene load.
			if( on_error != null ) { on_error(); }

			// 残りの通信を止めて止めていた通信を再開できる状態にする
			cSystem.ServerMgr.ClearRequest();
			cSystem.ConnectMgr.PauseNetwork = false;

			// An empty name means an error while already in maintenance: the state is still reset
			// and false is returned, but no fade or load happens.
			if( scene.Length > 0 )
			{
				if( fade ) { fade.FadeOut(); }
				if( on_transition != null ) { on_transition(); }
				cSystem.SceneCtrl.LoadScene( scene, true );
			}
			return false;
		}

		/// <summary>
		/// サーバー通信のエラー確認(FSMはエラー時にBACKへ戻す)
		/// </summary>
		public static bool CheckNotifyConnectError( cMonoBehaviourEx subject, PlayMakerFSM fsm )
		{
			// The FSM receives BACK on every detected error, including the empty-scene case where
			// no scene is loaded.
			return CheckNotifyConnectError( subject, null, false, () => { if( fsm ) { fsm.SendEvent( "BACK" ); } }, null );
		}

		/// <summary>
		/// サーバー通信のエラー確認(結果を使わない)
		/// </summary>
		public static void CheckNotifyServerConnectError( cMonoBehaviourEx subject )
		{
			CheckNotifyConnectError( subject );
		}

		/// <summary>
		/// アセットバンドル取得のエラー確認。取得できなければメンテナンスシーンへ移る。
		/// </summary>
		/// <returns>true:エラー無し/false:エラー</returns>
		public static bool CheckNotifyAssetBundleConnectError( cMonoBehaviourEx subject )
		{
			if( !( subject is cAssetBundleManager ) || subject.SubjectData == null ) { return true; }

			// Only ConnectError entries count and the first one decides; ConnectTimeOut and other
			// commands are ignored here.
			for( int i = 0; i < subject.SubjectData.Count(); ++i )
			{
				if( subject.SubjectData[ i ].Command != telvarenDefine.eSendType.ConnectError ) { continue; }

				// Skips the reload when the current scene already is the maintenance scene, but
				// still reports the error.
				if( !( cSystem.SceneCtrl.Scene is cSceneMaintenance ) )
				{
					cSystem.SceneCtrl.LoadScene( SCENE_MAINTENANCE, true );
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// エラー時の遷移先(null:エラー無し/空:エラーだが移らない)
		/// </summary>
		static string GetErrorScene( cMonoBehaviourEx subject, bool is_maintenance )
		{
			// Empty rather than null keeps the error result while suppressing the move when the
			// caller is already in maintenance.
			string maintenance = is_maintenance ? string.Empty : SCENE_MAINTENANCE;
			// The first entry with a recognised command decides the result: for [ServerError
			// without the session code, AppUpdate] the answer is maintenance, and AppUpdate is
			// never reached.
			for( int i = 0; i < subject.SubjectData.Count(); ++i )
			{
				var data = subject.SubjectData[ i ];
				switch( data.Command )
				{
					case telvarenDefine.eSendType.ConnectError:
					case telvarenDefine.eSendType.ConnectTimeOut:
						return maintenance;

					case telvarenDefine.eSendType.ServerError:
					{
						// セッション切れはタイトルからやり直し
						int session_err_code;
						// Session expiry needs a boxed int at Argument[3] equal to the
						// SESSION_ERROR_CODE global define; if the define is missing or not an
						// integer, TryParse fails and the error falls through to maintenance.
						if( data.Argument != null && data.Argument.Length > 3 && data.Argument[ 3 ] is int
							&& int.TryParse( cSystem.GlobalDefine.GetValue( "SESSION_ERROR_CODE" ), out session_err_code )
							&& (int)data.Argument[ 3 ] == session_err_code )
						{
							return cMonoBehaviourEx.eScene.Title.ToString();
						}
						return maintenance;
					}

					// アプリ/リソースの更新はタイトルで行う
					case telvarenDefine.eSendType.AppUpdate:
					case telvarenDefine.eSendType.MasterUpdate:
						// Title is returned even when is_maintenance is true, so updates leave the
						// maintenance scene as well.
						return cMonoBehaviourEx.eScene.Title.ToString();
				}
			}
			return null;
		}
		#endregion

		/// <summary>
		/// 現在のシーンの汎用ポップアップを作る
		/// </summary>
		public static cPopup CreateDefaultPopup()
		{
			// Returns null instead of throwing while no scene controller or scene exists yet.
			if( cSystem.SceneCtrl == null || cSystem.SceneCtrl.Scene == null ) { return null; }
			return cSystem.SceneCtrl.Scene.CreateGeneralPurposePopup();
		}

		/// <summary>
		/// 小数点以下の桁数を固定した文字列 (1.5f, 2) → "1.50"
		/// </summary>
		public static string CreateDigitString( float value, int digit )
		{
			// Negative digit counts are clamped to 0, so (1.456f, -1) gives "1".
			return value.ToString( "F" + Mathf.Max( 0, digit ) );
		}

		/// <summary>
		/// 配列を指定の長さにそろえる(中身は残す)
		/// </summary>
		public static void FixedArray<T>( ref T[] array, int length )
		{
			// A null array becomes a fresh array of default values; otherwise Array.Resize keeps
			// the leading elements, truncates or pads with defaults, and replaces the caller's
			// reference.
			if( array == null ) { array = new T[ length ]; return; }
			if( array.Length != length ) { Array.Resize( ref array, length ); }
		}

		/// <summary>
		/// 名前で子孫を探す(幅優先)
		/// </summary>
		public static Transform GetChild( Transform root, string name )
		{
			// The root itself is never compared; the shallowest match wins, and at equal depth the
			// first in sibling order wins.
			if( root == null ) { return null; }
			var queue = new Queue<Transform>();
			queue.Enqueue( root );
			while( queue.Count > 0 )
			{
				Transform t = queue.Dequeue();
				for( int i = 0; i < t.childCount; ++i )
				{
					Transform child = t.GetChild( i );
					if( child.name == name ) { return child; }
					queue.Enqueue( child );
				}
			}
			return null;
		}

		/// <summary>
		/// 階層名 "Root/Parent/Name"
		/// </summary>
		public static string GetHierarchyName( Component component )
		{
			if( component == null ) { return string.Empty; }
			string name = component.name;
			// Prepends each ancestor, so Name under Parent under Root becomes "Root/Parent/Name".
			for( Transform t = component.transform.parent; t != null; t = t.parent )
			{
				name = t.name + "/" + name;
			}
			return name;
		}

		/// <summary>
		/// 英数字のランダム文字列
		/// </summary>
		public static string GetRandomString( int length )
		{
			const string CHARS = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
			var sb = new StringBuilder( length );
			var random = new global::System.Random();
			// Each character is drawn independently from the 62 alphanumerics, and a length of 0
			// returns an empty string.
			for( int i = 0; i < length; ++i )
			{
				sb.Append( CHARS[ random.Next( CHARS.Length ) ] );
			}
			return sb.ToString();
		}

		/// <summary>
		/// 指定の型のコンポーネントが含まれるか
		/// </summary>
		public static bool HasComponent( Component[] components, Type type )
		{
			if( components == null || type == null ) { return false; }
			foreach( var component in components )
			{
				// IsInstanceOfType also accepts subclasses and interface implementations, and null
				// entries are skipped.
				if( component != null && type.IsInstanceOfType( component ) ) { return true; }
			}
			return false;
		}

		public static Vector3 LerpVector3( Vector3 from, Vector3 to, float t )
		{
			return Vector3.Lerp( from, to, t );
		}

		/// <summary>
		/// Resourcesから読み込み、次のフレームで渡す
		/// </summary>
		public static IEnumerator ResourcesLoadAsync<T>( string path, Action<T> on_loaded ) where T : UnityEngine.Object
		{
			// The load itself is synchronous; only the callback is put off by one frame when this
			// runs as a coroutine.
			T obj = Resources.Load<T>( path );
			yield return null;
			if( on_loaded != null ) { on_loaded( obj ); }
		}

		#region 色
		/// <summary>
		/// "RRGGBB" → 色(不透明)
		/// </summary>
		public static Color32 StringToRGB( string str )
		{
			int rgb = 0;
			if( !string.IsNullOrEmpty( str ) )
			{
				// A leading # is trimmed, and a failed parse leaves rgb at 0, which gives opaque
				// black. Example: "#FF8000" parses to 0xFF8000 and becomes (255, 128, 0, 255).
				int.TryParse( str.TrimStart( '#' ), NumberStyles.HexNumber, null, out rgb );
			}
			return new Color32( (byte)( ( rgb >> 16 ) & 0xFF ), (byte)( ( rgb >> 8 ) & 0xFF ), (byte)( rgb & 0xFF ), 255 );
		}

		/// <summary>
		/// 色 → "RRGGBB"
		/// </summary>
		public static string RGBToString( Color32 color )
		{
			// Upper-case hex with no alpha and no #, so StringToRGB reads it back unchanged.
			return color.r.ToString( "X2" ) + color.g.ToString( "X2" ) + color.b.ToString( "X2" );
		}
		#endregion

		#region ハッシュ
		public static IEnumerator Action_HashMD5( byte[] bytes, Action<string> on_finish )
		{
			// The hash and on_finish both run on the coroutine's first step; the enumerator then
			// finishes without yielding a value.
			using( var md5 = MD5.Create() )
			{
				on_finish( ToHex( md5.ComputeHash( bytes ) ) );
			}
			yield break;
		}

		public static IEnumerator Action_HashSHA256( byte[] bytes, Action<string> on_finish )
		{
			using( var sha = SHA256.Create() )
			{
				on_finish( ToHex( sha.ComputeHash( bytes ) ) );
			}
			yield break;
		}

		static string ToHex( byte[] hash )
		{
			var sb = new StringBuilder( hash.Length * 2 );
			// Two lower-case hex digits per byte: 32 characters for MD5 and 64 for SHA-256.
			foreach( byte b in hash ) { sb.Append( b.ToString( "x2" ) ); }
			return sb.ToString();
		}
		#endregion

		#region シェーダーの張り替え
		// 別プラットフォーム向けに作られたアセットバンドルのシェーダーを、名前で実行環境のものに付け替える

		public static void ReattachGraphicShader( GameObject obj, bool is_children = true, bool is_inactive = false )
		{
			if( obj == null ) { return; }
			foreach( var graphic in GetTargets<Graphic>( obj, is_children, is_inactive ) )
			{
				if( graphic.material != null ) { Reattach( graphic.material ); }
			}
		}

		public static void ReattachGraphicShader( Component component, bool is_children = true, bool is_inactive = false )
		{
			if( component != null ) { ReattachGraphicShader( component.gameObject, is_children, is_inactive ); }
		}

		public static void ReattachParticleShader( GameObject obj, bool is_children = true, bool is_inactive = false )
		{
			if( obj == null ) { return; }
			ReattachRenderers( GetTargets<ParticleSystemRenderer>( obj, is_children, is_inactive ) );
		}

		public static void ReattachParticleShader( Component component, bool is_children = true, bool is_inactive = false )
		{
			if( component != null ) { ReattachParticleShader( component.gameObject, is_children, is_inactive ); }
		}

		public static void ReattachRendererShader( GameObject obj, bool is_children = true, bool is_inactive = false )
		{
			if( obj == null ) { return; }
			ReattachRenderers( GetTargets<Renderer>( obj, is_children, is_inactive ) );
		}

		public static void ReattachTrailRendererShader( GameObject obj, bool is_children = true, bool is_inactive = false )
		{
			if( obj == null ) { return; }
			ReattachRenderers( GetTargets<TrailRenderer>( obj, is_children, is_inactive ) );
		}

		static T[] GetTargets<T>( GameObject obj, bool is_children, bool is_inactive )
		{
			// is_inactive matters only for the child search; GetComponents returns the object's
			// own components whether or not it is active.
			return is_children ? obj.GetComponentsInChildren<T>( is_inactive ) : obj.GetComponents<T>();
		}

		static void ReattachRenderers<T>( T[] renderers ) where T : Renderer
		{
			foreach( var renderer in renderers )
			{
				// sharedMaterials is used, so the swapped shader applies to the material asset and
				// to every renderer sharing it.
				foreach( var material in renderer.sharedMaterials )
				{
					if( material != null ) { Reattach( material ); }
				}
			}
		}

		static void Reattach( Material material )
		{
			if( material.shader == null ) { return; }
			// Looks the shader up by its own name to swap in the runtime's shader of that name; if
			// none is found, the material is left as it was.
			Shader shader = Shader.Find( material.shader.name );
			if( shader != null ) { material.shader = shader; }
		}
		#endregion
	}
}
