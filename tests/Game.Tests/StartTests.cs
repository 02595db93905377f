// Jobs 1 and 2: the start with its level download, and the one app object.
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>
/// Runs the game through the GameTest base. Start launches it, optionally with a scene and options.
/// Do runs text commands such as frame steps, key presses or focus changes and returns output that
/// each test searches. The tests cover the level download's progress, failure and slow-server
/// message, a single surviving App, and sleep and shader settings.
/// </summary>
public class StartTests : GameTest
{
	[Fact]
	public void DownloadShowsProgressThenOpensTheMenu()
	{
		Start();
		Assert.Contains("Text \"Download levels...\"", Do("frames 1", "show"));
		Assert.Contains("Bar value 0.39", Do("frames 30", "show"));
		Assert.Contains("Text \"Wait a moment, please...\"", Do("frames 35", "show"));
		Assert.Contains("Scene MainMenu", Do("frames 1", "show"));
	}

	[Fact]
	public void FailedDownloadShowsTheErrorAndStays()
	{
		Start("Loader", "--resources", Resources("levels.unity3d", "missing.unity3d"));
		string screen = Do("frames 30", "show");
		Assert.Contains("Scene Loader", screen);
		Assert.Matches("Loader/Text \"[^\"]*missing.unity3d", screen);
		screen = Do("frames 250", "show");
		Assert.DoesNotContain("Done!", screen);
		Assert.DoesNotContain("Message", screen);
	}

	[Fact]
	public void SlowDownloadShowsTheMessageAfterFiveSecondsAndEscapeQuits()
	{
		// Port 0 lets the system pick a free port. The listener never accepts, so the download
		// from it cannot finish.
		var server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		try
		{
			int port = ((IPEndPoint)server.LocalEndpoint).Port;
			Start("Loader", "--resources", Resources("file://Resources/levels.unity3d", "http://127.0.0.1:" + port + "/levels.unity3d"));
			Assert.DoesNotContain("Message", Do("frames 240", "show"));
			Assert.Contains("Message \"Levels are downloading.", Do("frames 20", "show"));
			Assert.Contains("Application quits", Do("key Escape"));
			Assert.False(Host.Running);
		}
		finally
		{
			// Stopping in finally frees the port even when an assertion above fails.
			server.Stop();
		}
	}

	[Fact]
	public void OnlyTheFirstAppSurvivesWithItsSettings()
	{
		Start("Loader", "--screen", "1024x768");
		Assert.Contains("sleep 180, LOD 100,", Do("frames 1", "show"));
		var app = App.SharedApp;
		Do("frames 70");
		// Reloading the scene checks that the App kept from the first load is the one left
		// afterwards.
		Application.LoadLevel("Loader");
		Do("frames 2");
		Assert.Same(app, Object.FindObjectsOfType(typeof(App)).Single());
		Assert.Contains("sleep 15,", Do("focus off", "show"));
		Assert.Contains("sleep 180,", Do("pause off", "show"));
		PlayerPrefs.SetInt("kept", 1);
		Do("quit");
		Assert.Contains("\"kept\":1", System.IO.File.ReadAllText("PlayerPrefs.json"));
	}

	[Fact]
	public void SmallScreensKeepTheHighShaderLevel()
	{
		Start();
		Do("frames 1");
		Assert.Equal(500, Shader.globalMaximumLOD);
	}
}
