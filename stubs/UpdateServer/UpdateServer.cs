// Stand-in for the product's update server, which cannot be had: a small HTTP server on 127.0.0.1
// that serves the version descriptions and files of a folder laid out as
//     ROOT/<product>/<any folder>/version.xml   (the XML of a Dranefen.Update.ProductVersion)
//     ROOT/...                                  (the files, under the paths the descriptions' Url name)
// and answers the requests Dranefen.Update.UpdateInfoManager makes:
//     GET /version?product=P&version=V   the description of that version (404 when there is none)
//     GET /latest?product=P&stage=S      the newest version at stage S or a more stable one (404: none)
//     GET /<path>                        the file ROOT/<path>
// Run: mono UpdateServer.exe ROOT [PORT]   (PORT defaults to 8765)
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using Dranefen.Update;

namespace Stubs.UpdateServer
{
	/// <summary>
	/// The update server stand-in; see the top of this file.
	/// </summary>
	public sealed class UpdateServer : IDisposable
	{
		private readonly string root;
		private readonly HttpListener listener = new HttpListener();

		public UpdateServer(string root, int port)
		{
			this.root = Path.GetFullPath(root);
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		}

		public static void Main(string[] args)
		{
			if (args.Length < 1)
			{
				Console.WriteLine("usage: UpdateServer.exe ROOT [PORT]");
				return;
			}
			int port = args.Length > 1 ? int.Parse(args[1]) : 8765;
			new UpdateServer(args[0], port).Start();
			Console.WriteLine("Update server for " + args[0] + " on http://127.0.0.1:" + port + "/");
			Thread.Sleep(Timeout.Infinite);
		}

		public void Start()
		{
			listener.Start();
			new Thread(Listen) { IsBackground = true }.Start();
		}

		public void Dispose()
		{
			listener.Close();
		}

		private void Listen()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				try
				{
					Answer(context);
				}
				catch (Exception ex)
				{
					Send(context.Response, 500, Encoding.UTF8.GetBytes(ex.Message));
				}
			}
		}

		private void Answer(HttpListenerContext context)
		{
			string path = context.Request.Url.AbsolutePath;
			byte[] body = null;
			if (path == "/version" || path == "/latest")
			{
				string version = context.Request.QueryString["version"];
				string stage = context.Request.QueryString["stage"];
				ProductVersion found = null;
				foreach (KeyValuePair<ProductVersion, byte[]> pair in Versions(context.Request.QueryString["product"]))
				{
					ProductVersion candidate = pair.Key;
					bool fits = path == "/version"
						? candidate.Version.CompareTo(new SerializableVersion(version)) == 0
						: candidate.Stage >= (ReleaseStage)Enum.Parse(typeof(ReleaseStage), stage) && (found == null || candidate.Version.CompareTo(found.Version) > 0);
					if (fits)
					{
						found = candidate;
						body = pair.Value;
					}
				}
			}
			else
			{
				string file = Path.GetFullPath(Path.Combine(root, Uri.UnescapeDataString(path).TrimStart('/')));
				if (file.StartsWith(root) && File.Exists(file))
					body = File.ReadAllBytes(file);
			}
			if (body == null)
				Send(context.Response, 404, Encoding.UTF8.GetBytes("not found"));
			else
				Send(context.Response, 200, body);
		}

		private IEnumerable<KeyValuePair<ProductVersion, byte[]>> Versions(string product)
		{
			string folder = Path.Combine(root, product ?? "");
			if (!Directory.Exists(folder))
				yield break;
			XmlSerializer serializer = new XmlSerializer(typeof(ProductVersion));
			foreach (string file in Directory.GetFiles(folder, "version.xml", SearchOption.AllDirectories))
			{
				byte[] data = File.ReadAllBytes(file);
				using (MemoryStream stream = new MemoryStream(data))
					yield return new KeyValuePair<ProductVersion, byte[]>((ProductVersion)serializer.Deserialize(stream), data);
			}
		}

		private static void Send(HttpListenerResponse response, int status, byte[] body)
		{
			response.StatusCode = status;
			response.ContentLength64 = body.Length;
			response.OutputStream.Write(body, 0, body.Length);
			response.Close();
		}
	}
}
