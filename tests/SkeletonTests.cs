/*
 * These tests check the game-wide pieces that sit outside a level: GameSkeleton's start-up and
 * LoadScene routing, camp data read from the tab-separated sheet, the high-score table, and
 * PlayerInfo saving and resetting across Host.Restart. They also cover PauseSystem registration
 * across a level load and the spawn seed. Scene tests call StartGame, start a scene, call
 * LoadScene and let Host.Step or Host.Run carry the load through before reading
 * Application.loadedLevelName.
 */
using System.IO;
using System.Linq;
using PreviewLabs;
using UnityEngine;
using Xunit;

public class SkeletonTests : GameTest
{
	[Fact]
	public void StartLoadsTheMainMenuAndKeepsTheSkeleton()
	{
		// The skeleton made by SkeletonScene must outlive the switch to the main menu and remain
		// the single instance.
		Host.StartScene("SkeletonScene");
		GameSkeleton skeleton = GameSkeleton.instance;
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "MainMenuScene", 5f));
		Assert.True(skeleton != null);
		Assert.Same(skeleton, GameSkeleton.instance);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void CampDataComesFromTheSheet()
	{
		// This finds the line whose first tab field is 7. Columns 1 to 7 and 9 to 12 are checked
		// against the getters; column 8 is not. The last field is trimmed because it ends the line
		// and can carry trailing whitespace.
		string[] row = Sheet.text.Split('\n').First(l => l.StartsWith("7\t")).Split('\t');
		GameSkeleton s = GameSkeleton.instance;
		Assert.Equal(row[1], s.GetCampType(7));
		Assert.Equal(row[2], s.GetCampName(7));
		Assert.Equal(new[] { row[3], row[4], row[5], row[6], row[7] },
			new[] { s.GetCampMedSpawn(7), s.GetCampFoodSpawn(7), s.GetCampPartsSpawn(7), s.GetCampFuelSpawn(7), s.GetCampZombieSpawn(7) }.Select(i => i.ToString()));
		Assert.Equal(float.Parse(row[9]), s.GetDrivingObstacleZombieChance(7));
		Assert.Equal(float.Parse(row[10]), s.GetDrivingHalfwaySpawnReduction(7));
		Assert.Equal(int.Parse(row[11]), s.GetDrivingMaxSpawnersPerTile(7));
		Assert.Equal(int.Parse(row[12].Trim()), s.GetDrivingMaxZombiesPerObstacle(7));
		// The sheet has no row for camp 19, so Row returns null.
		Assert.Null(s.LevelData.Row("19"));
	}

	[Fact]
	public void LoadSceneFadesThroughTheOverlayThenRoutesCollectionLevelByCampType()
	{
		StartGame();
		Host.StartScene("CampSite1");
		HUD2DOverlay hud = BuildHud();
		PlayerInfo.DaysElapsed = 3;
		// LoadScene fades first: after 1 s the old scene is still loaded and the overlay alpha is
		// between 0.3 and 0.7. By 2.2 s "CollectionLevel" has become the forest level, and one day
		// has passed, from 3 to 4.
		GameSkeleton.LoadScene("CollectionLevel");
		Host.Run(1f);
		Assert.Equal("CampSite1", Application.loadedLevelName);
		Assert.InRange(hud.texture.color.a, 0.3f, 0.7f);
		Host.Run(1.2f);
		Assert.Equal("CollectionLevel_Forest", Application.loadedLevelName);
		Assert.Equal(4, PlayerInfo.DaysElapsed);
	}

	[Theory]
	[InlineData(8, "CollectionLevel_City")]
	[InlineData(18, "CollectionLevel_FinalLevel")]
	public void CollectionLevelRoutesByCamp(int camp, string scene)
	{
		StartGame();
		PlayerInfo.CampSite = camp;
		// Camp 8 routes to the city level and camp 18 to the final level, both after a single
		// Step.
		GameSkeleton.LoadScene("CollectionLevel");
		Host.Step();
		Assert.Equal(scene, Application.loadedLevelName);
	}

	[Fact]
	public void DrivingFromACampGoesThroughTheMap()
	{
		StartGame();
		Host.StartScene("CampSite2");
		// Driving away from a camp loads the map first. DrivingLevel is kept both as the next
		// scene and as the continue level.
		GameSkeleton.LoadScene("DrivingLevel");
		Host.Step();
		Assert.Equal("MapScene", Application.loadedLevelName);
		Assert.Equal("DrivingLevel", GameSkeleton.NextScene);
		Assert.Equal("DrivingLevel", PlayerInfo.ContinueLevel);
	}

	[Fact]
	public void CampSiteSavesAndArrivalMovesTheHeldSuppliesIntoCampStock()
	{
		StartGame();
		Host.StartScene("CollectionLevel_Forest");
		PlayerInfo.CampSite = 5;
		PlayerInfo.DaysElapsed = 6;
		PlayerInfo.MedsHeld = 2;
		PlayerInfo.PartsHeld = 1;
		PlayerInfo.CampMedsHeld = 1;
		// Arriving at camp 5 loads CampSite5 and moves held supplies into camp stock: meds 2 + 1 =
		// 3, parts 1, held meds 0. DaysElapsed 6 surviving Restart shows that the arrival saved.
		GameSkeleton.LoadScene("CampSite");
		Host.Step();
		Assert.Equal("CampSite5", Application.loadedLevelName);
		Assert.Equal("CampSite", PlayerInfo.ContinueLevel);
		Assert.Equal(3, PlayerInfo.CampMedsHeld);
		Assert.Equal(1, PlayerInfo.CampPartsHeld);
		Assert.Equal(0, PlayerInfo.MedsHeld);
		Host.Restart();
		Assert.Equal(6, PlayerInfo.DaysElapsed);
	}

	[Fact]
	public void AnyOtherNameLoadsAsIs()
	{
		StartGame();
		GameSkeleton.LoadScene("FailureScene");
		Host.Step();
		Assert.Equal("FailureScene", Application.loadedLevelName);
	}

	[Fact]
	public void HighScoreGoesIntoTheTableBestFirst()
	{
		HighScores table = Build(() => new GameObject("HighScores").AddComponent<HighScores>());
		table.AddHighScore(new Highscores_struct { UserName = "Bo", Score = 2000 });
		table.AddHighScore(new Highscores_struct { UserName = "Cy", Score = 10 });
		PlayerInfo.Name = "Ann";
		PlayerInfo.CampSite = 4;
		PlayerInfo.DaysElapsed = 8;
		PlayerInfo.Camp1Completed = true;
		PlayerInfo.Camp2Completed = true;
		PlayerInfo.ZombiesBlownUp = 3;
		PlayerInfo.ZombiesRanOver = 2;
		// The current player's score, 1005 here, goes between 2000 and 10, so the table stays best
		// first.
		GameSkeleton.SubmitHighScore();
		Assert.Equal(new[] { "Bo:2000", "Ann:1005", "Cy:10" }, table.Scores.Select(e => e.UserName + ":" + e.Score));
	}
}

public class SaveDataTests : GameTest
{
	[Fact]
	public void SavedValuesSurviveARestart()
	{
		PlayerInfo.Name = "Ann";
		PlayerInfo.CampSite = 9;
		PlayerInfo.TruckFuel = 0.25f;
		PlayerInfo.PlayerLocation = new Vector3(1, 2, 3);
		PlayerInfo.ZombieLocations = new[] { new Vector3(4, 5, 6), new Vector3(7, 8, 9) };
		PlayerInfo.SavedCameraOrientation = CameraOrienter.CamOrientation.West;
		// Values set before Save survive Restart. DaysElapsed, changed after Save, comes back as 1
		// instead of 12.
		PlayerInfo.Save();
		PlayerInfo.DaysElapsed = 12;
		Host.Restart();
		Assert.Equal("Ann", PlayerInfo.Name);
		Assert.Equal(9, PlayerInfo.CampSite);
		Assert.Equal(0.25f, PlayerInfo.TruckFuel);
		Assert.Equal(new Vector3(1, 2, 3), PlayerInfo.PlayerLocation);
		Assert.Equal(new Vector3(7, 8, 9), PlayerInfo.ZombieLocations[1]);
		Assert.Equal(CameraOrienter.CamOrientation.West, PlayerInfo.SavedCameraOrientation);
		Assert.Equal(1, PlayerInfo.DaysElapsed);
	}

	[Fact]
	public void ResetGameDataKeepsStatsAndResetClearsAll()
	{
		PlayerInfo.Name = "Ann";
		PlayerInfo.CampSite = 9;
		PlayerInfo.Camp1Completed = true;
		PlayerInfo.Camp2Completed = true;
		PlayerInfo.ZombiesBlownUp = 7;
		PlayerPrefs.SetString("LastName", "Ann");
		// ResetGameData restores the name "Selrora" and camp 1 and clears Camp1Completed. It keeps
		// Camp2Completed and ZombiesBlownUp. Reset then clears those and the LastName key as well,
		// as read after Restart.
		PlayerInfo.ResetGameData();
		Assert.Equal("Selrora", PlayerInfo.Name);
		Assert.Equal(1, PlayerInfo.CampSite);
		Assert.False(PlayerInfo.Camp1Completed);
		Assert.True(PlayerInfo.Camp2Completed);
		Assert.Equal(7, PlayerInfo.ZombiesBlownUp);
		PlayerInfo.Reset();
		Host.Restart();
		Assert.False(PlayerInfo.Camp2Completed);
		Assert.Equal(0, PlayerInfo.ZombiesBlownUp);
		Assert.False(PlayerPrefs.HasKey("LastName"));
	}
}

public class PauseTests : GameTest
{
	[Fact]
	public void PauseReachesRegisteredObjectsUntilALevelLoads()
	{
		Recorder r = Build(() => new GameObject("Pausable").AddComponent<Recorder>());
		PauseSystem.RegisterPausable(r);
		// The second Pause adds no call, so after Pause, Pause and UnPause the recorder holds just
		// two entries.
		PauseSystem.Pause();
		PauseSystem.Pause();
		Assert.True(PauseSystem.IsPlayerInputDisabled);
		PauseSystem.UnPause();
		Assert.Equal(new[] { "Pause", "UnPause" }, r.calls);
		GameObject.DontDestroyOnLoad(r);
		// Loading a level drops registrations: the recorder is kept alive across the load, yet the
		// Pause after it records nothing new.
		Host.AddScene("MapScene", () => new GameObject("PauseSystem").AddComponent<PauseSystem>());
		Application.LoadLevel("MapScene");
		Host.Step();
		PauseSystem.Pause();
		Assert.Equal(2, r.calls.Count);
	}
}

public class SpawnSeedTests : GameTest
{
	[Fact]
	public void TheSameNameAndCampGiveTheSameSeedInEveryRun()
	{
		PlayerInfo.Name = "Ann";
		PlayerInfo.CampSite = 3;
		// The seed is the same for a given name and camp in every run, and it changes when the
		// camp changes.
		Assert.Equal(2045586, GameSkeleton.CurrentSpawnSeed());
		PlayerInfo.CampSite = 4;
		Assert.NotEqual(2045586, GameSkeleton.CurrentSpawnSeed());
	}
}
