/*
 * Checks the update request against a local HttpListener, which answers one call with fixed JSON
 * and records the path it was asked for. The test then polls frames until the callback is logged,
 * and checks the following log line holds the body unchanged. A request to a port with nothing
 * listening must still call back, with null.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using SimpleJSON;
using UnityEngine;
using Xunit;

/// <summary>The update check against a server that the test starts on 127.0.0.1.</summary>
public class UpdateCheckTests : EngineTest
{
	static int FreePort()
	{
		// Port 0 makes the system choose a free port; the listener is stopped so the test can bind
		// that port itself.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	[Fact]
	public void StartMenuChecksForUpdatesWithTheGamesRecord()
	{
		int port = FreePort();
		using var server = new HttpListener();
		server.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.Start();
		string asked = null;
		Task serving = Task.Run(() => {
			HttpListenerContext call = server.GetContext();
			asked = call.Request.Url.AbsolutePath;
			byte[] body = Encoding.UTF8.GetBytes("{\"data\":{\"content\":{\"build\":7}}}");
			call.Response.OutputStream.Write(body);
			call.Response.Close();
		});
		Host.apiDomain = "127.0.0.1:" + port;
		Host.Load("start");
		for (int i = 0; i < 250 && !Engine.log.Contains("checkForUpdateCallback"); i++)
			Host.Wait(Host.FrameTime);
		Assert.Equal("/api/v1/games/bae", asked);
		Assert.Equal("{\"data\":{\"content\":{\"build\":7}}}", Engine.log.SkipWhile(l => l != "checkForUpdateCallback").ElementAtOrDefault(1));
		AssertNoException();
	}

	[Fact]
	public void FailedRequestCallsBackWithNull()
	{
		WApi api = new GameObject("Api").AddComponent<WApi>();
		api.apiDomain = "127.0.0.1:" + FreePort();
		bool called = false;
		// The reply starts non-null, so Assert.Null shows the callback actually set it.
		JSONNode reply = JSONNode.Parse("{}");
		api.checkForUpdates("bae", json => { called = true; reply = json; });
		for (int i = 0; i < 250 && !called; i++)
			Engine.Frame(0.02f);
		Assert.True(called);
		Assert.Null(reply);
		Assert.Contains("Error: Load Failed", Engine.log);
	}
}
