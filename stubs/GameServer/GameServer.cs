// Stand-in for the game's server, which is not rebuilt: an HTTP listener on this machine that answers the
// domain list (the reply every other request of the game waits for) and the replies its user puts in Replies
// (text, sent as UTF-8) or BinaryReplies (bytes sent as they are: the resource list, asset bundles and master
// files), keyed by the request's path (e.g. /res/...); text wins over bytes, any other path gets 404.
// It keeps each request's path and body.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace GameServerStandIn
{
	public sealed class GameServer : IDisposable
	{
		readonly HttpListener m_listener = new HttpListener();
		public readonly Dictionary<string, string> Replies = new Dictionary<string, string>();
		public readonly Dictionary<string, byte[]> BinaryReplies = new Dictionary<string, byte[]>();
		public readonly List<string> Requests = new List<string>();	// "path body", in arrival order
		public readonly string Url;

		/// <param name="url">scheme, host and port, e.g. http://127.0.0.1:8080</param>
		/// <param name="domain_list_path">the path the game asks the domain list at (its GlobalDomain API path plus "Android.json")</param>
		/// <param name="app_version">the version the domain entry is for: the game takes the entry of its own version</param>
		public GameServer(string url, string domain_list_path, string app_version)
		{
			Url = url.TrimEnd('/');
			Replies[domain_list_path] = "[{\"Version\":\"" + app_version + "\",\"Domain\":\"" + Url + "\",\"ResourceDomain\":\"" + Url + "/res/\",\"Text\":[\"" + Url + "/official\"]}]";
			m_listener.Prefixes.Add(Url + "/");
			m_listener.Start();
			m_listener.BeginGetContext(OnRequest, null);
		}

		void OnRequest(IAsyncResult ar)
		{
			HttpListenerContext c;
			try { c = m_listener.EndGetContext(ar); m_listener.BeginGetContext(OnRequest, null); }
			catch (Exception) { return; }
			string body = new StreamReader(c.Request.InputStream).ReadToEnd();
			string path = c.Request.Url.AbsolutePath, reply;
			lock (Requests) { Requests.Add(path + " " + body); }
			byte[] bytes;
			lock (Replies) { Replies.TryGetValue(path, out reply); }
			lock (BinaryReplies) { BinaryReplies.TryGetValue(path, out bytes); }
			c.Response.StatusCode = reply == null && bytes == null ? 404 : 200;
			if (reply != null || bytes == null) bytes = Encoding.UTF8.GetBytes(reply ?? "");
			c.Response.OutputStream.Write(bytes, 0, bytes.Length);
			c.Response.Close();
		}

		public bool Received(string path)
		{
			lock (Requests) { return Requests.Exists(r => r.StartsWith(path + " ")); }
		}

		public void Dispose()
		{
			m_listener.Close();
		}
	}
}
