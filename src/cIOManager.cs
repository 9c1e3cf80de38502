/*
 * Saves and loads objects as files. Write packs an object with MessagePack, gzips it, optionally
 * AES-encrypts it with a key looked up in cSystem.GlobalDefine, and writes the bytes. Read
 * reverses this through AnalyzeBytes, decrypting first and then decompressing, and returns default
 * for a missing or unreadable file. GetHash fingerprints an object with SHA-256 over its packed
 * bytes.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using MsgPack;

/// <summary>
/// ファイル入出力管理(MessagePack＋圧縮＋暗号化)
/// </summary>
public class cIOManager : Library.DesignPattern.cSingleton<cIOManager>
{
	/// <summary>
	/// 保存先
	/// </summary>
	public enum eDirectory
	{
		Persitent,
		Cache,
		StreamingAssets,
	}

	/// <summary>
	/// ハッシュ計算時に空にするメンバー名(データ自身が持つハッシュ値)
	/// </summary>
	const string HASH_MEMBER = "Hash";

	ObjectPacker m_Packer = new ObjectPacker();

	/// <summary>
	/// 保存先のパス(末尾に/付き)
	/// </summary>
	public string GetDirectory( eDirectory type )
	{
		switch( type )
		{
			case eDirectory.Cache:				return Application.temporaryCachePath + "/";
			case eDirectory.StreamingAssets:	return Application.streamingAssetsPath + "/";
			// Persitent, and any unlisted value, both map to persistentDataPath.
			default:							return Application.persistentDataPath + "/";
		}
	}

	/// <summary>
	/// 書き込み
	/// </summary>
	public void Write<T>( string path, T data, bool isEncrypt )
	{
		byte[] bytes = Compress( m_Packer.Pack( data ) );
		// Encryption wraps the already-compressed bytes, so Read must be given the same isEncrypt
		// flag; otherwise decoding throws and Read returns default.
		if( isEncrypt ) { bytes = Encrypt( bytes, CryptographyKey ); }
		OverWriteBytes( path, bytes );
	}

	/// <summary>
	/// 読み込み(無い/読めない時はdefault)
	/// </summary>
	public T Read<T>( string path, bool isEncrypt )
	{
		if( !File.Exists( path ) ) { return default( T ); }
		try
		{
			return m_Packer.Unpack<T>( AnalyzeBytes( File.ReadAllBytes( path ), isEncrypt, true ) );
		}
		catch( Exception e )
		{
			Debug.LogWarning( "[WARNING] cIOManager => " + path + "が読めません。(" + e.Message + ")" );
			return default( T );
		}
	}

	/// <summary>
	/// 復号・展開
	/// </summary>
	public byte[] AnalyzeBytes( byte[] data, bool isEncrypt, bool isCompress )
	{
		if( isEncrypt ) { data = Decrypt( data, CryptographyKey ); }
		if( isCompress ) { data = Decompress( data ); }
		return data;
	}

	/// <summary>
	/// 上書き保存
	/// </summary>
	public bool OverWriteBytes( string path, byte[] bytes )
	{
		try
		{
			string dir = Path.GetDirectoryName( path );
			// Missing parent folders are created first, and a bare file name has no folder part,
			// so this step is skipped for it. Errors are logged and returned as false rather than
			// thrown.
			if( !string.IsNullOrEmpty( dir ) ) { Directory.CreateDirectory( dir ); }
			File.WriteAllBytes( path, bytes );
			return true;
		}
		catch( Exception e )
		{
			Debug.LogWarning( "[WARNING] cIOManager => " + path + "に書き込めません。(" + e.Message + ")" );
			return false;
		}
	}

	/// <summary>
	/// データのハッシュ値(データ自身のHashは空として計算)
	/// </summary>
	public string GetHash<T>( T data )
	{
		int length;
		return GetHash( data, out length );
	}

	public string GetHash<T>( T data, out int length )
	{
		// Only a writable string property named Hash is blanked while packing and then restored,
		// so a hash stored inside the object does not feed into its own hash. A null object, or a
		// type without that property, is packed as it is.
		PropertyInfo property = ( data != null ) ? typeof( T ).GetProperty( HASH_MEMBER, typeof( string ) ) : null;
		object hash = null;
		if( property != null && property.CanWrite )
		{
			hash = property.GetValue( data, null );
			property.SetValue( data, string.Empty, null );
		}
		byte[] bytes = m_Packer.Pack( data );
		if( property != null && property.CanWrite ) { property.SetValue( data, hash, null ); }

		// length is the packed size in bytes, and the result is the 32-byte digest written as 64
		// lowercase hex characters.
		length = bytes.Length;
		using( var sha = SHA256.Create() )
		{
			return BitConverter.ToString( sha.ComputeHash( bytes ) ).Replace( "-", string.Empty ).ToLowerInvariant();
		}
	}

	/// <summary>
	/// 文字列の暗号化(Base64)
	/// </summary>
	public static string EncryptString( string text, string key )
	{
		return Convert.ToBase64String( Encrypt( Encoding.UTF8.GetBytes( text ?? string.Empty ), key ) );
	}

	public static string DecryptString( string text, string key )
	{
		return Encoding.UTF8.GetString( Decrypt( Convert.FromBase64String( text ?? string.Empty ), key ) );
	}

	static string CryptographyKey
	{
		get { return ( cSystem.GlobalDefine != null ) ? cSystem.GlobalDefine.GetValue( "CRYPTOGRAPHY_KEY" ) : null; }
	}

	/// <summary>
	/// AES-256-CBC。先頭16バイトがIV。鍵は文字列のSHA256。
	/// </summary>
	static byte[] Encrypt( byte[] bytes, string key )
	{
		using( Aes aes = CreateAes( key ) )
		{
			aes.GenerateIV();
			using( var stream = new MemoryStream() )
			{
				// The random IV is stored unencrypted ahead of the ciphertext so that Decrypt can
				// read it back. The CryptoStream must be disposed before ToArray so that the final
				// padded block is written.
				stream.Write( aes.IV, 0, aes.IV.Length );
				using( var crypto = new CryptoStream( stream, aes.CreateEncryptor(), CryptoStreamMode.Write ) )
				{
					crypto.Write( bytes, 0, bytes.Length );
				}
				return stream.ToArray();
			}
		}
	}

	static byte[] Decrypt( byte[] bytes, string key )
	{
		using( Aes aes = CreateAes( key ) )
		{
			// AES blocks are 128 bits, so the first 16 bytes are taken as the IV and only the
			// bytes after them are decrypted.
			byte[] iv = new byte[ aes.BlockSize / 8 ];
			Array.Copy( bytes, iv, iv.Length );
			aes.IV = iv;
			using( var decryptor = aes.CreateDecryptor() )
			{
				return decryptor.TransformFinalBlock( bytes, iv.Length, bytes.Length - iv.Length );
			}
		}
	}

	static Aes CreateAes( string key )
	{
		Aes aes = Aes.Create();
		aes.Mode	= CipherMode.CBC;
		aes.Padding	= PaddingMode.PKCS7;
		using( var sha = SHA256.Create() )
		{
			// Hashing turns a key string of any length into exactly 32 bytes, which gives AES-256.
			aes.Key = sha.ComputeHash( Encoding.UTF8.GetBytes( key ?? string.Empty ) );
		}
		return aes;
	}

	static byte[] Compress( byte[] bytes )
	{
		using( var stream = new MemoryStream() )
		{
			using( var gzip = new GZipStream( stream, CompressionMode.Compress ) )
			{
				gzip.Write( bytes, 0, bytes.Length );
			}
			// The gzip stream is closed before ToArray so that its trailer reaches the buffer.
			return stream.ToArray();
		}
	}

	static byte[] Decompress( byte[] bytes )
	{
		using( var input = new GZipStream( new MemoryStream( bytes ), CompressionMode.Decompress ) )
		using( var output = new MemoryStream() )
		{
			input.CopyTo( output );
			return output.ToArray();
		}
	}
}
