// Stand-in for the photo-sharing service (Flickr) and its sign-in, which cannot be had: a small HTTP
// server on 127.0.0.1 that keeps its accounts and photos in a folder ROOT and answers the requests
// Dranefen.Flickr's AccountChooseDialog and UploadPhotosDialog make:
//     GET  /auth?user=U                                   a token for user U (its sign-in accepts anyone)
//     POST /upload?auth_token=T&title=..&description=..&filename=F   body: the photo's bytes;
//          stores it as ROOT/<id><extension of F>, adds "id<TAB>user<TAB>title<TAB>description<TAB>F" to
//          ROOT/photos.txt and answers the id (401 for an unknown token)
// Tokens are kept in ROOT/tokens.txt ("token<TAB>user"), so they outlast a restart.
// Run: mono FlickrService.exe ROOT [PORT]   (PORT defaults to 8766)
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace Stubs.Flickr
{
	/// <summary>
	/// The photo-sharing service stand-in; see the top of this file.
	/// </summary>
	public sealed class FlickrService : IDisposable
	{
		private readonly string root;
		private readonly HttpListener listener = new HttpListener();
		private readonly object storeLock = new object();

		public FlickrService(string root, int port)
		{
			this.root = Path.GetFullPath(root);
			Directory.CreateDirectory(this.root);
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		}

		/// <summary>
		/// The file listing the stored photos, one a line: id, user, title, description, file name.
		/// </summary>
		public string PhotosFile
		{
			get { return Path.Combine(root, "photos.txt"); }
		}

		private string TokensFile
		{
			get { return Path.Combine(root, "tokens.txt"); }
		}

		public static void Main(string[] args)
		{
			if (args.Length < 1)
			{
				Console.WriteLine("usage: FlickrService.exe ROOT [PORT]");
				return;
			}
			int port = args.Length > 1 ? int.Parse(args[1]) : 8766;
			new FlickrService(args[0], port).Start();
			Console.WriteLine("Flickr stand-in storing in " + args[0] + " on http://127.0.0.1:" + port + "/");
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
					Send(context.Response, 500, ex.Message);
				}
			}
		}

		private void Answer(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			string path = request.Url.AbsolutePath.TrimEnd('/');
			lock (storeLock)
			{
				if (path == "/auth" && !string.IsNullOrEmpty(request.QueryString["user"]))
				{
					string token = Guid.NewGuid().ToString("N");
					File.AppendAllText(TokensFile, token + "\t" + request.QueryString["user"] + Environment.NewLine);
					Send(context.Response, 200, token);
				}
				else if (path == "/upload" && request.HttpMethod == "POST")
				{
					string user = FindUser(request.QueryString["auth_token"]);
					if (user == null)
					{
						Send(context.Response, 401, "invalid auth token");
						return;
					}
					string id = (File.Exists(PhotosFile) ? File.ReadAllLines(PhotosFile).Length + 1 : 1).ToString();
					string fileName = request.QueryString["filename"] ?? string.Empty;
					using (FileStream file = File.Create(Path.Combine(root, id + Path.GetExtension(fileName))))
						request.InputStream.CopyTo(file);
					File.AppendAllText(PhotosFile, string.Join("\t", new string[] { id, user,
						request.QueryString["title"], request.QueryString["description"], fileName }) + Environment.NewLine);
					Send(context.Response, 200, id);
				}
				else
				{
					Send(context.Response, 404, "not found");
				}
			}
		}

		private string FindUser(string token)
		{
			if (string.IsNullOrEmpty(token) || !File.Exists(TokensFile))
				return null;
			foreach (string line in File.ReadAllLines(TokensFile))
			{
				string[] parts = line.Split('\t');
				if (parts[0] == token)
					return parts[1];
			}
			return null;
		}

		private static void Send(HttpListenerResponse response, int status, string text)
		{
			byte[] body = Encoding.UTF8.GetBytes(text);
			response.StatusCode = status;
			response.ContentType = "text/plain; charset=utf-8";
			response.ContentLength64 = body.Length;
			response.OutputStream.Write(body, 0, body.Length);
			response.OutputStream.Close();
		}
	}
}
