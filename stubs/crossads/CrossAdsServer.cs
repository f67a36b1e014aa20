// Stand-in for the cross-promotion ad server: a tiny HTTP server on the loopback that serves the
// games list (games.json) and the placeholder pictures in this folder. Runs point the game's
// hard-coded address at it through the standard proxy setting (http_proxy=http://127.0.0.1:PORT),
// so it answers absolute request URLs by their path.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public static class CrossAdsServer {
	public static string Folder = Path.Combine(AppContext.BaseDirectory, "crossads");

	/// <summary>Serves the folder on 127.0.0.1:port until the process ends.</summary>
	public static void Start(int port) {
		var listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Task.Run(async () => {
			while (true) {
				var client = await listener.AcceptTcpClientAsync();
				_ = Task.Run(() => Serve(client));
			}
		});
	}

	static void Serve(TcpClient client) {
		using (client)
		using (var stream = client.GetStream()) {
			var reader = new StreamReader(stream, Encoding.ASCII);
			string[] request = (reader.ReadLine() ?? "").Split(' ');
			while (!string.IsNullOrEmpty(reader.ReadLine())) {}
			string path = request.Length > 1 ? request[1] : "/";
			if (Uri.TryCreate(path, UriKind.Absolute, out var url)) path = url.AbsolutePath;
			string file = Path.Combine(Folder, Path.GetFileName(path));
			bool found = File.Exists(file);
			byte[] body = found ? File.ReadAllBytes(file) : Encoding.ASCII.GetBytes("not found");
			string type = file.EndsWith(".png") ? "image/png" : "application/json";
			byte[] head = Encoding.ASCII.GetBytes((found ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") + "\r\nContent-Type: " + type
				+ "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
			stream.Write(head, 0, head.Length);
			stream.Write(body, 0, body.Length);
		}
	}
}
