// A stand-in for the game's server: registers devices, reports login ids and counts clicks, in memory.
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Web;

public class GameServer : IDisposable
{
	public class User { public string Device, Version, Market; public int Clicks; }

	readonly TcpListener listener;
	readonly Dictionary<string, User> users = new();
	readonly Dictionary<string, string> ids = new();
	int next;

	public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

	GameServer(int port)
	{
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		_ = Accept();
	}

	// Port 0 picks a free port; Port then tells which.
	public static GameServer Start(int port = 8010) => new GameServer(port);

	public static void Main(string[] args)
	{
		using var server = Start(args.Length > 0 ? int.Parse(args[0]) : 8010);
		Console.WriteLine($"Game server stand-in on 127.0.0.1:{server.Port}");
		Thread.Sleep(Timeout.Infinite);
	}

	public User this[string loginId] { get { lock (users) return users.GetValueOrDefault(loginId); } }
	public int Clicks(string loginId) => this[loginId]?.Clicks ?? 0;
	public string LoginIdOf(string device) { lock (users) return ids.GetValueOrDefault(device); }

	public void Dispose() => listener.Stop();

	async Task Accept()
	{
		try { while (true) _ = Serve(await listener.AcceptTcpClientAsync()); }
		catch (ObjectDisposedException) { }
		catch (SocketException) { }
	}

	async Task Serve(TcpClient client)
	{
		using (client)
		{
			var stream = client.GetStream();
			var reader = new StreamReader(stream, Encoding.Latin1);
			// In proxy form the target is the full address, otherwise just the path.
			var target = (await reader.ReadLineAsync()).Split(' ')[1];
			int length = 0;
			bool urlencoded = false;
			for (string line; !string.IsNullOrEmpty(line = await reader.ReadLineAsync());)
			{
				var (name, value) = (line[..line.IndexOf(':')].Trim().ToLowerInvariant(), line[(line.IndexOf(':') + 1)..].Trim());
				if (name == "content-length") length = int.Parse(value);
				if (name == "content-type") urlencoded = value.StartsWith("application/x-www-form-urlencoded");
			}
			var body = new char[length];
			for (int read = 0; read < length;) read += await reader.ReadAsync(body, read, length - read);

			var uri = new Uri(new Uri("http://localhost/"), target);
			var fields = HttpUtility.ParseQueryString(urlencoded ? new string(body) : "");
			var query = HttpUtility.ParseQueryString(uri.Query);
			foreach (string key in query) fields[key] = query[key];

			var path = uri.AbsolutePath.TrimEnd('/');
			var reply = Answer(path[(path.LastIndexOf('/') + 1)..], fields["userID"] ?? "", fields["version"], fields["market"]);
			var bytes = Encoding.UTF8.GetBytes(reply ?? "");
			var head = $"HTTP/1.1 {(reply == null ? "404 Not Found" : "200 OK")}\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: {bytes.Length}\r\nConnection: close\r\n\r\n";
			await stream.WriteAsync(Encoding.ASCII.GetBytes(head));
			await stream.WriteAsync(bytes);
		}
	}

	// newUser/: userID is the device; userID/ and Click/: userID is the login id.
	string Answer(string endpoint, string id, string version, string market)
	{
		lock (users)
		{
			if (endpoint == "newUser")
			{
				if (ids.TryGetValue(id, out var known)) return known;
				do known = (++next).ToString(); while (users.ContainsKey(known));
				users[known] = new User { Device = id };
				return ids[id] = known;
			}
			if (endpoint != "userID" && endpoint != "Click") return null;
			if (!users.TryGetValue(id, out var user)) users[id] = user = new User();
			if (endpoint == "Click") return (++user.Clicks).ToString();
			user.Version = version ?? user.Version;
			user.Market = market ?? user.Market;
			return id;
		}
	}
}
