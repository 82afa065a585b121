using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using HydraService;

/// <summary>The Hydra service stand-in, started in-process on a free port with an empty data folder.</summary>
sealed class Service : IDisposable
{
	readonly Server server;

	public Service()
	{
		Data = Path.Combine(Path.GetTempPath(), "fenradex-tests", "hydra");
		if (Directory.Exists(Data))
			Directory.Delete(Data, true);
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		server = new Server(port, Data);
		server.Start();
		Url = "http://127.0.0.1:" + port + "/Hydra.asmx";
	}

	public string Data { get; }
	public string Url { get; }

	public void Dispose()
	{
		server.Stop();
	}
}
