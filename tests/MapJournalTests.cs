/*
 * Drives whole play sessions through the map, journal, tutorial and final-level scenes and checks
 * what each one shows. Each test builds its scenes with the base class's Add helpers and calls
 * StartGame. It then sets PlayerInfo fields such as CampSite and the completed camps, asks
 * GameSkeleton to load a generic scene name, and checks which concrete scene arrives. Fields such
 * as map, journal, picture and scores, and helpers such as Play, TapOn and Said, come from
 * MapJournalTest. Every test ends by asserting that Host recorded no exceptions.
 */
using UnityEngine;
using Xunit;

public class MapJournalTests : MapJournalTest
{
	/// <summary>
	/// Steps the host until the named scene is the loaded level, giving up after five seconds of
	/// play. The bool goes into Assert.True, so a timeout fails the test instead of hanging.
	/// </summary>
	static bool Loaded(string scene) { return Host.RunUntil(() => Application.loadedLevelName == scene, 5f); }

	/// <summary>
	/// A journal page must be visible and show the sheet cell whose uv offset is (x, y), matched to
	/// three decimal places. The values these tests expect put camp n at column (n - 1) mod 3 and
	/// row (n - 1) / 3 from the top of a 3-by-6 grid: camp 6 gives column 2 and row 1, so (2/3,
	/// 4/6).
	/// </summary>
	static void AssertPage(UITexture page, float x, float y)
	{
		Assert.True(page.gameObject.activeInHierarchy);
		Assert.Equal(x, page.uvRect.x, 3);
		Assert.Equal(y, page.uvRect.y, 3);
	}

	[Fact]
	public void MapTruckLeavesOneCampAndArrivesAtTheNext()
	{
		AddMapScene();
		StartGame();
		// Camp 6 is current and camps 1, 3 and 6 are done, so the loop below expects journal
		// markers on exactly those three camps and a campfire only at 6.
		PlayerInfo.CampSite = 6;
		SetCompleted(1, 3, 6);
		// The generic CampSite name resolves to the current camp's scene, CampSite6.
		GameSkeleton.LoadScene("CampSite");
		Assert.True(Loaded("CampSite6"));
		// Leaving for the driving level passes through MapScene first, and the truck drive there
		// hands on to DrivingLevel afterwards.
		GameSkeleton.LoadScene("DrivingLevel");
		Assert.True(Loaded("MapScene"));
		Host.Step();
		// Departing shows only the leaving sign, with the camp's name and the camp icon instead of
		// the city icon.
		Assert.True(map.LeavingFromSign.activeSelf);
		Assert.False(map.ArrivingAtSign.activeSelf);
		Assert.Equal("Timber Lodge", map.LeavingFromCampName.text);
		Assert.True(Shown(map.LeavingFromSign, "centerCamp"));
		Assert.False(Shown(map.LeavingFromSign, "centerCity"));
		for (int i = 1; i <= 18; i++)
		{
			Assert.Equal(i == 1 || i == 3 || i == 6, map.CampSites[i - 1].transform.FindChild("journalOffset").gameObject.activeSelf);
			Assert.Equal(i == 6, map.CampSites[i - 1].CampFireFX.activeSelf);
		}
		// The truck starts at camp 6's leaving point.
		Assert.Equal(62f, map.Truck.position.x, 3);
		Host.Run(3.1f);
		// A quarter of the leg from camp 6's leaving point (62) to camp 7's arriving point (68).
		Assert.Equal(63.5f, map.Truck.position.x, 2);
		Assert.Equal(5f, map.LeavingFromSign.transform.position.y, 2);
		// By the end of this run the drive has finished and DrivingLevel has loaded.
		Assert.True(Loaded("DrivingLevel"));

		// Arriving at camp 7 from the driving level also goes through MapScene, this time with the
		// arriving sign and the city icon.
		PlayerInfo.CampSite = 7;
		GameSkeleton.LoadScene("CampSite");
		Assert.True(Loaded("MapScene"));
		Host.Run(1f);
		Assert.True(map.ArrivingAtSign.activeSelf);
		Assert.False(map.LeavingFromSign.activeSelf);
		Assert.Equal("Old Mill", map.ArrivingAtCampName.text);
		Assert.True(Shown(map.ArrivingAtSign, "centerCity"));
		Assert.False(Shown(map.ArrivingAtSign, "centerCamp"));
		// After one second the truck is close to camp 7's arriving point of 68 but has not reached
		// it.
		Assert.InRange(map.Truck.position.x, 66.6f, 67.9f);
		// A tap skips the rest of the drive.
		Host.Tap(new Vector2(500, 400));
		// With the rest of the drive skipped, CampSite7 must load within half a second.
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "CampSite7", 0.5f));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void JournalShowsCompletedCampsTurnsPagesAndEnlargesAPicture()
	{
		AddJournalScenes();
		// A false flag is used here with a camp scene; the next test passes true for the
		// collection level, whose button refuses the journal.
		AddJournalButtonScene("CampSite2", false);
		StartGame();
		PlayerInfo.CampSite = 2;
		// With camps 1, 2 and 6 done, page 1 shows camps 1 and 2 in its first two slots and hides
		// the slots for camps 3 and 4.
		SetCompleted(1, 2, 6);
		GameSkeleton.LoadScene("CampSite");
		Assert.True(Loaded("CampSite2"));
		TapOn(journalButton);
		Assert.True(Loaded("JournalScene"));
		Host.Step();
		AssertPage(journal.PageA, 0f, 5 / 6f);
		AssertPage(journal.PageB, 1 / 3f, 5 / 6f);
		Assert.False(journal.PageC.gameObject.activeInHierarchy);
		Assert.False(journal.PageD.gameObject.activeInHierarchy);

		// Page 2 covers camps 5 to 8, so slot A (camp 5) is hidden and slot B shows camp 6. The
		// label counts five pages even though only three camps are done.
		TapOn(next);
		Assert.Equal("Page 2/5", journal.CurrentPageLabel.text);
		Assert.False(journal.PageA.gameObject.activeInHierarchy);
		AssertPage(journal.PageB, 2 / 3f, 4 / 6f);

		// Tapping a page enlarges its picture; after 1.2 seconds the picture and the black
		// backdrop are fully opaque.
		TapOn(journal.PageB.gameObject);
		Host.Run(1.2f);
		Assert.True(examineRoot.activeSelf);
		Assert.Equal("page6", picture.renderer.material.mainTexture.name);
		Assert.Equal(1f, picture.renderer.material.color.a, 2);
		Assert.Equal(1f, journal.BlackBG.renderer.material.color.a, 2);
		// Paging is blocked while a picture is enlarged, so the label stays on page 2.
		TapOn(next);
		Assert.Equal("Page 2/5", journal.CurrentPageLabel.text);
		// A tap on the enlarged picture closes it and fades it back to transparent.
		TapOn(picture);
		Host.Run(1.2f);
		Assert.False(examineRoot.activeSelf);
		Assert.Equal(0f, picture.renderer.material.color.a, 2);

		TapOn(previous);
		Assert.Equal("Page 1/5", journal.CurrentPageLabel.text);
		// The menu button leaves the journal for the main menu.
		TapOn(menu);
		Assert.True(Loaded("MainMenuScene"));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void JournalStopsAtItsLastPageWhichHoldsTwoCampsAndLevelsRefuseIt()
	{
		AddJournalScenes();
		AddJournalButtonScene("CampSite18", false);
		AddJournalButtonScene("CollectionLevel_Forest", true);
		StartGame();
		PlayerInfo.CampSite = 18;
		// With all 18 camps done, the last page holds only camps 17 and 18, in slots A and B.
		for (int i = 1; i <= 18; i++)
			SetCompleted(i);
		GameSkeleton.LoadScene("CampSite");
		Assert.True(Loaded("CampSite18"));
		TapOn(journalButton);
		Assert.True(Loaded("JournalScene"));
		// Previous on the first page stays on page 1.
		TapOn(previous);
		Assert.Equal("Page 1/5", journal.CurrentPageLabel.text);
		// Only four taps are needed to get from page 1 to page 5; the fifth checks that the
		// journal stops there.
		for (int i = 0; i < 5; i++)
			TapOn(next);
		Assert.Equal("Page 5/5", journal.CurrentPageLabel.text);
		AssertPage(journal.PageA, 1 / 3f, 0f);
		AssertPage(journal.PageB, 2 / 3f, 0f);
		Assert.False(journal.QC.activeSelf);
		Assert.False(journal.QD.activeSelf);
		TapOn(journal.PageB.gameObject);
		Host.Run(1.2f);
		Assert.Equal("page18", picture.renderer.material.mainTexture.name);

		// Camp 2 sends the generic CollectionLevel name to the forest level. Its journal button
		// shows a refusal message instead of loading the journal.
		PlayerInfo.CampSite = 2;
		GameSkeleton.LoadScene("CollectionLevel");
		Assert.True(Loaded("CollectionLevel_Forest"));
		Host.Step();
		TapOn(journalButton);
		Host.Run(0.5f);
		Assert.Equal("It's too dangerous to read out here!", pd.textLabel.text);
		Assert.True(pd.textLabel.gameObject.activeSelf);
		// Any tap dismisses the message, and the level stays loaded.
		Host.Tap(new Vector2(10, 10));
		Host.Run(0.5f);
		Assert.False(pd.textLabel.gameObject.activeSelf);
		Assert.Equal("CollectionLevel_Forest", Application.loadedLevelName);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TutorialAshLeadsThePlayerThroughEveryStageIntoCampOne()
	{
		AddTutorialScene();
		// The supplies object is captured when CampSite1 is built, so the test can check it after
		// arriving there.
		GameObject supplies = null;
		Host.AddScene("CampSite1", () => supplies = new GameObject("Supplies").AddComponent<TutorialSuppliesCamp1>().gameObject);
		StartGame();
		// A first play with a name triggers the greeting that uses that name. Starting at health 3
		// lets the crate's effect show as 4.
		PlayerInfo.Name = "Kim";
		PlayerInfo.FirstPlayWithName = true;
		PlayerInfo.PlayerHealth = 3;
		PlayerInfo.CampSite = 1;
		GameSkeleton.LoadScene("CollectionLevel_TutorialScene");
		Assert.True(Loaded("CollectionLevel_TutorialScene"));
		GameObject crate = null;
		Assert.True(Play(() => (crate = Spawned(Pickup.PickupType.Health)) != null, 30));
		Assert.Contains("Oh there you are Kim!", Said);
		// Tapping the health crate collects it, which raises health from 3 to 4.
		Assert.True(Play(() => crate == null, 20, () => TapOn(crate)));
		Assert.Equal(4, PlayerInfo.PlayerHealth);

		Assert.True(Play(() => Said.Contains("can of gas"), 40, Meet));
		Assert.True(Play(() => fuelCan == null, 20, () => TapOn(fuelCan)));

		Assert.True(Play(() => Said == "Wait! There's a zombie up ahead.", 40, Meet));
		Assert.True(Play(() => Said.StartsWith("Quick run up") && !PauseSystem.IsPaused, 30));
		// The zombie stays frozen until the player taps it. The tap leaves it confused, it is then
		// destroyed, and it counts as one zombie blown up.
		Assert.Equal(Zombie.State.Frozen, zombie.state);
		Assert.True(Play(() => zombie.state == Zombie.State.Confused, 20, () => TapOn(zombie.gameObject)));
		Assert.True(Play(() => zombie == null, 30));
		Assert.Equal(1, PlayerInfo.ZombiesBlownUp);

		GameObject food = null;
		Assert.True(Play(() => (food = Spawned(Pickup.PickupType.Food)) != null, 40, Meet));
		Assert.StartsWith("We need to make tracks", Said);
		Assert.True(Play(() => food == null, 20, () => TapOn(food)));

		Assert.True(Play(() => Said == "There are some truck parts over there. Go grab them.", 60, Meet));
		Assert.True(Play(() => parts == null, 20, () => TapOn(parts)));
		// Once the parts are taken, the tutorial waits for the player and the horde is switched
		// on.
		Assert.True(Play(() => Host.log.Contains("Waiting for Player"), 60));
		Assert.True(horde.activeSelf);
		Assert.True(Play(() => Application.loadedLevelName == "CampSite1", 120, Meet));
		Assert.Equal("Good luck, Ash.", pd.textLabel.text);
		Assert.True(gate.open);
		// Arriving at camp moves the carried gas, food and parts into camp stock, one of each, and
		// leaves nothing carried. Meds stay at 0 because the crate went to health.
		Assert.Equal(new[] { 0, 1, 1, 1 }, new[] { PlayerInfo.CampMedsHeld, PlayerInfo.CampGasHeld, PlayerInfo.CampFoodHeld, PlayerInfo.CampPartsHeld });
		Assert.Equal(0, PlayerInfo.GasHeld + PlayerInfo.FoodHeld + PlayerInfo.PartsHeld + PlayerInfo.MedsHeld);
		Host.Step();
		// Camp 1's supplies object is switched off one frame after arrival.
		Assert.False(supplies.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void FinalLevelMotelEndsTheGameWithDeathSubmitsTheScoreAndLoadsTheEnding()
	{
		AddFinalLevel();
		StartGame();
		PlayerInfo.Name = "Kim";
		PlayerInfo.CampSite = 18;
		PlayerInfo.DaysElapsed = 8;
		for (int i = 1; i <= 18; i++)
			SetCompleted(i);
		GameSkeleton.LoadScene("CollectionLevel");
		Assert.True(Loaded("CollectionLevel_FinalLevel"));
		// Tapping at the motel point z = 14 disables player input and brings up the final page on
		// the overlay.
		Assert.True(Play(() => PauseSystem.DisablePlayerInput, 20, () => TapAt(new Vector3(0, 0, 14))));
		Assert.Equal("PageFinal", hud.texture.mainTexture.name);
		// Taps near the bottom of the screen advance the overlay text until its last line.
		Assert.True(Play(() => hud.label.text.EndsWith("went dark."), 60, () => Host.Tap(new Vector2(512, 40))));
		Assert.Equal("Kim walked through the motel doors with the book.\nThe pages glowed green as they found their binding.\nThen everything went dark.", hud.label.text);
		Assert.True(Play(() => Said == "I've been waiting for you.", 30, () => Host.Tap(new Vector2(512, 40))));
		Assert.Equal("Death:", npc.nameLabel.text);
		// Death's dialogue mounts the camera on Death and moves the player to the hell waypoint.
		Assert.Equal(motel.death.transform, npc.CameraMountRoot.parent);
		Assert.Equal(motel.HellWayPoint.transform.position, player.transform.position);
		Assert.True(PlayEnding());
		Assert.Equal("In OreZom Trails 2!!", Said);
		Assert.Equal("What?!", pd.textLabel.text);
		// Score: camp 18 over 9 days, times 18 camps cleared, times 1000.
		Assert.Equal("Kim", scores.Scores[0].UserName);
		Assert.Equal(36000, scores.Scores[0].Score);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void FinalLevelWithPagesMissingSkipsDeathAndScoresTheCampsCleared()
	{
		AddFinalLevel();
		StartGame();
		PlayerInfo.Name = "Kim";
		PlayerInfo.CampSite = 18;
		PlayerInfo.DaysElapsed = 8;
		PlayerInfo.ZombiesBlownUp = 3;
		SetCompleted(1, 2, 3, 4, 5);
		GameSkeleton.LoadScene("CollectionLevel");
		Assert.True(Loaded("CollectionLevel_FinalLevel"));
		Assert.True(PlayEnding());
		// With only five camps done, Death never speaks and the motel logs its awareness only
		// once.
		Assert.Equal(string.Empty, Said);
		Assert.Equal(1, Host.log.FindAll(l => l.StartsWith("OrezomMotel aware of")).Count);
		// 18 / 9 days * 5 camps * 1000, plus 3 zombies.
		Assert.Equal(10003, scores.Scores[0].Score);
		Assert.Empty(Host.exceptions);
	}
}
