/*
 * Checks that cServerConnectManager's private ConvertByJson turns a resource-list reply into a
 * cAssetBundleManifestInfo. A manifest is written to a file through cIOManager, and the file's
 * bytes are passed in as the reply. Version, first file, hash, compression type and scene
 * membership are then compared with what was written.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;
using Manifest = cDatabaseManager.cAssetBundleManifestInfo;

namespace Game.Tests
{
	public class ServerConnectMsgPackTests
	{
		// The resource list reply is MessagePack bytes (compressed, encrypted as cIOManager writes them);
		// the server manager's converter unpacks them into the manifest, members with private setters included.
		[Fact]
		public void ResourceListReplyIsUnpackedIntoTheManifest()
		{
			EngineLoop.Reset();
			var io = cIOManager.Instance;
			// IOMgr is set by reflection so that cSystem.IOMgr is the same instance that writes
			// the bytes below.
			typeof(cSystem).GetProperty("IOMgr").SetValue(null, io);
			var sent = new Manifest(
				new[] { new cDatabaseManager.cAssetBundleDataInfo(new Hash128(1, 2, 3, 4), 7u, "ui.unity3d", "abc", 1234, false) },
				3, new[] { "ui.unity3d" }, new[] { new Manifest.cSceneInfo("scene.unity3d", "Title", "Lobby") },
				Manifest.eCompressionType.LZ4, Manifest.eCheckSumType.SHA256);
			string path = Path.Combine(EngineLoop.DataRoot, "manifest-reply.bytes");
			io.Write(path, sent, true);
			var server = new GameObject("Server").AddComponent<cServerConnectManager>();
			// The method is non-public, so it is found by reflection; any exception it throws
			// comes out of Invoke wrapped in a TargetInvocationException.
			var convert = typeof(cServerConnectManager).GetMethod("ConvertByJson", BindingFlags.Instance | BindingFlags.NonPublic);

			// The reply argument is an object array with null in its first slot and the written
			// bytes in its second.
			var got = (Manifest)convert.Invoke(server, new object[] { cServerConnectManager.eConnectType.GlobalResourcesList, new object[] { null, File.ReadAllBytes(path) } });

			Assert.Equal(3UL, got.Version);
			Assert.Equal("ui.unity3d", got.Data[0].FileName);
			Assert.Equal(new Hash128(1, 2, 3, 4), got.Data[0].Hash);
			Assert.Equal(Manifest.eCompressionType.LZ4, got.CompressionType);
			Assert.True(got.SceneInfo[0].IsContain("Lobby"));
		}
	}
}
