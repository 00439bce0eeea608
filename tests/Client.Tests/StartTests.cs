using System;
using System.IO;
using UnityEngine;
using Xunit;

// The start: the scene as the player builds it wakes GameFrame, GlobalManager and the managers, the
// loaders read the options, tables and assets from Client/Data, and the login screen is drawn.
public class StartTests : IDisposable
{
	public StartTests()
	{
		EngineHost.Reset();
		string dir = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(dir, "Client", "Data")))
			dir = Path.GetDirectoryName(dir);
		EngineHost.DataPath = Path.Combine(dir, "Client", "Data");
		localized.bIsFontLoad = false;	// as when the program starts: the login screen loads the fonts and the tables
	}

	public void Dispose() { EngineHost.Reset(); localized.bIsFontLoad = false; }

	[Fact]
	public void TheGameComesUpOnTheLoginScreen()
	{
		Scene.Build();
		for (int i = 0; i < 600 && !(EngineHost.Screen().Contains("Button \"Log In\"") && Tables()); i++)
			EngineHost.Frame();

		string screen = EngineHost.Screen();
		Assert.Contains("Label \"User Name :\"", screen);
		Assert.Contains("Label \"Password :\"", screen);
		Assert.Equal(2, screen.Split("TextField ").Length - 1);
		Assert.Contains("Button \"Log In\"", screen);
		// the login mode is GameFrame's current mode, and the design tables came in through the loaders
		cnEvent mode = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.GET_CURRENT_MODE);
		cnEvent.SendEvent(mode);
		Assert.Equal((int)eGameMode.Login, (int)mode[0]);
		Assert.True(Tables());
	}

	static bool Tables()
	{
		return TableContainer.GetTable((int)TableContainer.TableObject.FilterTable) != null;
	}
}
