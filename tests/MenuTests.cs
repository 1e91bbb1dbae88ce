/*
 * Plays the menu scenes end to end through taps, on-screen keyboard text and lobby GUI buttons,
 * checking which scene loads next and what is saved. Save writes a player record and restarts
 * Host, so the following StartGame begins from that save. ArriveAt and TypeName wrap the waits
 * that scene loads and name entry need. The tests cover the main menu buttons and camera pans,
 * name entry and cheat names, music per scene, the game-over screen, the ending's epilogue and
 * credits, and the network lobby.
 */
using System.Linq;
using PreviewLabs;
using UnityEngine;
using Xunit;

public class MenuTests : MenuTest
{
	/// <summary>
	/// Stores name, continue level and camp as the saved record, then restarts Host. A StartGame
	/// after this sees a save, which makes the continue button appear.
	/// </summary>
	static void Save(string name, string continueLevel, int camp)
	{
		PlayerInfo.Name = name;
		PlayerInfo.ContinueLevel = continueLevel;
		PlayerInfo.CampSite = camp;
		PlayerInfo.Save();
		Host.Restart();
	}

	/// <summary>Runs until the scene has loaded and its objects have started.</summary>
	static void ArriveAt(string scene)
	{
		// Fails with the name of the scene it is stuck in after five seconds. The extra Step lets
		// the new scene's objects start before the test reads them.
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == scene, 5f), "stuck in " + Application.loadedLevelName);
		Host.Step();
	}

	[Fact]
	public void ATapOnTheMenuReachesTheButtonUnderIt()
	{
		StartGame();
		GameObject sign = Find("NewGameSign");
		GameObject board = Find("Board");
		Vector3 scale = sign.transform.localScale;
		// A tap far from every button leaves the sign alone.
		Host.Tap(new Vector2(1000, 20));
		Assert.Equal(scale, sign.transform.localScale);
		TapOn(board);
		Host.Step();
		// One frame after the tap, the sign is punched but the board that was hit keeps its scale.
		// A second later the sign is back to its own scale, and the new game scene follows.
		Assert.NotEqual(scale, sign.transform.localScale);
		Assert.Equal(scale, board.transform.localScale);
		Host.Run(1f);
		Assert.Equal(scale, sign.transform.localScale);
		ArriveAt("NewGameScene");
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ContinueIsHiddenWithoutASaveAndResumesTheSavedLevel()
	{
		StartGame();
		Host.Step();
		// Without a save the continue button is absent, and the camera pans from (0, 20, 0) down
		// to the origin within 4.5 seconds.
		Assert.Null(Find("ContinueButton"));
		Transform cam = Camera.main.transform;
		Assert.Equal(new Vector3(0, 20, 0), cam.position);
		Host.Run(4.5f);
		Assert.Equal(Vector3.zero, cam.position);

		Save("Alice", "CollectionLevel", 8);
		StartGame();
		// With a save, the menu starts at the end of the pan.
		Assert.Equal(Vector3.zero, Camera.main.transform.position);
		TapOn(Find("ContinueButton"));
		// Continuing a collection level at camp 8 lands in the city level.
		ArriveAt("CollectionLevel_City");
		Assert.Equal(2, PlayerInfo.DaysElapsed);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void AboutAndGraveyardPanTheCameraThereAndBack()
	{
		Save("Alice", "CampSite", 2);
		StartGame();
		Transform cam = Camera.main.transform;
		Transform scroller = Find("CreditsScroller").transform;
		TapOn(Find("AboutButton"));
		Host.Run(1.2f);
		// Each pan reaches its node within 1.2 seconds. By then the credits scroller has only just
		// left y = -5.
		Assert.Equal(new Vector3(40, 0, 0), cam.position);
		Assert.InRange(scroller.position.y, -4.99f, -4f);
		TapOn(Find("AboutBack"));
		Host.Run(1.2f);
		Assert.Equal(Vector3.zero, cam.position);
		TapOn(Find("GraveyardButton"));
		Host.Run(1.2f);
		Assert.Equal(new Vector3(-40, 0, 0), cam.position);
		TapOn(Find("GraveyardBack"));
		Host.Run(1.2f);
		Assert.Equal(Vector3.zero, cam.position);
		Assert.Equal("MainMenuScene", Application.loadedLevelName);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ResetWipesTheSaveAndHidesContinue()
	{
		Save("Alice", "CampSite", 5);
		PlayerPrefs.SetString("LastName", "Alice");
		StartGame();
		GameObject cont = Find("ContinueButton");
		TapOn(Find("ResetButton"));
		// Reset hides continue at once. After a restart, both the name and the last-name prefs are
		// gone and the camp is back to 1.
		Assert.False(cont.activeSelf);
		Host.Restart();
		Assert.False(FastPlayerPrefs.HasKey("Name"));
		Assert.False(PlayerPrefs.HasKey("LastName"));
		Assert.Equal(1, PlayerInfo.CampSite);
	}

	static void TypeName(string typed)
	{
		// Waits 1.1 seconds, then gives the text as unfinished for one frame and then as finished.
		// The label follows the unfinished text, and the name is taken from the finished one.
		Host.Run(1.1f);
		Host.SetKeyboardText(typed, false);
		Host.Step();
		Host.SetKeyboardText(typed, true);
	}

	[Fact]
	public void NewGameBringsTheLastNameAndANewNameStartsTheTutorial()
	{
		Save("Alice", "CampSite", 6);
		StartGame();
		TapOn(Find("Board"));
		ArriveAt("NewGameScene");
		UILabel label = Find("NameLabel").GetComponent<UILabel>();
		GameObject cover = Find("ImNewCover");
		Host.Run(1.5f);
		// After 1.5 seconds the label holds the last saved name and the resume cover is up.
		Assert.Equal("Alice", label.text);
		Assert.True(cover.activeSelf);
		TypeName("Bob");
		Host.Step();
		Assert.Equal("Bob", label.text);
		// A different name drops the cover and, once finished, starts the tutorial at health 3 as
		// a first play.
		Assert.False(cover.activeSelf);
		ArriveAt("CollectionLevel_TutorialScene");
		Assert.Equal(3, PlayerInfo.PlayerHealth);
		Assert.True(PlayerInfo.FirstPlayWithName);
		Assert.Empty(Host.exceptions);
		Host.Restart();
		// The new name is saved with camp 1 and becomes the last name.
		Assert.Equal("Bob", PlayerInfo.Name);
		Assert.Equal(1, PlayerInfo.CampSite);
		Assert.Equal("Bob", PlayerPrefs.GetString("LastName"));
	}

	[Fact]
	public void TheLastNameKeptGoesToCampTheImNewToggleToTheTutorialAndCancelToTheMenu()
	{
		PlayerPrefs.SetString("LastName", "Alice");
		StartGame();
		Host.StartScene("NewGameScene");
		// Typing the stored last name while the cover is up resumes at camp 1, not as a first
		// play.
		TypeName("Alice");
		ArriveAt("CampSite1");
		Assert.False(PlayerInfo.FirstPlayWithName);

		// Editing the name and coming back to the stored one still resumes.
		Host.StartScene("NewGameScene");
		GameObject resume = Find("ImNewCover");
		Host.Run(1.1f);
		Host.SetKeyboardText("Ali", false);
		Host.Step();
		Assert.False(resume.activeSelf);
		TypeName("Alice");
		ArriveAt("CampSite1");
		Assert.False(PlayerInfo.FirstPlayWithName);

		Host.StartScene("NewGameScene");
		GameObject cover = Find("ImNewCover");
		TapOn(Find("ImNewButton"));
		Assert.False(cover.activeSelf);
		TypeName("Alice");
		ArriveAt("CollectionLevel_TutorialScene");

		Host.StartScene("NewGameScene");
		Host.Run(1.1f);
		Host.SetKeyboardText("Bartholomew Jr", false);
		Host.Step();
		// The label keeps only the first word of a name that contains a space.
		Assert.Equal("Bartholomew", Find("NameLabel").GetComponent<UILabel>().text);
		// Cancelling the keyboard returns to the menu with PlayerInfo.Name reset and LastName
		// unchanged.
		Host.CancelKeyboard();
		ArriveAt("MainMenuScene");
		Assert.Equal("Selrora", PlayerInfo.Name);
		Assert.Equal("Alice", PlayerPrefs.GetString("LastName"));
		Assert.Empty(Host.exceptions);
	}

	/// <summary>
	/// Each row gives a typed name, the camp scene expected, the day count, the kills, and whether
	/// camps 1 and 18 are both marked done.
	/// </summary>
	[Theory]
	[InlineData(" Selrora5", 5, 1, 0, false)]
	[InlineData(" Selrora20", 18, 1, 0, true)]
	[InlineData(" TVVirus", 18, 5, 120, false)]
	[InlineData(" EarlyBird", 18, 5, 0, false)]
	public void ACheatNameAppliesItsSettingAndSkipsTheTutorial(string name, int camp, int days, int kills, bool allCamps)
	{
		StartGame();
		Host.StartScene("NewGameScene");
		TypeName(name);
		ArriveAt("CampSite" + camp);
		Assert.Equal(name, PlayerInfo.Name);
		Assert.Equal(days, PlayerInfo.DaysElapsed);
		// Kills are counted over both blown-up and run-over zombies.
		Assert.Equal(kills, PlayerInfo.ZombiesBlownUp + PlayerInfo.ZombiesRanOver);
		Assert.Equal(allCamps, PlayerInfo.Camp1Completed && PlayerInfo.Camp18Completed);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void EachSceneKindPlaysItsMusicAndOneListenerIsKept()
	{
		StartGame();
		AudioSource audio = Music.GetComponent<AudioSource>();
		// MenuBase is a 5-second clip, so at 5.1 seconds MenuLoop is playing on a loop.
		Assert.Equal("MenuBase", audio.clip.name);
		Host.Run(5.1f);
		Assert.Equal("MenuLoop", audio.clip.name);
		Assert.True(audio.loop && audio.isPlaying);
		// On the menu the camera's listener is the only one. The music player carries none, yet it
		// sits where the camera is.
		Assert.Single(Object.FindObjectsOfType(typeof(AudioListener)));
		Assert.Null(Music.GetComponent<AudioListener>());
		Assert.Equal(Camera.main.transform.position, Music.transform.position);

		// MapScene gives the music player its own listener, while the scene still keeps a single
		// listener.
		Host.StartScene("MapScene");
		Host.Step();
		Assert.Equal("Storyline", audio.clip.name);
		Assert.NotNull(Music.GetComponent<AudioListener>());
		Assert.Single(Object.FindObjectsOfType(typeof(AudioListener)));

		// Scene, current camp and expected clip prefix pair up by index. Camp 8 in its camp scene
		// plays CampingLevel3City, camp 17 plays CampingLevel2Desert, the desert collection level
		// plays CollectionLevel3Desert, and the driving level plays a DrivingLevel clip.
		string[] scenes = { "CampSite8", "CampSite17", "CollectionLevel_Desert", "DrivingLevel" };
		int[] camps = { 8, 17, 17, 3 };
		string[] clips = { "CampingLevel3City", "CampingLevel2Desert", "CollectionLevel3Desert", "DrivingLevel" };
		for (int i = 0; i < scenes.Length; i++)
		{
			PlayerInfo.CampSite = camps[i];
			Host.StartScene(scenes[i]);
			Host.Step();
			Assert.StartsWith(clips[i], audio.clip.name);
			Assert.True(audio.isPlaying);
		}

		Host.StartScene("FailureScene");
		Host.Step();
		Assert.Equal("Tombstone", audio.clip.name);
		// Tombstone lasts 4 seconds, so by 4.1 seconds Storyline has taken over.
		Host.Run(4.1f);
		Assert.Equal("Storyline", audio.clip.name);
		Assert.Single(Object.FindObjectsOfType(typeof(AudioListener)));
		Assert.Equal(Camera.main.transform.position, Music.transform.position);

		// Back at the menu after a looping track, the intro still ends and the menu loop follows.
		Host.StartScene("MainMenuScene");
		Host.Run(5.1f);
		Assert.Equal("MenuLoop", audio.clip.name);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void GameOverShowsTheRunThenATapAfterTheEpitaphGoesBackToTheMenuWithTheName()
	{
		StartGame();
		PlayerInfo.Name = "Alice";
		PlayerInfo.CampSite = 4;
		PlayerInfo.DaysElapsed = 8;
		PlayerInfo.Camp1Completed = PlayerInfo.Camp2Completed = PlayerInfo.Camp3Completed = true;
		PlayerInfo.ZombiesRanOver = 7;
		FailureScreen.CauseOfDeath = "Out of\nFuel";
		Application.LoadLevel("FailureScene");
		Host.Step();
		Assert.Equal(new[] { "Alice", "Out of\nFuel", "Got to\nCamp 4" },
			new[] { "NameText", "DemiseText", "SurvivalTimeText" }.Select(n => Find(n).GetComponent<UILabel>().text));
		// 1507 equals 4 / 8 * 3 * 1000 + 7: camp 4 after eight days, three camps done, and seven
		// zombies run over.
		Assert.Equal(1507, Object.FindObjectOfType<HighScores>().Scores.Single().Score);
		Transform stone = Find("HeadStone").transform;
		Host.Run(3f);
		// The headstone's one-second turn has finished by three seconds.
		Assert.Equal(Quaternion.identity, stone.localRotation);
		// A tap this early does not leave the failure screen.
		Host.Tap(new Vector2(500, 300));
		Host.Run(1f);
		Assert.Equal("FailureScene", Application.loadedLevelName);

		// After the epitaph the name fades out and the stat labels cycle through the run's totals.
		// Only Zombies Ran Over has a non-zero value, 7.
		Host.Run(12f);
		UILabel statName = Find("StatName").GetComponent<UILabel>();
		UILabel statValue = Find("StatValue").GetComponent<UILabel>();
		Assert.Equal(0f, Find("NameText").GetComponent<UILabel>().color.a);
		Assert.Contains(statName.text, new[] { "Zombies Ran Over", "Zombies Blown Up", "Cars Ran Into" }.Concat(
			new[] { "Meds", "Food", "Parts", "Fuel" }.SelectMany(s => new[] { "Total " + s + " Collected", "Total " + s + " Donated" })));
		Assert.Equal(statName.text == "Zombies Ran Over" ? "7" : "0", statValue.text);
		// A stat fades fully out and then back in.
		Assert.True(Host.RunUntil(() => statName.color.a == 0f, 5f));
		Assert.True(Host.RunUntil(() => statName.color.a > 0.9f, 3f));

		Host.Tap(new Vector2(500, 300));
		ArriveAt("MainMenuScene");
		// Leaving the failure screen wipes the saved name and resets the camp, but the last name
		// still fills the new game label.
		Assert.False(FastPlayerPrefs.HasKey("Name"));
		Assert.Equal(1, PlayerInfo.CampSite);
		TapOn(Find("Board"));
		ArriveAt("NewGameScene");
		Host.Run(1.5f);
		Assert.Equal("Alice", Find("NameLabel").GetComponent<UILabel>().text);
		Assert.Empty(Host.exceptions);
	}

	static string Epilogue(string id)
	{
		// Finds the one sheet line whose first tab-separated field is the id, takes the second
		// field, trims it, and turns literal backslash-n pairs into line breaks. Single throws if
		// the id is missing or repeated.
		return EndGameSheet.text.Split('\n').Single(l => l.StartsWith(id + "\t")).Split('\t')[1].Trim().Replace(@"\n", "\n");
	}

	[Fact]
	public void TheEndingTypesTheEpilogueRollsTheCreditsAndReturnsToTheMenu()
	{
		PlayerInfo.DaysElapsed = 20;
		StartGame();
		Host.StartScene("DrivingLevel_EndGame");
		HUD2DOverlay hud = Object.FindObjectOfType<HUD2DOverlay>();
		Host.Run(1.5f);
		// By 1.5 seconds the whole basic epilogue is typed out, while the overlay texture is still
		// partly faded.
		Assert.Equal(Epilogue("Basic"), hud.label.text);
		Assert.InRange(hud.texture.color.a, 0.1f, 0.5f);
		Host.Run(19f);
		// Nineteen seconds later the epilogue has faded and the credits are active. Ten seconds
		// after that, the icon and the backer credits have started moving.
		Assert.Equal(0f, hud.label.color.a);
		Assert.True(Find("Credits").activeSelf);
		Transform icon = Find("PlayerIcon").transform, backers = Find("BackerCredits").transform;
		Host.Run(10f);
		Assert.InRange(icon.position.x, -4.9f, 0f);
		Assert.InRange(backers.position.y, -5.9f, 0f);
		Host.Run(70f);
		// Seventy seconds later the ending is still loaded; the menu follows after that.
		Assert.Equal("DrivingLevel_EndGame", Application.loadedLevelName);
		ArriveAt("MainMenuScene");
		Assert.Empty(Host.exceptions);
	}

	[Theory]
	[InlineData(true, 120, 5, "AllYourBase")]
	[InlineData(false, 120, 14, "TVvirus")]
	[InlineData(false, 101, 15, "MassMurderer")]
	[InlineData(false, 0, 14, "EarlyBird")]
	[InlineData(false, 100, 15, "Basic")]
	public void TheEpilogueFollowsTheRecord(bool allCamps, int kills, int days, string id)
	{
		for (int camp = 2; camp <= 18 && allCamps; camp++)
			FastPlayerPrefs.SetBool("Camp" + camp + "Completed", true);
		PlayerInfo.ZombiesRanOver = kills;
		PlayerInfo.DaysElapsed = days;
		StartGame();
		Host.StartScene("DrivingLevel_EndGame");
		Host.Run(1.5f);
		Assert.Equal(Epilogue(id), Object.FindObjectOfType<HUD2DOverlay>().label.text);
	}

	[Fact]
	public void ATapOnTheCreditsSkipsThemButATapBeforeThemDoesNot()
	{
		StartGame();
		Host.StartScene("DrivingLevel_EndGame");
		// The screen point of the credits' centre, ten units ahead of the camera.
		Vector2 centre = Camera.main.WorldToScreenPoint(new Vector3(0, 0, 10));
		Host.Run(5f);
		// A tap at 5 seconds, before the credits appear, is ignored.
		Host.Tap(centre);
		Host.Run(3f);
		Assert.Equal("DrivingLevel_EndGame", Application.loadedLevelName);
		Host.Run(14f);
		Host.Tap(centre);
		// Two taps on the credits load the menu straight away, but only once. The log shows two
		// menu loads in all: the one from StartGame and this one.
		Host.Tap(centre);
		ArriveAt("MainMenuScene");
		Assert.True(Time.timeSinceLevelLoad < 1f);
		Host.Run(3f);
		Assert.Equal(2, Host.log.Count("Loaded scene MainMenuScene".Equals));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ALobbyHostsUnderATypedNameAnotherFindsAndJoinsItAndCancelLeaves()
	{
		Host.AddScene("LobbyScene", () => Lobby("CoopScene"));
		Host.StartScene("LobbyScene");
		Host.Step();
		// Creating a server offers the connector's serverDefaultName; the typed name replaces it.
		Host.ClickButton("Create Server");
		Host.Step();
		Host.Step();
		Assert.Contains("Selrora's game", Host.guiTexts);
		Host.TypeText("Alice's camp");
		Host.ClickButton("Create");
		Host.Step();
		Host.Step();
		Assert.Contains("Ready", Host.guiTexts);
		Host.ClickButton("Ready");
		Host.Step();
		Assert.Equal("CoopScene", Application.loadedLevelName);

		// A second visit finds the server under its typed name. Joining shows Setup, Ready and
		// Cancel, and Cancel returns to the lobby's start buttons.
		Host.StartScene("LobbyScene");
		Host.ClickButton("Find Server");
		Host.Step();
		Host.Step();
		Assert.Contains("Alice's camp", Host.guiTexts);
		Host.ClickButton("Alice's camp");
		Host.Step();
		Host.Step();
		Assert.Equal(new[] { "Setup", "Ready", "Cancel" }, Host.guiTexts);
		Host.ClickButton("Cancel");
		Host.Step();
		Host.Step();
		Assert.Equal(new[] { "Start", "Create Server", "Find Server" }, Host.guiTexts);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ABackedOutOrCancelledServerIsNotListed()
	{
		Build(() => Lobby("CoopScene"));
		// Backing out of one server, cancelling another and then searching lists no server: only
		// Find and Back show.
		foreach (string button in new[] { "Create Server", "Back", "Create Server", "Create", "Cancel", "Find Server" })
		{
			Host.ClickButton(button);
			Host.Step();
		}
		Host.Step();
		Assert.Equal(new[] { "Find", "Back" }, Host.guiTexts);
		Host.ClickButton("Back");
		Host.Step();
		Host.Step();
		Assert.Equal("Start", Host.guiTexts[0]);
	}
}
