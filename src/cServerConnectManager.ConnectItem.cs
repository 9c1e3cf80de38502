/*
 * Runs server requests for the manager. A request method turns the body into UTF-8 JSON or MsgPack
 * bytes, takes or creates a child object that carries a cServerConnectItem, and records in
 * m_SendItem which observer asked for it. It then starts the item's Action_Connect coroutine on
 * the thread manager. The item either hands a config to the connection manager or, when the
 * setting does not permit a connection for that type, finishes at once with a locally converted
 * result. Items report back through Notify, which matches the reporting item against m_SendItem
 * and either queues the result in m_NotifyItem or passes the error or update to the original
 * requester; the file also registers LitJson converters and holds the Rijndael helpers for
 * payloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using CielaSpike;
using Library.Common;
using Library.DesignPattern;
using Library.Network;
using LitJson;
using MsgPack;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

/// <summary>
/// サーバー接続管理
/// </summary>
public partial class cServerConnectManager : cSingleton<cServerConnectManager>
{
	/// <summary>
	/// 接続アイテム
	/// </summary>
	private sealed partial class cServerConnectItem : cMonoBehaviourEx
	{
		//====================================================================================================
		/// <summary>
		/// 接続判定
		/// </summary>
		public bool IsConnect { get; private set; }

		/// <summary>
		/// URL
		/// </summary>
		public string URL { get { return m_Url; } }

		/// <summary>
		/// アップデート
		/// </summary>
		protected override void Update()
		{
			int wait = telvarenDefine.HI_SPEED_FPS;

			// Frames are skipped completely while the scene reports a frame rate equal to
			// HI_SPEED_FPS, so neither the base update nor the self-destruction below runs on
			// them.
			if (cSystem.SceneCtrl.GetFrameRate() == wait) return;

			base.Update();

			// Only Connect's local-completion path sets m_ConnectionFinished here; once it is set,
			// the item removes itself through the prefab factory on its next counted frame.
			if (m_ConnectionFinished)
			{			
				//インスタンス削除
				cSystem.PrefabFty.Destroy<cServerConnectItem>(this);
			}

		}

		/// <summary>
		/// サーバー接続
		/// </summary>
		public void RetryConnect()
		{
			// A retry runs only after m_FailedConnect has been set; otherwise nothing happens and
			// the network pause set by Notify stays in place.
			if ( !m_FailedConnect ) return;

			// Retries always go in as interrupt requests, and the network pause that Notify sets
			// on an error or timeout is lifted only after the request is queued.
			Connect(true);

			cSystem.ConnectMgr.PauseNetwork = false;
		}


		/// <summary>
		/// サーバー接続
		/// </summary>
		private void Connect(bool is_interrupt_connect)
		{
			cGlobalData.AddDebugStr("Connect 000 is_interrupt_connect:" + is_interrupt_connect);
            // The config carries the timeout chosen by the manager, which is either the caller's
            // value or m_TimeoutTime, and the enum name of the connect type as its info string.
            cConnectionManager.tagConnectConfig connectConfig = cConnectionManager.tagConnectConfig.Create();
            connectConfig.IsInterruptRequest = is_interrupt_connect;
            connectConfig.TimeoutTime = this.m_Timeout;
			connectConfig.ConnectInfo = System.Enum.GetName(typeof(cServerConnectManager.eConnectType), this.m_Type);

			// IsConnect comes from the setting's IsPermissionConnect for this type. When it is
			// true, the request is queued on the connection manager, which later reports back
			// through this item.
			if (IsConnect)
			{
				cSystem.ConnectMgr.ReserveRequest(this, connectConfig);
			}
			else
			{
				// On the local path no network call is made. The converter is called with a null
				// argument array, and whatever it returns becomes the single ConnectFinished
				// argument that Notify reads as Argument[0].
				object[] obj = null;

				if (m_Convert != null)
				{
					m_pSubjectData.Add(Library.Common.telvarenDefine.eSendType.ConnectFinished, new object[] { m_Convert(m_Type, obj) });
				}

				// Marking the item finished lets the next counted Update destroy it; the subject
				// is then sent so the manager's Notify can route the result to the requester.
				m_ConnectionFinished = true;

				SendSubject();
			}


			cGlobalData.AddDebugStr("Connect 222 is_interrupt_connect:" + is_interrupt_connect);
		}

        /// <summary>
        /// 接続試行
        /// </summary>
        /// <param name="observer"></param>
        /// <param name="type"></param>
        /// <param name="sendData"></param>
        /// <param name="url"></param>
        /// <param name="convert_function"></param>
        /// <param name="is_connect"></param>
        /// <param name="is_interrupt_connect"></param>
        /// <param name="json"></param>
        /// <param name="time_out"></param>
        /// <returns></returns>
        public IEnumerator Action_Connect(cMonoBehaviourEx observer, cServerConnectManager.eConnectType type, byte[] sendData , string url, Func<cServerConnectManager.eConnectType, object[], object> convert_function, bool is_connect, bool is_interrupt_connect, string json, float time_out)
        {
            // The coroutine switches threads through Thread Ninja: JumpToUnity moves to the Unity
            // main thread for logging and for Connect, and JumpBack returns to the background for
            // the field assignments.
            yield return Ninja.JumpToUnity;

            // Only JSON requests log here, because the MsgPack request methods pass null for json.
            if (string.IsNullOrEmpty(json) == false)
            {
                Debug.Log("Sender ConvertByJson ( type=" + type.ToString() + " json=" + json + " ) url:" +  url);
                cGlobalData.AddDebugStr( "json:" + json + " url:" + url );
            }

            yield return Ninja.JumpBack;

            m_Url        = url;
            m_Convert    = convert_function;
            m_Type       = type;
            IsConnect    = is_connect;
            m_Timeout    = time_out;
            m_SendData   = sendData;
            // The request methods in this file always pass the manager itself, so the item's
            // reports arrive in the manager's Notify.
            if (observer != null)
            {
                AttachObserver(observer);
            }

            yield return Ninja.JumpToUnity;

            // Connect runs only after every field above is set, because it reads m_Type,
            // m_Timeout, IsConnect and m_Convert.
            Connect(is_interrupt_connect);

            yield return Ninja.JumpBack;
        }

		//====================================================================================================
		/// <summary>
		/// 変換関数
		/// </summary>
		private Func<cServerConnectManager.eConnectType, object[], object> m_Convert = null;

		/// <summary>
		/// URL
		/// </summary>
		private string m_Url = string.Empty;

		/// <summary>
		/// タイプ
		/// </summary>
		private cServerConnectManager.eConnectType m_Type;

		/// <summary>
		/// 送信データ
		/// </summary>
		private byte[] m_SendData;

		/// <summary>
		/// タイムアウトタイム
		/// </summary>
		private float m_Timeout = -1.0f;

		/// <summary>
		/// 通信終了
		/// </summary>
		private bool m_ConnectionFinished = false;

		/// <summary>
		/// 接続失敗
		/// </summary>
		private bool m_FailedConnect = false;

		//====================================================================================================
	}

	//====================================================================================================
	/// <summary>
	/// LitJson の初期化
	/// </summary>
	private void LitJsonInitialize()
	{

		//GameObject は Export に失敗する為、エラーを回避させる。
		JsonMapper.RegisterExporter<GameObject>((output, writer) => { writer.Write((string)null); });

		//UnityEngine.Object は Export に失敗する為、エラーを回避させる。
		JsonMapper.RegisterExporter<UnityEngine.Object>((output, writer) => { writer.Write((string)null); });

		//Type は Export に失敗する為、エラーを回避させる。
		JsonMapper.RegisterExporter<Type>((output, writer) => { writer.Write(output.FullName); });

		// Quaternion, the vector types, Color and Rect are written as plain objects of their float
		// components. Each float goes through the double overload of WriteProperty.
		JsonMapper.RegisterExporter<Quaternion>((output, writer) =>
		{
			writer.WriteObjectStart();

			WriteProperty(ref writer, "x", output.x);
			WriteProperty(ref writer, "y", output.y);
			WriteProperty(ref writer, "z", output.z);
			WriteProperty(ref writer, "w", output.w);

			writer.WriteObjectEnd();
		});

		JsonMapper.RegisterExporter<Vector2>((output, writer) =>
		{
			writer.WriteObjectStart();

			WriteProperty(ref writer, "x", output.x);
			WriteProperty(ref writer, "y", output.y);

			writer.WriteObjectEnd();
		});

		JsonMapper.RegisterExporter<Vector3>((output, writer) =>
		{
			writer.WriteObjectStart();

			WriteProperty(ref writer, "x", output.x);
			WriteProperty(ref writer, "y", output.y);
			WriteProperty(ref writer, "z", output.z);

			writer.WriteObjectEnd();
		});

		JsonMapper.RegisterExporter<Vector4>((output, writer) =>
		{
			writer.WriteObjectStart();

			WriteProperty(ref writer, "x", output.x);
			WriteProperty(ref writer, "y", output.y);
			WriteProperty(ref writer, "z", output.z);
			WriteProperty(ref writer, "w", output.w);

			writer.WriteObjectEnd();
		});

		JsonMapper.RegisterExporter<Color>((output, writer) =>
		{
			writer.WriteObjectStart();

			WriteProperty(ref writer, "r", output.r);
			WriteProperty(ref writer, "g", output.g);
			WriteProperty(ref writer, "b", output.b);
			WriteProperty(ref writer, "a", output.a);

			writer.WriteObjectEnd();
		});

		// Color32 channels are bytes, so they widen to the long overload and appear as whole
		// numbers; for example, opaque red is written as r 255, g 0, b 0, a 255.
		JsonMapper.RegisterExporter<Color32>((output, writer) =>
		{
			writer.WriteObjectStart();

			WriteProperty(ref writer, "r", output.r);
			WriteProperty(ref writer, "g", output.g);
			WriteProperty(ref writer, "b", output.b);
			WriteProperty(ref writer, "a", output.a);

			writer.WriteObjectEnd();
		});

		// Bounds is written as two nested objects, center and size, each with x, y and z. Extents,
		// min and max are not written.
		JsonMapper.RegisterExporter<Bounds>((output, writer) =>
		{
			writer.WriteObjectStart();

			writer.WritePropertyName("center");
			writer.WriteObjectStart();
			WriteProperty(ref writer, "x", output.center.x);
			WriteProperty(ref writer, "y", output.center.y);
			WriteProperty(ref writer, "z", output.center.z);
			writer.WriteObjectEnd();

			writer.WritePropertyName("size");
			writer.WriteObjectStart();
			WriteProperty(ref writer, "x", output.size.x);
			WriteProperty(ref writer, "y", output.size.y);
			WriteProperty(ref writer, "z", output.size.z);
			writer.WriteObjectEnd();

			writer.WriteObjectEnd();
		});

		JsonMapper.RegisterExporter<Rect>((output, writer) =>
		{
			writer.WriteObjectStart();

			WriteProperty(ref writer, "x", output.x);
			WriteProperty(ref writer, "y", output.y);
			WriteProperty(ref writer, "width", output.width);
			WriteProperty(ref writer, "height", output.height);

			writer.WriteObjectEnd();
		});

		// RectOffset fields are ints and take the long overload of WriteProperty.
		JsonMapper.RegisterExporter<RectOffset>((output, writer) =>
		{
			writer.WriteObjectStart();

			WriteProperty(ref writer, "top", output.top);
			WriteProperty(ref writer, "left", output.left);
			WriteProperty(ref writer, "bottom", output.bottom);
			WriteProperty(ref writer, "right", output.right);

			writer.WriteObjectEnd();
		});

		// A DateTime is exported as an object with a single dateTime string from cUnixTimeUtility,
		// while the importer at the end reads a DateTime from a plain string.
		JsonMapper.RegisterExporter<DateTime>((output, writer) =>
		{
			writer.WriteObjectStart();

            WriteProperty(ref writer, "dateTime", cUnixTimeUtility.GetString(output));

			writer.WriteObjectEnd();
		});

		// Every float anywhere in an exported object is written through JsonWriter's double
		// overload.
		JsonMapper.RegisterExporter<float>((output, writer) =>
		{
			writer.Write((double)output);
		});

		// A Type is read back by name through Type.GetType, matching the exporter that writes
		// FullName; a name that cannot be resolved gives null.
		JsonMapper.RegisterImporter<string, Type>((input) => Type.GetType(input));

		JsonMapper.RegisterImporter<double, float>((input) => (float)input);

		JsonMapper.RegisterImporter<double, float>((input) => Convert.ToSingle(input));

		// LitJson reads a JSON integer that fits as an int, so a long target needs this widening.
		// The int to double importer likewise lets whole numbers fill double fields.
		JsonMapper.RegisterImporter<int, long>((input) => Convert.ToInt64(input));

		JsonMapper.RegisterImporter<uint, ulong>((input) => Convert.ToUInt64(input));

		JsonMapper.RegisterImporter<int, double>((input) => Convert.ToDouble(input));

		JsonMapper.RegisterImporter<string, DateTime>((input) => cUnixTimeUtility.ConvertToDateTime(input));
	}
	/// <summary>
	/// These overloads let the exporters pass values without casts: ints and bytes pick the long
	/// version, and floats pick the double version through implicit widening.
	/// </summary>
	private void WriteProperty(ref JsonWriter writer, string name, long value) { writer.WritePropertyName(name); writer.Write(value); }
	private void WriteProperty(ref JsonWriter writer, string name, string value) { writer.WritePropertyName(name); writer.Write(value); }
	private void WriteProperty(ref JsonWriter writer, string name, bool value) { writer.WritePropertyName(name); writer.Write(value); }
	private void WriteProperty(ref JsonWriter writer, string name, double value) { writer.WritePropertyName(name); writer.Write(value); }

	//====================================================================================================
	/// <summary>
	/// インスタンスを作成する
	/// </summary>
	/// <param name="obj"></param>
	private cServerConnectItem CreateConnectItem(cMonoBehaviourEx obj, cServerConnectManager.eConnectType type)
	{
		// Without a setting no item is made, and every caller treats a null item as "send
		// nothing".
		if (m_Setting == null)
		{
			return null;
		}
		GameObject klass     = GetConnectItemObject();
		cServerConnectItem item = klass.GetComponent<cServerConnectItem>();
		if (item == null)
		{
			return null;
		}
		// This entry links the item to the original requester and type. Notify finds it by
		// comparing info.Behaviour with the reporting item, so the item must be registered before
		// its coroutine starts.
		cSendInfo info = new cSendInfo { Type = type, Observer = obj, Behaviour = item };
		m_SendItem.Add(info);
		return item;
	}
	private void RequestConnectJson(
        cMonoBehaviourEx obj,
        cServerConnectManager.eConnectType type,
        string url,
        string json ,
        bool   is_interrupt_connect = false,
        float  time_out = -1.0f )
    {
		cServerConnectItem item = CreateConnectItem(obj, type);
		if (item == null)
		{
			return;
		}
		// A null or empty json string sends no body, and sendData stays null.
		byte[] sendData = null;
		if (!string.IsNullOrEmpty(json))
		{
			sendData = Encoding.UTF8.GetBytes(json);
		}
		cGlobalData.AddDebugStr("RequestConnectJson 111");
        if (m_Setting == null)
        {
	        cGlobalData.AddDebugStr("m_Setting == null");
            return;
        }
		// The manager passes itself as observer, so results come back through Notify and are then
		// routed to obj. A time_out of -1 means "use the default": for example, 5 stays 5, while
		// the default -1 becomes m_TimeoutTime.
		cSystem.ThreadMgr.Play(
            item.Action_Connect(
                this,
                type,
                sendData,
                url,
                ConvertByJson,
                m_Setting.IsPermissionConnect(type),
				is_interrupt_connect, 
				json, 
                time_out != -1.0f ? time_out : m_TimeoutTime
                )
            );
    }

	/// <summary>
	/// MsgPack送信処理
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="obj"></param>
	/// <param name="url"></param>
	private void RequestConnectMsgPack<T>(
        cMonoBehaviourEx obj,
        cServerConnectManager.eConnectType type, 
        string url,
        T pack_base ,
        bool is_interrupt_connect = false, 
        float time_out = -1.0f ) where T : class
    {
		cServerConnectItem item = CreateConnectItem(obj, type);
		if (item == null)
		{
			return;
		}
        byte[] sendData = null;
        // A null pack_base sends no body; otherwise ObjectPacker turns the object into MsgPack
        // bytes.
        if (pack_base != null)
        {
            MsgPack.ObjectPacker packer = new MsgPack.ObjectPacker();
            sendData = packer.Pack(pack_base);
        }
        // This is the same call as the JSON path except that the converter is ConvertByMsgPack and
        // json is null, so Action_Connect logs nothing.
        cSystem.ThreadMgr.Play(
            item.Action_Connect(
                this,
                type,
                sendData,
                url,
                ConvertByMsgPack,
                m_Setting.IsPermissionConnect(type),
                is_interrupt_connect,
                null,
                time_out != -1.0f ? time_out : m_TimeoutTime
                )
            );
    }

    /// <summary>
    /// MsgPack送信処理
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="url"></param>
	private void RequestConnectMsgPack(
        cMonoBehaviourEx obj,
        cServerConnectManager.eConnectType type, 
        string url, 
        bool is_interrupt_connect = false,
        float time_out = -1.0f )
    {
		cServerConnectItem item = CreateConnectItem(obj, type);
		if (item == null)
		{
			return;
		}
        // This overload never has a payload, so sendData is passed as null.
        cSystem.ThreadMgr.Play(
            item.Action_Connect(
                this, 
                type, 
                null, 
                url, 
                ConvertByMsgPack, 
                m_Setting.IsPermissionConnect(type),
                is_interrupt_connect,
                null,   
                time_out != -1.0f ?time_out : m_TimeoutTime
                )
            );
    }


	/// <summary>
	/// 再通信
	/// </summary>
	public void RetryLastConnect()
	{
		// m_LastConnectItem is the last item that reported to Notify. Unity's bool conversion also
		// treats a destroyed item as absent, so nothing is retried then.
		if (m_LastConnectItem)
		{
			m_LastConnectItem.RetryConnect();
		}
	}

    /// <summary>
    /// リクエストを停止させる。
    /// </summary>
    public void ClearRequest()
    {
        // While the loop runs, m_IsDestroyedIn blocks a nested call from starting it again; the
        // flag is reset at the end, so the next call runs normally.
        if (!m_IsDestroyedIn)
        {
            //GameObject を子から順に削除する。
            m_IsDestroyedIn = true;
            // Children are walked from the last index down. Only the cServerConnectItem component
            // is destroyed, at once; the GameObject stays as a child that GetConnectItemObject can
            // fit with a new component later.
            for (int i = m_pInfo.Transform.childCount - 1; i >= 0; --i)
            {
                Transform t = m_pInfo.Transform.GetChild(i);
                if (t == null) continue;
                cServerConnectItem vsi = t.GetComponent<cServerConnectItem>();
                if (vsi != null) DestroyImmediate(vsi);
            }
        }
        m_IsDestroyedIn = false;
    }

    /// <summary>
    /// ドメインを設定する
    /// </summary>
    public void SetDomain(eUrlType type, string url)
    {
        if (m_DomainURL == null)
        {
            return;
        }
        // The URL goes into the slot for its enum value, and IsInitDomain is then recomputed. It
        // turns true only once no slot is null or empty; for example, filling the last empty slot
        // makes it true, and setting any slot to an empty string makes it false again.
        m_DomainURL[(int)type] = url;
        //ドメインが全て設定されているか判別。
        bool isADD = true;
        foreach (string str in m_DomainURL)
        {
            if (string.IsNullOrEmpty(str))
            {
                isADD = false;
                break;
            }
        }
        IsInitDomain = isADD;
    }

	/// <summary>
	/// Exception確認
	/// </summary>
	public bool IsExceptionErrorCode(int code)
	{
		// Only the multi-access code counts. Notify handles that same code by restarting
		// m_CurMultiAccessTimer instead of passing the error on.
		return code == m_MultiAccessErrorCode;
	}

	//通信先のURL先取得
	public string GetAPI(cServerConnectManager.eConnectType type)
	{
		// With no setting loaded, this returns null, whereas GetDomain returns an empty string
		// when m_DomainURL is null.
		if (m_Setting == null)
		{
			return null;
		}
		return m_Setting.GetAPI(type);
	}

	//通信先のドメイン取得
	public string GetDomain(cServerConnectManager.eUrlType type) { return this.m_DomainURL == null ? string.Empty : this.m_DomainURL[(int)type]; }


	/// <summary>
	/// 接続用オブジェクトを取得する
	/// </summary>
	/// <returns></returns>
	private GameObject GetConnectItemObject()
	{
	   // The first child that has no cServerConnectItem, for example after ClearRequest removed
	   // it, is reused by adding a new component; children that still hold an item are skipped.
	   if (this.m_pInfo.Transform.childCount > 0 )
	   {
		   for (int i = 0; i < this.m_pInfo.Transform.childCount; i++)
		   {
			   Transform t     = this.m_pInfo.Transform.GetChild(i);
			   var       klass = t.GetComponent<cServerConnectItem>();
			   if ( klass != null ) continue;
			   t.gameObject.AddComponent<cServerConnectItem>();
			   return t.gameObject;
		   }
	   }
        // When no child is free, or there are no children, a new object named ConnectItem is
        // created and attached under the manager through SafeSetParent.
        GameObject obj = new GameObject("ConnectItem");
	    obj.AddComponent<cServerConnectItem>();
	    obj.SafeSetParent(this);
	    return obj;
	}



    /// <summary>
    /// Encrypts UTF-8 text with Rijndael in CBC mode using AES_KEY and ANSI X9.23 padding, and
    /// returns the result as Base64.
    /// </summary>
    public static string Encrypt(string data)
    {

        using (RijndaelManaged rijndael = new RijndaelManaged())
        {
            rijndael.Padding   = PaddingMode.ANSIX923;
            rijndael.Mode      = CipherMode.CBC;
            rijndael.KeySize   = AES_BIT;
            rijndael.BlockSize = AES_BIT;
            rijndael.Key       = Encoding.UTF8.GetBytes(AES_KEY);
            // The first random IV feeds the encryptor and is never written out. The decryptors do
            // not need it because of the block layout built below.
            rijndael.GenerateIV();

            ICryptoTransform encryptor = rijndael.CreateEncryptor(rijndael.Key, rijndael.IV);
            rijndael.GenerateIV();


            using (MemoryStream msEncrypt = new MemoryStream())
            {
                using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                {
                    byte[] dataBytes = Encoding.UTF8.GetBytes(data);
                    // A second random block goes through the CryptoStream, so it is written encrypted as the
                    // first block, not in the clear. Both Decrypt overloads depend on this layout.
                    csEncrypt.Write(rijndael.IV, 0, AES_BIT / 8);
                    // For example, with AES_BIT at 128 and an 8-byte message, the output is 32
                    // bytes: C0, the encrypted random block, then C1, the message plus padding. In
                    // CBC, C1 decrypts as D(C1) xor C0, so a reader that uses C0 as its IV
                    // recovers the message without knowing the first IV.
                    csEncrypt.Write(dataBytes, 0, dataBytes.Length);
                    csEncrypt.FlushFinalBlock();
                    string str = Convert.ToBase64String(msEncrypt.ToArray());
                    return str;
                }
            }

        }



    }

    public string Decrypt(string data)
    {
        // Quotes are removed first, so a quoted Base64 value taken straight from a JSON response
        // decodes as bare Base64.
        string dstr = data.Replace("\"", "");
        string str;
        using (RijndaelManaged rijndael = new RijndaelManaged())
        {
            rijndael.Padding = PaddingMode.ANSIX923;
            rijndael.Mode = CipherMode.CBC;
            rijndael.KeySize = AES_BIT;
            rijndael.BlockSize = AES_BIT;
            rijndael.Key = Encoding.UTF8.GetBytes(AES_KEY);
            int ivSize = AES_BIT / 8;

            try
            {
                byte[] dataBytes = Convert.FromBase64String(dstr);
                // The buffer holds everything after the first block. Padding is removed on read,
                // so the unused tail stays zero and TrimEnd clears it; for example, 32 input bytes
                // give a 16-byte buffer, and an 8-byte message leaves 8 zero bytes to trim.
                byte[] encodedBytes = new byte[dataBytes.Length - ivSize];
                MemoryStream msDecrypt = new MemoryStream(dataBytes);


                byte[] ivBytes = new byte[ivSize];
                // The first block is read raw from the stream and used as the IV, and the
                // CryptoStream then reads from the second block on, following Encrypt's layout.
                msDecrypt.Read(ivBytes, 0, ivSize);
                rijndael.IV = ivBytes;

                ICryptoTransform decryptor = rijndael.CreateDecryptor(rijndael.Key, rijndael.IV);

                using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                {
                    csDecrypt.Read(encodedBytes, 0, encodedBytes.Length);

                    str = Encoding.UTF8.GetString(encodedBytes);
                    str = str.TrimEnd('\0');
                    return str;
                }



            }
            catch (Exception)
            {
                // Any failure is logged and replaced by a fixed JSON body with result 0, so
                // callers get a response string instead of an exception. Failures include bad
                // Base64, input shorter than one block, or a padding error.
                Debug.Log("fail decode : " + data);
                str = "{\"result\":0,\"message\":\"internal server error\"}";
                return str;
            }
        }

    }

    /// <summary>
    /// This uses the same scheme as the string overload, but it takes the Base64 text as UTF-8
    /// bytes and returns the plaintext encoded again as UTF-8. It has no catch, so bad input throws
    /// to the caller; it logs both the input and the result.
    /// </summary>
    public byte[] Decrypt(byte[] data)
    {
        string str = System.Text.Encoding.UTF8.GetString( data );

        string dstr = str.Replace( "\"", "" );
        Debug.Log("Decrypt(b) From : " + dstr);
        using (RijndaelManaged rijndael = new RijndaelManaged())
        {
            rijndael.Padding   = PaddingMode.ANSIX923;
            rijndael.Mode      = CipherMode.CBC;
            rijndael.KeySize   = AES_BIT;
            rijndael.BlockSize = AES_BIT;
            rijndael.Key       = Encoding.UTF8.GetBytes(AES_KEY);
            int ivSize         = AES_BIT / 8;

            byte[] dataBytes = Convert.FromBase64String(dstr);
            // As in the string overload, the buffer leaves out the first block, which serves as
            // the IV, and trailing zeros left by padding removal are trimmed before encoding.
            byte[] encodedBytes = new byte[dataBytes.Length - ivSize];
            MemoryStream msDecrypt = new System.IO.MemoryStream( dataBytes );

            byte[] ivBytes = new byte[ivSize];
            msDecrypt.Read(ivBytes, 0, ivSize);
            rijndael.IV = ivBytes;

            ICryptoTransform decryptor = rijndael.CreateDecryptor(rijndael.Key, rijndael.IV);

            using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
            {
                csDecrypt.Read(encodedBytes, 0, encodedBytes.Length);

                string strDeciphered = System.Text.Encoding.UTF8.GetString(encodedBytes);
                strDeciphered  = strDeciphered.TrimEnd('\0');
                Debug.Log("Decrypt(b) To   : " + strDeciphered);
                return Encoding.UTF8.GetBytes(strDeciphered);
            }



        }

    }

    /// <summary>
    /// Unlike the network helpers, this uses PKCS7 padding and a key and IV read from GlobalDefine,
    /// and the data carries no IV block of its own.
    /// </summary>
    public static byte[] DecryptOffline(byte[] bytes)
    {
        using (RijndaelManaged rijndael = new RijndaelManaged())
        {
            rijndael.Padding   = PaddingMode.PKCS7;
            rijndael.Mode      = CipherMode.CBC;
            rijndael.KeySize   = AES_BIT;
            rijndael.BlockSize = AES_BIT;
            byte[] key = null;
            byte[] iv  = null;
            key        = Encoding.UTF8.GetBytes(cSystem.GlobalDefine.GetValue("CRYPTOGRAPHY_KEY"));
            iv         = Encoding.UTF8.GetBytes(cSystem.GlobalDefine.GetValue("CRYPTOGRAPHY_IV"));


            using (ICryptoTransform encryptor = rijndael.CreateDecryptor(key, iv))
            {
                byte[] encryptedBytes = bytes;
                // The output buffer has the input's length and is not trimmed. For example, 32
                // bytes of ciphertext holding 20 bytes of data give 32 bytes with 12 trailing
                // zeros.
                byte[] bytesOut       = new byte[encryptedBytes.Length];
                using (MemoryStream msEncrypt = new MemoryStream(encryptedBytes))
                {
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Read))
                    {

                        csEncrypt.Read(bytesOut, 0, bytesOut.Length);
                        return bytesOut;
                    }
                }
            }



        }
    }


    /// <summary>
    /// 監視化通知
    /// </summary>
    /// <param name="subject"></param>
    /// <returns></returns>
    public override bool Notify(cMonoBehaviourEx subject)
    {
        // Only reports from connect items that carry subject data are handled here; anything else
        // goes straight to the base Notify.
        if (subject && subject.SubjectData != null && subject is cServerConnectItem)
        {
            // The reporting item is kept so that RetryLastConnect can retry whichever item
            // reported last, including one that hit an error or timeout.
            m_LastConnectItem = subject as cServerConnectItem;

            for (int i = 0; i < subject.SubjectData.Count(); i++)
            {


                switch (subject.SubjectData[i].Command)
                {

                    case telvarenDefine.eSendType.ConnectBegin: break;
                    case telvarenDefine.eSendType.ConnectFinished:
                        {
                            // A success is not sent at once. Each send entry for this item moves
                            // to m_NotifyItem with the converted result and whether a real
                            // connection was made, and is removed from m_SendItem; walking
                            // backwards keeps indices valid while RemoveAt shrinks the list.
                            ClearObserver();

                            for (int j = m_SendItem.Count - 1; j >= 0; --j)
                            {
                                cSendInfo info = m_SendItem[j];
                                if (info.Behaviour != subject)
                                {
                                    continue;
                                }

                                m_NotifyItem.Add(new cNotifyInfo(info.Observer, subject.SubjectData[i].Command, info.Type, subject.SubjectData[i].Argument[0], info.Behaviour.IsConnect));
                                m_SendItem.RemoveAt(j);
                            }
                        }
                        break;

                    case telvarenDefine.eSendType.ConnectError:
                        {
                            // Observers are cleared first, and each matching requester is then
                            // attached, so SendSubject reaches only that requester. Arguments 0
                            // and 1 are passed on with an empty third value.
                            ClearObserver();

                            for (int j = m_SendItem.Count - 1; j >= 0; --j)
                            {
                                cSendInfo info = m_SendItem[j];
                                if (info.Behaviour != subject)
                                {
                                    continue;
                                }

                                AttachObserver(info.Observer);

                                
                                if (i < subject.SubjectData.Count() )
                                {
                                    string strNoValue = string.Empty;
                                    m_pSubjectData.Add(subject.SubjectData[i].Command, new object[] { subject.SubjectData[i].Argument[0], subject.SubjectData[i].Argument[1], strNoValue });
                                    // RetryConnect lifts this pause. The entry stays in
                                    // m_SendItem, so the result of a retry can still be routed to
                                    // the requester.
                                    cSystem.ConnectMgr.PauseNetwork = true;
                                    SendSubject();
                                }

                            }
                        }
                        break;

                    case telvarenDefine.eSendType.ConnectTimeOut:
                        {
                            ClearObserver();

                            for (int j = m_SendItem.Count - 1; j >= 0; --j)
                            {
                                cSendInfo info = m_SendItem[j];
                                if (info.Behaviour != subject)
                                {
                                    continue;
                                }

                                AttachObserver(info.Observer);

                                if (i < subject.SubjectData.Count() )
                                {
                                    string strNoValue = string.Empty;
                                    // Unlike the error case, missing arguments become null; for
                                    // example, a timeout reported with one argument passes on
                                    // (arg0, null, "").
                                    m_pSubjectData.Add(subject.SubjectData[i].Command,
                                        new object[]
                                        {
                                            (subject.SubjectData[i].Argument.Length > 0) ? subject.SubjectData[i].Argument[0] : null,
                                            (subject.SubjectData[i].Argument.Length > 1) ? subject.SubjectData[i].Argument[1] : null,
                                            strNoValue
                                        });
                                    cSystem.ConnectMgr.PauseNetwork = true;
                                    SendSubject();
                                }

                            }
                        }
                        break;

                    case telvarenDefine.eSendType.ServerError:
                        {
                            //多重アクセスの場合はリトライ
                            if ((int)subject.SubjectData[i].Argument[4] == m_MultiAccessErrorCode)
                            {
                                Debug.Log("[WARNING] cServerConnectManager => 多重アクセスを検知した為、「" + m_MultiAccessTimer + "」秒後に再通信を試みます。");
                                m_CurMultiAccessTimer = 0;
                            }
                            else
                            {
                                ClearObserver();

                                for (int j = m_SendItem.Count - 1; j >= 0; --j)
                                {
                                    cSendInfo info = m_SendItem[j];
                                    if (info.Behaviour != subject)
                                    {
                                        continue;
                                    }

                                    AttachObserver(info.Observer);
                                    // Argument 2 is skipped, so the requester receives arguments
                                    // 0, 1, 3, 4 and 5 in that order.
                                    m_pSubjectData.Add(subject.SubjectData[i].Command, new object[]
                                    {
                                    subject.SubjectData[i].Argument[0],
                                    subject.SubjectData[i].Argument[1],
                                    subject.SubjectData[i].Argument[3],
                                    subject.SubjectData[i].Argument[4],
                                    subject.SubjectData[i].Argument[5]
                                    });
                                    SendSubject();
                                }
                            }
                        }

                        break;

                    case telvarenDefine.eSendType.MasterUpdate:
                        {
                            ClearObserver();

                            for (int j = m_SendItem.Count - 1; j >= 0; --j)
                            {
                                cSendInfo info = m_SendItem[j];
                                if (info.Behaviour != subject)
                                {
                                    continue;
                                }

                                AttachObserver(info.Observer);
                                // A master update passes its first two arguments to each matching
                                // requester.
                                m_pSubjectData.Add(subject.SubjectData[i].Command, new object[] { subject.SubjectData[i].Argument[0], subject.SubjectData[i].Argument[1] });
                                SendSubject();
                            }
                        }
                        break;

                    case telvarenDefine.eSendType.AppUpdate:
                        {
                            ClearObserver();

                            for (int j = m_SendItem.Count - 1; j >= 0; --j)
                            {
                                cSendInfo info = m_SendItem[j];
                                if (info.Behaviour != subject)
                                {
                                    continue;
                                }

                                // All matching requesters are attached first, and the update is
                                // then sent once after the loop with only argument 0. If none
                                // match, the send still happens with no observer attached.
                                AttachObserver(info.Observer);
                            }

                            m_pSubjectData.Add(subject.SubjectData[i].Command, new object[] { subject.SubjectData[i].Argument[0] });
                            SendSubject();
                        }
                        break;
                }
            }
        }

	    // The base Notify runs for every subject, whether or not it was handled above.
	    return base.Notify(subject);
    }
}
