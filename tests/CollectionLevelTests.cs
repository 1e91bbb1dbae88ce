/*
 * Runs the collection-level scenes that CollectionLevelScenes builds. Each test starts a game and
 * sets PlayerInfo (camp, day, name, gatekeeper flag). It then either loads "CollectionLevel" as
 * the game does, or starts a scene with withCalendar off and sends GenerateDungeon itself.
 * EnterLevel and Continue wait for the scene switch and then for the calendar to go inactive, so
 * the asserts see a finished level. CollectionLevelScenes.Current is replaced on each scene load,
 * so a Level taken before a reload still points at the old objects. Every test ends by asserting
 * that Host collected no exceptions.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Level = CollectionLevelScenes.Level;

public class CollectionLevelTests : GameTest
{
	/// <summary>
	/// xUnit builds a new instance for each test, so this runs before every test. It resets
	/// forestAnts and withCalendar because they are static and some tests change them.
	/// </summary>
	public CollectionLevelTests()
	{
		CollectionLevelScenes.Register();
		CollectionLevelScenes.forestAnts = false;
		CollectionLevelScenes.withCalendar = true;
	}

	/// <summary>Goes from the menu into the camp's collection level as the game does (a day passes), and runs until the calendar is done.</summary>
	static Level EnterLevel(int camp, int daysElapsed)
	{
		StartGame();
		// Camp and day are set after StartGame and before the load, so the level that gets built
		// reads these values.
		PlayerInfo.CampSite = camp;
		PlayerInfo.DaysElapsed = daysElapsed;
		return Continue();
	}

	static Level Continue()
	{
		// Used again after a return to MainMenuScene, with no StartGame, to re-enter the saved
		// camp.
		GameSkeleton.LoadScene("CollectionLevel");
		// "CollectionLevel" moves on to a CollectionLevel_<type> scene, hence the prefix test.
		// Current is read only after the switch, since before it the handles belong to the
		// previous level.
		Assert.True(Host.RunUntil(() => Application.loadedLevelName.StartsWith("CollectionLevel_"), 3f));
		Level l = CollectionLevelScenes.Current;
		// The calendar object going inactive marks the end of the day intro; 20 seconds is the
		// limit.
		Assert.True(Host.RunUntil(() => !l.calendar.gameObject.activeSelf, 20f));
		return l;
	}

	static Block GateBlock()
	{
		// Instances are named like "GateBlock(Clone)", hence StartsWith. Single throws on zero or
		// on two matches, so every caller also asserts that the map has exactly one gate.
		return Object.FindObjectsOfType<Block>().Single(b => b.name.StartsWith("GateBlock"));
	}

	static Color PagePixel(GameObject page, int x, int y)
	{
		// Each glyph of the test font is a solid block of its own colour, so one pixel of the
		// page's _DecalTexture tells which character was drawn there.
		return ((Texture2D)page.renderer.material.GetTexture("_DecalTexture")).GetPixels(x, y, 1, 1)[0];
	}

	static List<string> Spawned(Level l)
	{
		// Reduces the active pickups and zombies to sorted "name + position" strings, so two
		// levels compare equal whatever the child order.
		return CollectionLevelScenes.Children(l.controller.PickupsParent).Concat(CollectionLevelScenes.Children(l.controller.ZombiesParent))
			.Select(g => g.name + g.transform.position).OrderBy(s => s).ToList();
	}

	[Fact]
	public void EachGeneratorBuildsItsMazeFromTheSpawnSeed()
	{
		StartGame();
		// With no calendar nothing starts the level, so GenerateDungeon is sent by hand below. The
		// name stays fixed, so only the camp varies between runs.
		CollectionLevelScenes.withCalendar = false;
		PlayerInfo.Name = " Ana";
		foreach (string kind in new[] { "Forest", "ForestAnts", "City", "Desert" })
		{
			// ForestAnts reuses the Forest scene; Build reads this static when the scene is built.
			CollectionLevelScenes.forestAnts = kind == "ForestAnts";
			string scene = "CollectionLevel_" + (kind == "ForestAnts" ? "Forest" : kind);
			List<string> layouts = new List<string>();
			foreach (int camp in new[] { 3, 3, 5 })
			{
				PlayerInfo.CampSite = camp;
				Host.StartScene(scene);
				Level l = CollectionLevelScenes.Current;
				// The desert one keeps iterativeUpdate at its default (on); without verbose it does not pause.
				if (kind == "Desert")
					((MazeGen_DesertGenerator)l.generator).iterativeUpdate = true;
				l.generator.SendMessage("GenerateDungeon");
				// The kind is the failure message, naming the generator that did not finish within
				// 5 seconds.
				Assert.True(Host.RunUntil(() => l.generator.FinishedGenerating, 5f), kind);
				string layout = CollectionLevelScenes.Layout(l.generator);
				layouts.Add(layout);

				// The map covers the shadow map, cell for cell; the starting objects stand on the one gate.
				Assert.DoesNotContain('?', layout);
				// There is exactly one Block object per shadow-map cell, so no stray or missing
				// blocks.
				Assert.Equal(l.generator.sh.Width * l.generator.sh.Length, Object.FindObjectsOfType<Block>().Length);
				Block gate = GateBlock();
				Assert.Equal(gate.transform.position, l.startingObjects.position);
				Assert.Equal("GateBlock", l.generator.sh.GetBlock(gate.x, gate.y).name);
				if (kind == "Desert")
				{
					// The desert gate shows variation 1 (the Asphalt child that Tile made) and
					// hides variation 0 (Sand).
					Assert.True(gate.variations[1].activeSelf && !gate.variations[0].activeSelf);
					Assert.StartsWith("WalledRoadBlock", l.generator.sh.GetRealBlock(gate.x, gate.y - 1).name);
				}
				// Build made the touch collider 400 wide; the forest generators resize it to the
				// map at 4 units a cell, so 11 cells give 44.
				if (kind.StartsWith("Forest"))
					Assert.Equal(CollectionLevelScenes.forestSize * 4, ((BoxCollider)Object.FindObjectsOfType<CollectionLevel_GroundTouch>()[0].collider).size.x);
			}
			// Camp 3 twice must give the same map, and camp 5 a different one.
			Assert.Equal(layouts[0], layouts[1]);
			Assert.NotEqual(layouts[0], layouts[2]);
		}
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ThePrototypesGenerateRandomizeMutateAndDigThroughTheirButtons()
	{
		// Plain Block prefabs: grass acts as empty, tree as solid.
		GameObject grass = Host.Prefab("Grass", g => { g.AddComponent<Block>().actAsEmptyBlock = true; g.AddComponent<BoxCollider>(); });
		GameObject tree = Host.Prefab("Tree", g => { g.AddComponent<Block>(); g.AddComponent<BoxCollider>(); });
		MazeGen_PrototypeA a = Build(() => new GameObject("PrototypeA").AddComponent<MazeGen_PrototypeA>());
		a.GrassBlock = grass.GetComponent<Block>();
		a.TreeBlock = tree.GetComponent<Block>();
		a.mapWidth = a.mapLength = 6;
		Host.ClickButton("Generate Map");
		Host.Step();
		BlockMap map = Object.FindObjectOfType<BlockMap>();
		// Cells outside the 6x6 map count as solid, so the neighbour counts below work at the
		// edges.
		System.Func<int, int, bool> solid = (x, y) => x < 0 || y < 0 || x >= 6 || y >= 6 || !map.GetBlockAt(x, y, 0).actAsEmptyBlock;
		// After Generate, all 36 cells are grass.
		Assert.Equal(36, Enumerable.Range(0, 36).Count(i => !solid(i % 6, i / 6)));
		Host.ClickButton("Randomize Map");
		Host.Step();
		// After Randomize, the whole border ring is solid.
		Assert.All(Enumerable.Range(0, 6), i => Assert.True(solid(i, 0) && solid(0, i) && solid(i, 5) && solid(5, i)));
		// A mutation: an inner cell with at least 5 solid cells around it (itself included) turns to trees, at most 2 to grass.
		int[] scores = Enumerable.Range(0, 36).Select(i => Enumerable.Range(0, 9).Count(k => solid(i % 6 + k % 3 - 1, i / 6 + k / 3 - 1))).ToArray();
		bool[] before = Enumerable.Range(0, 36).Select(i => solid(i % 6, i / 6)).ToArray();
		Host.ClickButton("Mutate Map");
		Host.Step();
		Host.Step();
		// For example, an inner tree with 3 solid cells in its 3x3 stays a tree, an inner grass
		// cell with 3 stays grass, and any inner cell with 2 becomes grass. Border cells stay
		// solid.
		for (int i = 0; i < 36; i++)
			Assert.Equal(i % 6 == 0 || i / 6 == 0 || i % 6 == 5 || i / 6 == 5 || scores[i] >= 5 || scores[i] > 2 && before[i], solid(i % 6, i / 6));

		// A fresh scene clears prototype A's blocks before prototype B builds its own.
		Host.StartScene("PrototypeB");
		MazeGen_PrototypeB b = Build(() => new GameObject("PrototypeB").AddComponent<MazeGen_PrototypeB>());
		b.GrassBlock = grass.GetComponent<Block>();
		b.TreeBlock = tree.GetComponent<Block>();
		b.mapWidth = b.mapLength = 8;
		b.WantedFloorCount = 12;
		Host.ClickButton("Initialize Map");
		Host.Step();
		map = Object.FindObjectOfType<BlockMap>();
		// Initialize makes all 64 cells solid.
		Assert.Equal(0, Enumerable.Range(0, 64).Count(i => map.GetBlockAt(i % 8, i / 8, 0).actAsEmptyBlock));
		Host.ClickButton("Generate Dungeon");
		Host.Run(2f);
		// Digging stops at exactly WantedFloorCount open cells, and the generator's own count
		// agrees.
		Assert.Equal(12, b.CurrentFloorCount);
		Assert.Equal(12, Enumerable.Range(0, 64).Count(i => map.GetBlockAt(i % 8, i / 8, 0).actAsEmptyBlock));
		// The centre cells (3,3) and (4,4) are dug, while the bottom row and the right column stay
		// solid.
		Assert.True(map.GetBlockAt(3, 3, 0).actAsEmptyBlock && map.GetBlockAt(4, 4, 0).actAsEmptyBlock);
		Assert.All(Enumerable.Range(0, 8), i => Assert.False(map.GetBlockAt(i, 0, 0).actAsEmptyBlock || map.GetBlockAt(7, i, 0).actAsEmptyBlock));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TheDayStartsWithItsNumberThenTheMazeSpawnsAndTheOverlayFades()
	{
		PlayerInfo.FirstGatekeeper = false;
		StartGame();
		PlayerInfo.CampSite = 4;
		PlayerInfo.DaysElapsed = 4;
		GameSkeleton.LoadScene("CollectionLevel");
		Host.RunUntil(() => Application.loadedLevelName == "CollectionLevel_Forest", 3f);
		Level l = CollectionLevelScenes.Current;
		// At 1.2 seconds the calendar is still playing: touch is off, the game is paused and the
		// overlay is opaque (alpha 1).
		Host.Run(1.2f);
		Assert.False(solriniaTouch.instance.enable);
		Assert.True(PauseSystem.IsPaused);
		Assert.Equal(1f, l.hud.texture.color.a);
		// Sending the message directly stands in for the animation event; the check is only that
		// some AudioSource is playing the PageFlip clip.
		l.calendar.SendMessage("PlayFlipSound"); // the page turn's animation event
		Assert.True(Object.FindObjectsOfType<AudioSource>().Any(a => a.isPlaying && a.clip.name == "PageFlip"));
		Assert.True(Host.RunUntil(() => !l.calendar.gameObject.activeSelf, 20f));

		// Day 5: the page shows 4 and the next one 5.
		Assert.Equal(CollectionLevelScenes.GlyphColor('4'), PagePixel(l.currentDayPage, 64, 31));
		Assert.Equal(CollectionLevelScenes.GlyphColor('5'), PagePixel(l.nextDayPage, 64, 31));
		Assert.Equal(CollectionLevelScenes.GlyphColor('D'), PagePixel(l.nextDayPage, 50, 81));
		Vector3 gate = GateBlock().transform.position;
		Assert.Equal(gate, l.startingObjects.position);

		// Camp 4's counts from the sheet, each on a free tile 20 or more from the start (pickups one
		// a tile), and the elder on such a tile.
		CollectionLevelController c = l.controller;
		GameSkeleton s = GameSkeleton.instance;
		// The keys are the prefixes of the pickup prefab names that BuildController made.
		var expected = new Dictionary<string, int> { { "Meds", s.GetCampMedSpawn(4) }, { "Food", s.GetCampFoodSpawn(4) }, { "Parts", s.GetCampPartsSpawn(4) }, { "Gas", s.GetCampFuelSpawn(4) } };
		List<GameObject> pickups = CollectionLevelScenes.Children(c.PickupsParent);
		foreach (var e in expected)
			Assert.Equal(e.Value, pickups.Count(p => p.name.StartsWith(e.Key)));
		Assert.Equal(s.GetCampZombieSpawn(4), CollectionLevelScenes.Children(c.ZombiesParent).Count);
		List<GameObject> tiles = new List<GameObject>();
		foreach (GameObject p in pickups.Concat(CollectionLevelScenes.Children(c.ZombiesParent)))
		{
			// Tiles lie 4 units apart, so at most one tile is within 1.5 on x and z. Single fails
			// if an object is off every empty tile. 19.5 allows float slack on a 20-unit minimum.
			GameObject tile = c.EmptyTiles.Single(t => Mathf.Abs(t.transform.position.x - p.transform.position.x) <= 1.5f && Mathf.Abs(t.transform.position.z - p.transform.position.z) <= 1.5f);
			Assert.True(Vector3.Distance(tile.transform.position, gate) >= 19.5f);
			if (p.GetComponent<Pickup>() != null)
				tiles.Add(tile);
		}
		// Only pickups must have distinct tiles; zombies may share one.
		Assert.Equal(tiles.Count, tiles.Distinct().Count());
		GameObject elder = GameObject.Find("CampElder(Clone)");
		Assert.Contains(c.EmptyTiles, t => t.transform.position == elder.transform.position);
		Assert.True(Vector3.Distance(elder.transform.position, gate) >= 19.5f);

		Assert.True(solriniaTouch.instance.enable);
		Assert.Equal(0f, l.hud.texture.color.a);
		Assert.Empty(Host.exceptions);
	}

	/// <summary>A level of that scene with no calendar: its maze generated as the calendar would start it.</summary>
	static Level GeneratedLevel(string scene)
	{
		StartGame();
		CollectionLevelScenes.withCalendar = false;
		Host.StartScene(scene);
		Level l = CollectionLevelScenes.Current;
		l.generator.SendMessage("GenerateDungeon");
		Assert.True(Host.RunUntil(() => l.generator.FinishedGenerating, 5f));
		// One more step after generation finishes, before EmptyTiles and positions are read.
		Host.Step();
		return l;
	}

	[Fact]
	public void EachQuestCampPutsItsObjectsOnFreeTilesFarEnoughFromThePlayer()
	{
		Level l = GeneratedLevel("CollectionLevel_Forest");
		Vector3 player = l.player.transform.position;
		// The tile under a spawned object (within the jitter) and how far it is from the player.
		System.Func<string, float> far = name => Vector3.Distance(player, l.controller.EmptyTiles.Single(t => Vector3.Distance(t.transform.position, GameObject.Find(name).transform.position) < 2.2f).transform.position);
		// All four camps spawn into the same level; each call reads the CampSite set just before
		// it.
		foreach (int camp in new[] { 2, 6, 8, 15 })
		{
			PlayerInfo.CampSite = camp;
			l.controller.SpawnQuestObjects();
		}
		Assert.True(far("Reagan(Clone)") >= 35f);
		Vector3 reagan = GameObject.Find("Reagan(Clone)").transform.position;
		// Every ReaganSS offset from Reagan on x and z is ±1.5, and both signs occur.
		Assert.Equal(new[] { -1.5f, 1.5f }, Object.FindObjectsOfType<Transform>().Where(t => t.name == "ReaganSS(Clone)").SelectMany(t => new[] { t.position.x - reagan.x, t.position.z - reagan.z }).Distinct().OrderBy(d => d));
		Assert.Equal(4, Object.FindObjectsOfType<Transform>().Count(t => t.name == "ReaganSS(Clone)"));
		string[] campers = { "CamperA(Clone)", "CamperB(Clone)", "CamperC(Clone)" };
		Assert.Equal(3, campers.Select(n => GameObject.Find(n).transform.position).Distinct().Count());
		Assert.All(campers, n => Assert.True(far(n) >= 24f));
		Assert.True(far("Camp8_Camper(Clone)") >= 20f && far("Alien(Clone)") >= 24f);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void WalkingIntoTheNextColumnTurnsTheCameraWest()
	{
		Level l = GeneratedLevel("CollectionLevel_Desert");
		List<GameObject> tiles = l.controller.EmptyTiles;
		// Picks an empty tile that has another empty tile 4 units east (+x) of it.
		GameObject a = tiles.First(t => tiles.Any(u => u.transform.position == t.transform.position + new Vector3(4f, 0f, 0f)));
		l.player.transform.position = a.transform.position;
		// Setting Destination to where the player already stands keeps it in place until
		// CurrentTile catches up.
		l.player.Destination = a.transform.position;
		Host.Run(0.2f);
		Assert.Same(a, l.controller.CurrentTile);
		l.player.Destination = a.transform.position + new Vector3(4f, 0f, 0f);
		Host.Run(1.5f);
		Assert.Equal(a.transform.position + new Vector3(4f, 0f, 0f), l.controller.CurrentTile.transform.position);
		Assert.Equal(CameraOrienter.CamOrientation.West, l.orienter.Orientation);
		Assert.InRange(l.orienter.transform.localEulerAngles.y, 269f, 271f);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ComingBackToTheSavedCampRestoresItsObjectsInsteadOfSpawningAnew()
	{
		PlayerInfo.FirstGatekeeper = false;
		Level l = EnterLevel(10, 4);
		Vector3 gate = GateBlock().transform.position;
		// The zombie trap stands 8 units south (-z) of the gate, both on first entry and after the
		// restore.
		Assert.Equal(gate + new Vector3(0f, 0f, -8f), GameObject.Find("ZombieTrap(Clone)").transform.position);
		// On first entry the gatekeeper enters; after the restore it waits by the gate.
		Assert.Equal(Gatekeeper.State.Scavenge_Enter, l.gatekeeper.state);
		Assert.Same(l.desertShadow, l.blobShadow.renderer.sharedMaterial);
		Assert.All(CollectionLevelScenes.Children(l.controller.PickupsParent), p => Assert.Same(l.desertShadow, p.GetComponentInChildren<ShadowController>().renderer.sharedMaterial));

		// One food is gone and a zombie has walked off; then the player leaves through the pack button.
		Object.Destroy(CollectionLevelScenes.Children(l.controller.PickupsParent).First(p => p.name.StartsWith("Food")));
		CollectionLevelScenes.Children(l.controller.ZombiesParent)[0].transform.position += new Vector3(2f, 0f, 1f);
		// Destroy takes effect at the end of the frame, so a step is needed before the snapshot.
		Host.Step();
		List<string> left = Spawned(l);
		// (60, 60) is where BuildHud placed the pack button, so this tap leaves the level and
		// saves camp 10.
		Host.Tap(new Vector2(60f, 60f));
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "MainMenuScene", 5f));
		Assert.Equal(10, PlayerInfo.SavedCampSite);

		l = Continue();
		// The restore must match the snapshot exactly: the food stays missing and the zombie keeps
		// its moved position.
		Assert.Equal(left, Spawned(l));
		Assert.Equal(gate + new Vector3(0f, 0f, -8f), GameObject.Find("ZombieTrap(Clone)").transform.position);
		Assert.Equal(Gatekeeper.State.Scavenge_WaitByGate, l.gatekeeper.state);
		Assert.False(PauseSystem.IsPaused);
		Assert.Equal(0f, l.hud.texture.color.a);

		// Every zombie and every gas can gone: the next save keeps none, and the load brings none back.
		foreach (GameObject g in CollectionLevelScenes.Children(l.controller.ZombiesParent).Concat(CollectionLevelScenes.Children(l.controller.PickupsParent).Where(p => p.name.StartsWith("Gas"))))
			Object.Destroy(g);
		Host.Step();
		left = Spawned(l);
		// Food is kept, so the saved set is not empty and the next load has something to restore.
		Assert.Contains(left, s => s.StartsWith("Food"));
		Host.Tap(new Vector2(60f, 60f));
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "MainMenuScene", 5f));
		l = Continue();
		Assert.Equal(left, Spawned(l));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void OnDayThirtyTheEndingPlaysAndFailureSceneLoads()
	{
		StartGame();
		PlayerInfo.CampSite = 4;
		PlayerInfo.DaysElapsed = 30;
		GameSkeleton.LoadScene("CollectionLevel");
		Host.RunUntil(() => Application.loadedLevelName == "CollectionLevel_Forest", 3f);
		Level l = CollectionLevelScenes.Current;
		// On day 30 the overlay label shows the ending text while the game is paused. The
		// generator never finishes, so no maze is built.
		Assert.True(Host.RunUntil(() => l.hud.label.text.Contains("over 30 days"), 10f));
		Assert.True(PauseSystem.IsPaused);
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "FailureScene", 10f));
		Assert.Equal("Took too long\nto save\n the world", FailureScreen.CauseOfDeath);
		Assert.False(l.generator.FinishedGenerating);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TheLevelHudShowsHealthStatsATipAndTheWayToTheGate()
	{
		PlayerInfo.FirstGatekeeper = false;
		PlayerInfo.Name = " Tess";
		Level l = EnterLevel(8, 6);
		Assert.True(l.compassNeedle.gameObject.activeInHierarchy && l.packButton.activeInHierarchy);
		// The fuel gauge is in DrivingLevelObjects, so in a collection level it stays hidden.
		Assert.False(l.fuelGauge.activeSelf);
		// Day 6 elapsed shows as "Day 7", and the name keeps its leading space as given.
		Assert.Equal(new[] { " Tess", "Day 7", "Camp 8", "Rail Yard", "City" }, new[] { l.statsName.text, l.statsDay.text, l.statsCamp.text, l.statsCampName.text, l.statsCampType.text });
		Assert.True(l.statsName.gameObject.activeInHierarchy);
		string[] tips = File.ReadAllLines(Path.Combine(Root, "data", "Tips.tsv"));
		int driving = System.Array.FindIndex(tips, t => t.StartsWith("Driving\t"));
		// Candidate tips are the second column of the rows after the header and before the first
		// "Driving" row.
		Assert.Contains(l.tip.text, tips.Take(driving).Skip(1).Select(t => t.Split('\t')[1]));

		// Hurt to 3, then to 1: the hearts follow, two halves each.
		System.Func<HeartScript, string> heart = h => (h.LeftHealthy.activeSelf ? "L" : "-") + (h.RightHealthy.activeSelf ? "R" : "-") + (h.LeftHurt.activeSelf ? "l" : "-") + (h.RightHurt.activeSelf ? "r" : "-");
		// Each heart half is one health point: at full health all four halves are healthy. At 3
		// the bottom heart loses its right half; at 1 only the top heart's left half is healthy.
		Assert.Equal("LR--LR--", heart(l.topHeart) + heart(l.bottomHeart));
		l.player.Health = 3;
		Host.Step();
		Assert.Equal("LR--L--r", heart(l.topHeart) + heart(l.bottomHeart));
		l.player.Health = 1;
		Host.Step();
		Assert.Equal("L--r--lr", heart(l.topHeart) + heart(l.bottomHeart));

		// The needle turns about z by the bearing from the gate to the player: east of it is +90.
		l.player.transform.position = l.gate.transform.position + new Vector3(12f, 0f, 0f);
		Host.Step();
		Assert.InRange(l.compassNeedle.localRotation.eulerAngles.z, 85f, 95f);
		// Camp 8 is a city camp, so the blob shadow takes the city material.
		Assert.Same(l.cityShadow, l.blobShadow.renderer.sharedMaterial);

		// Once the level is gone, a day passing no longer reaches its stats labels.
		Host.StartScene("MapScene");
		PlayerInfo.DaysElapsed = 9;
		Assert.Equal("Day 7", l.statsDay.text);
		Assert.Empty(Host.exceptions);
	}
}
