/*
 * These tests play the forest collection level end to end. Each fact builds it with PlayLevel.Load
 * and places zombies, pickups, trap tiles or a burning can in the extras callback. It then drives
 * input with Host.Tap, Press, Release and TapWorld, and time with Step, Run and RunUntil.
 * Assertions read PlayerInfo statics, player and zombie states, the dialog line through Said, and
 * whether objects still exist by comparing with null, which Unity's overloaded equality makes true
 * once an object is destroyed. Every test ends by requiring Host.exceptions to be empty.
 */
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
	/// <summary>
	/// This is horizontal distance: y is zeroed on both copies, so the player standing at y 1 can
	/// be compared with targets given at y 0. For example, (3, 1, 2) against (3, 0, 2) gives 0.
	/// </summary>
	static float Flat(Vector3 a, Vector3 b) { a.y = b.y = 0; return Vector3.Distance(a, b); }

	[Fact]
	public void ATapOnTheGroundWalksThePlayerThereAndATapOnTheHudStripDoesNot()
	{
		PlayLevel l = PlayLevel.Load(new Vector3(0, 1, 0), null);
		Player_Selrora p = l.player;
		// Screen (700, 60) lies in the HUD row, where buttons span y 20 to 80, but on no button.
		// The player must stay where he is and remain Idle.
		Host.Tap(new Vector2(700, 60));
		Host.Run(1f);
		Assert.True(Flat(p.transform.position, Vector3.zero) < 0.01f);
		Assert.Equal(Player_Selrora.State.Idle, p.state);

		Vector3 target = new Vector3(3, 0, 2);
		l.TapWorld(target);
		Assert.Equal(Player_Selrora.State.Walk, p.state);
		Assert.True(Host.RunUntil(() => p.state == Player_Selrora.State.Idle, 3f));
		Assert.True(Flat(p.transform.position, target) < 0.25f);
		Assert.Equal(l.footstep, p.audio.clip);
		Assert.False(p.transform.Find("Model/DesertBody").gameObject.activeSelf);
		// After arriving he must not drift: the position is compared exactly after another half
		// second.
		Vector3 stopped = p.transform.position;
		Host.Run(0.5f);
		Assert.Equal(stopped, p.transform.position);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ATappedPickupIsWalkedToAndPackedAndTheFullPackTakesNoMore()
	{
		// Nine parts makes a full pack here: the tapped parts vanish, yet PartsHeld stays 9 and
		// TotalPartsCollected stays 0. FirstTimeExhausted is set false, the same value the
		// heavy-load test expects once its tip has been shown.
		PlayerInfo.PartsHeld = 9;
		PlayerInfo.FirstTimeExhausted = false;
		GameObject food = null, parts = null;
		PlayLevel l = PlayLevel.Load(new Vector3(0, 1, 0), lv =>
		{
			food = PlayLevel.PlacePickup(lv.FoodPickup, new Vector3(3, 0.25f, 0));
			parts = PlayLevel.PlacePickup(lv.PartsPickup, new Vector3(-3, 0.25f, 0));
		});
		l.TapWorld(food.transform.position);
		Assert.True(Host.RunUntil(() => PlayerInfo.FoodHeld == 1, 3f));
		// While being packed, the food is parented to the right arm. It is then destroyed within
		// half a second.
		Assert.Equal(l.player.rightArm, food.transform.parent);
		Host.Run(0.5f);
		Assert.True(food == null);
		Assert.Equal(Player_Selrora.State.Idle, l.player.state);

		l.TapWorld(parts.transform.position);
		Assert.True(Host.RunUntil(() => parts == null, 8f));
		Assert.Equal(9, PlayerInfo.PartsHeld);
		Assert.Equal(1, PlayerInfo.FoodHeld);
		Assert.Equal(new[] { 1, 0 }, new[] { PlayerInfo.TotalFoodCollected, PlayerInfo.TotalPartsCollected });
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TappingMedsInTheHudHealsAndALongPressDropsOne()
	{
		// At health 3 the bottom heart's right healthy half is off. One med brings health to 4,
		// lights that half and uses one of the two meds.
		PlayerInfo.PlayerHealth = 3;
		PlayerInfo.MedsHeld = 2;
		PlayLevel l = PlayLevel.Load(new Vector3(0, 1, 0), null);
		GameObject half = l.bottomHeart.RightHealthy;
		Assert.False(half.activeSelf);
		Host.Tap(l.On(l.meds));
		Host.Step();
		Assert.Equal(4, PlayerInfo.PlayerHealth);
		Assert.Equal(1, PlayerInfo.MedsHeld);
		Assert.True(half.activeSelf);
		Assert.Equal("Outline", half.renderer.material.shader.name);

		// At full health a tap keeps the meds; holding the button drops one in front of the player.
		Host.Tap(l.On(l.meds));
		Assert.Equal(1, PlayerInfo.MedsHeld);
		// The button is held for 1.2 seconds before release. This long press drops the med instead
		// of using it.
		Host.Press(l.On(l.meds));
		Host.Run(1.2f);
		Host.Release();
		Host.Step();
		Assert.Equal(0, PlayerInfo.MedsHeld);
		// The game makes this copy, so it keeps Unity's "(Clone)" name. It must land 1.25 units in
		// front of the player.
		GameObject dropped = GameObject.Find("MedsPickup(Clone)");
		Assert.NotNull(dropped);
		Assert.True(Flat(dropped.transform.position, l.player.transform.position + l.player.transform.forward * 1.25f) < 0.01f);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void AZombieThatNoticesThePlayerBitesHimAndATapShovesItOver()
	{
		Zombie z = null;
		// The zombie starts 3 units away with awareness 4, so it notices the player. Its bite
		// takes health from 4 to 3, leaves him invulnerable and, after 0.3 s, pushed toward -x,
		// away from the zombie.
		PlayLevel l = PlayLevel.Load(new Vector3(0, 1, 0), lv => z = PlayLevel.Zombie("Zombie", new Vector3(3, 1, 0), 4f));
		Player_Selrora p = l.player;
		Assert.True(Host.RunUntil(() => PlayerInfo.PlayerHealth == 3, 3f));
		Assert.Equal(p.gameObject, z.target);
		Assert.True(p.invulnerable);
		Host.Run(0.3f);
		Assert.True(p.transform.position.x < -0.3f);

		l.TapWorld(z.transform.position);
		Assert.True(Host.RunUntil(() => z.state == Zombie.State.Confused, 2f));
		Assert.True(z.GetComponentInChildren<Animation>().IsPlaying("shovedOver"));
		Vector3 fell = z.transform.position;
		// While Confused, the zombie stays exactly where it fell for 2 s and health stays at 3. It
		// then walks again within 2 more seconds.
		Host.Run(2f);
		Assert.Equal(fell, z.transform.position);
		Assert.Equal(3, PlayerInfo.PlayerHealth);
		Assert.True(Host.RunUntil(() => z.state == Zombie.State.Walk, 2f));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void BitesComeNoFasterThanTheHurtPlayerRecoversAndTheLastKillsHim()
	{
		// Health starts at 2, so one bite leaves 1, and health must still be 1 a second later. The
		// next bite kills. CauseOfDeath is cleared first, so the final check proves that this
		// death set it.
		PlayerInfo.PlayerHealth = 2;
		FailureScreen.CauseOfDeath = "";
		PlayLevel l = PlayLevel.Load(new Vector3(0, 1, 0), lv => PlayLevel.Zombie("Zombie", new Vector3(2, 1, 0), 4f));
		Assert.True(Host.RunUntil(() => PlayerInfo.PlayerHealth == 1, 3f));
		Host.Run(1f);
		Assert.Equal(1, PlayerInfo.PlayerHealth);
		Assert.True(Host.RunUntil(() => l.player.state == Player_Selrora.State.Death, 2f));
		Assert.Equal(0, PlayerInfo.PlayerHealth);
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "FailureScene", 4f));
		Assert.Equal("Eaten by\nZombies", FailureScreen.CauseOfDeath);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void AFireBombBlowsUpTheZombiesInRangeAndSetsOffAFuelCan()
	{
		// The layout lies along z = -1. The bomb lands at (0, 0, -1); Near is 1.5 units to its
		// right, the fuel can 1.5 to its left, ByCan 2 beyond the can and Far 5 to the right. Only
		// Near and ByCan are expected to be blown up, and Far survives while targeting an object
		// that carries an Explosion.
		PlayerInfo.GasHeld = 1;
		Zombie near = null, byCan = null, far = null;
		PlayLevel l = PlayLevel.Load(new Vector3(0, 1, 0), lv =>
		{
			near = PlayLevel.Zombie("Near", new Vector3(1.5f, 1, -1), 1f);
			PlayLevel.PlacePickup(lv.FuelPickup, new Vector3(-1.5f, 0.25f, -1));
			byCan = PlayLevel.Zombie("ByCan", new Vector3(-3.5f, 1, -1), 1f);
			far = PlayLevel.Zombie("Far", new Vector3(5, 1, -1), 1f);
		});
		Host.Tap(l.On(l.gas));
		Assert.Equal(0, PlayerInfo.GasHeld);
		GameObject pit = GameObject.Find("FirePit(Clone)");
		Assert.True(Flat(pit.transform.position, new Vector3(0, 0, -1)) < 0.01f);
		// After 1.5 s the countdown is still running: Near is alive, and the sphere switches on
		// only within the next second.
		Host.Run(1.5f);
		Assert.True(near != null);
		GameObject sphere = pit.transform.Find("ExplosionSphere").gameObject;
		Assert.True(Host.RunUntil(() => sphere.activeSelf, 1f));
		Assert.True(Host.RunUntil(() => PlayerInfo.ZombiesBlownUp == 2, 1f));
		Assert.True(near == null && byCan == null && GameObject.Find("FuelPickup") == null);
		Assert.True(far != null);
		Assert.NotNull(far.target.GetComponent<Explosion>());
		Host.Run(0.5f);
		// The sphere is destroyed within half a second. The blast mark stays, unparented from the
		// pit, at an x scale of 1.6 checked to two decimal places.
		Assert.True(sphere == null);
		GameObject mark = GameObject.Find("BlastMark");
		Assert.Null(mark.transform.parent);
		Assert.Equal(1.6f, mark.transform.localScale.x, 2);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Camp10TwoZombiesLedIntoTheTrapsAreCaughtAndTheAlarmSaysGotEm()
	{
		WarningAlertController tile = null;
		Zombie a = null, b = null;
		// The player starts at z -6, outside a tile spanning z -1 to 11, and the zombies start at
		// x ±8 with awareness 8. Walking to the tile centre draws them: each targets the trap on
		// its side and holds focus, and after 2 s zombie A stands on trap A.
		PlayLevel l = PlayLevel.Load(new Vector3(0, 1, -6), lv =>
		{
			tile = PlayLevel.TrapTile(new Vector3(0, 0, 5), 6, new Vector3(-4, 0, 5), new Vector3(4, 0, 5));
			a = PlayLevel.Zombie("ZombieA", new Vector3(-8, 1, 5), 8f);
			b = PlayLevel.Zombie("ZombieB", new Vector3(8, 1, 5), 8f);
		});
		l.TapWorld(new Vector3(0, 0, 5));
		Assert.True(Host.RunUntil(() => a.target == tile.TrapA.gameObject && b.target == tile.TrapB.gameObject, 5f));
		Assert.True(a.HoldFocus && b.HoldFocus);
		Host.Run(2f);
		Assert.True(Flat(a.transform.position, tile.TrapA.transform.position) < 0.25f);
		// Camp10ZombiePairCollected is still false here. It turns true only after the player walks
		// back to z -2.5, outside the tile.
		Assert.False(PlayerInfo.Camp10ZombiePairCollected);

		l.TapWorld(new Vector3(0, 0, -2.5f));
		Assert.True(Host.RunUntil(() => l.Said == "Got em!", 6f));
		Assert.True(PlayerInfo.Camp10ZombiePairCollected);
		Assert.True(PauseSystem.IsPaused);
		Assert.Equal(TrapLight.State.Green, tile.TrapLightA.state);
		Assert.Equal(TrapLight.State.Green, tile.TrapLightB.state);
		// Health 4 shows that neither zombie bit the player on the way.
		Assert.Equal(4, PlayerInfo.PlayerHealth);
		Host.Run(0.5f);
		// After half a second, a tap mid-screen leaves the level unpaused within another half
		// second.
		Host.Tap(new Vector2(500, 400));
		Host.Run(0.5f);
		Assert.False(PauseSystem.IsPaused);
		// one alarm ran, so the line is not said again
		Host.Run(4f);
		Assert.Equal("", l.Said);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Camp10APlayerOnATrapLeavesItEmptyAndAZombieBlownUpOnTheTileIsForgotten()
	{
		// The zombie starts inside the tile with awareness 0.5. The player walks onto trap A, then
		// to (-1, 0, 5), and drops the fire bomb there, which blows the zombie up.
		PlayerInfo.GasHeld = 1;
		WarningAlertController tile = null;
		Zombie z = null;
		PlayLevel l = PlayLevel.Load(new Vector3(0, 1, -6), lv =>
		{
			tile = PlayLevel.TrapTile(new Vector3(0, 0, 5), 6, new Vector3(-4, 0, 5), new Vector3(4, 0, 5));
			z = PlayLevel.Zombie("Zombie", new Vector3(-2, 1, 3.5f), 0.5f);
		});
		l.TapWorld(new Vector3(-4, 0, 5));
		Assert.True(Host.RunUntil(() => Flat(l.player.transform.position, new Vector3(-4, 0, 5)) < 0.3f, 6f));
		l.TapWorld(new Vector3(-1, 0, 5));
		Assert.True(Host.RunUntil(() => l.player.state == Player_Selrora.State.Idle, 3f));
		Host.Tap(l.On(l.gas));
		Assert.True(Host.RunUntil(() => z == null, 4f));
		// After the blast, the tile's closest sensed object is the player. Once he passes z -2.5
		// the awareness is empty, and both lights turn red within 5 s.
		Assert.Same(l.player.gameObject, tile.TileAwareness.GetClosest());
		l.TapWorld(new Vector3(0, 0, -3));
		Assert.True(Host.RunUntil(() => l.player.transform.position.z < -2.5f, 6f));
		Assert.False(tile.TileAwareness.AwareOfSomething);
		Assert.True(Host.RunUntil(() => tile.TrapLightA.state == TrapLight.State.Red && tile.TrapLightB.state == TrapLight.State.Red, 5f));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Camp15TheAlienTellsThePlayerItNoticedHimAndShovingItOverGetsTheSample()
	{
		Zombie alien = null;
		// The alien is instantiated from the Alien prefab at x 7 with awareness 3. Walking to x 5
		// brings the player within that range.
		PlayLevel l = PlayLevel.Load(new Vector3(0, 1, 0), lv =>
			alien = ((GameObject)Object.Instantiate(lv.Alien, new Vector3(7, 1, 0), Quaternion.identity)).GetComponent<Zombie>());
		l.TapWorld(new Vector3(5, 0, 0));
		Assert.True(Host.RunUntil(() => l.Said == "That must be the strange zombie I'm looking for!", 3f));
		Assert.True(PauseSystem.IsPaused);
		// While the dialog pauses the level, the camera rig sits at the alien's x of 7, checked to
		// one decimal place. The alien keeps still while both lines are read.
		Assert.Equal(7f, l.cam.transform.parent.position.x, 1);
		Vector3 waiting = alien.transform.position;
		Host.Run(0.5f);
		Host.Tap(new Vector2(500, 400));
		Assert.True(Host.RunUntil(() => l.Said == "I'll have to push him over to get the sample.", 1f));
		Assert.Equal(waiting, alien.transform.position);
		Host.Run(0.5f);
		Host.Tap(new Vector2(500, 400));
		Host.Run(0.5f);
		Assert.False(PauseSystem.IsPaused);
		// Seeing the alien is not contact. Camp15ContactMade turns true only when the shove
		// confuses it, and health 4 shows it never bit.
		Assert.False(PlayerInfo.Camp15ContactMade);

		l.TapWorld(alien.transform.position);
		Assert.True(Host.RunUntil(() => alien.state == Zombie.State.Confused, 2f));
		Assert.True(PlayerInfo.Camp15ContactMade);
		Assert.Equal(4, PlayerInfo.PlayerHealth);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TheJournalButtonOnlySaysItIsTooDangerousAndAHeldPageShowsTheCampsPicture()
	{
		// CampSite is set to 10 before Load. The journal button only shows its line, and a tap
		// clears it without leaving the scene.
		PlayerInfo.CampSite = 10;
		PlayLevel l = PlayLevel.Load(new Vector3(0, 1, 0), null);
		Host.Tap(l.On(l.journal));
		Assert.True(Host.RunUntil(() => l.Said == "It's too dangerous to read out here!", 1f));
		Host.Run(0.5f);
		Host.Tap(new Vector2(700, 60));
		Host.Step();
		Assert.Equal("", l.Said);
		Assert.Equal(PlayLevel.Scene, Application.loadedLevelName);

		// The state is set directly so the player shows a page. The page is parented to the right
		// arm and keeps player input disabled until a tap removes it.
		l.player.state = Player_Selrora.State.GotJournalPage;
		GameJournal page = null;
		Assert.True(Host.RunUntil(() => (page = Object.FindObjectOfType<GameJournal>()) != null, 1f));
		Host.Step();
		Assert.Equal(l.player.rightArm, page.transform.parent);
		// The rect is one cell of a 3 × 6 grid: width 1/3, height 1/6, in column 0 and the third
		// row from the bottom (y = 2/6).
		Assert.Equal(new Rect(0f, 2 * 0.166666f, 0.333333f, 0.166666f), page.texture.uvRect);
		Assert.True(PauseSystem.IsPlayerInputDisabled);
		Host.Run(0.5f);
		Host.Tap(new Vector2(700, 60));
		Assert.True(Host.RunUntil(() => page == null, 1f));
		Assert.False(PauseSystem.IsPlayerInputDisabled);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void AMedsPickupHealsAHurtPlayerAndGoesInThePackOfAWellOne()
	{
		// At health 3 the first med heals to 4 and is not packed. At 4 the second med goes into
		// the pack, and TotalMedsCollected counts both.
		PlayerInfo.PlayerHealth = 3;
		GameObject first = null, second = null;
		PlayLevel l = PlayLevel.Load(new Vector3(0, 1, 0), lv =>
		{
			first = PlayLevel.PlacePickup(lv.MedsPickup, new Vector3(3, 0.25f, 0));
			second = PlayLevel.PlacePickup(lv.MedsPickup, new Vector3(-3, 0.25f, 0));
		});
		l.TapWorld(first.transform.position);
		Assert.True(Host.RunUntil(() => first == null, 3f));
		Assert.Equal(4, PlayerInfo.PlayerHealth);
		Assert.Equal(0, PlayerInfo.MedsHeld);
		l.TapWorld(second.transform.position);
		Assert.True(Host.RunUntil(() => second == null, 3f));
		Assert.Equal(4, PlayerInfo.PlayerHealth);
		Assert.Equal(1, PlayerInfo.MedsHeld);
		Assert.Equal(2, PlayerInfo.TotalMedsCollected);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TheFirstHeavyLoadPausesTheLevelForTheTip()
	{
		// With FoodHeld at 2, the tapped part brings the first heavy-load tip, which has two
		// lines. PartsHeld is 1 while the tip shows, and FirstTimeExhausted is false once the
		// level resumes.
		PlayerInfo.FoodHeld = 2;
		GameObject parts = null;
		PlayLevel l = PlayLevel.Load(new Vector3(0, 1, 0), lv => parts = PlayLevel.PlacePickup(lv.PartsPickup, new Vector3(3, 0.25f, 0)));
		Host.Run(0.6f);
		l.TapWorld(parts.transform.position);
		Assert.True(Host.RunUntil(() => l.Said == "The things I'm carrying are slowing me down.", 3f));
		Assert.True(PauseSystem.IsPaused);
		Assert.Equal(1, PlayerInfo.PartsHeld);
		Host.Run(0.5f);
		Host.Tap(new Vector2(700, 60));
		Assert.True(Host.RunUntil(() => l.Said.StartsWith("If I eat some food"), 1f));
		Host.Run(0.5f);
		Host.Tap(new Vector2(700, 60));
		Host.Run(0.2f);
		Assert.False(PauseSystem.IsPaused);
		Assert.False(PlayerInfo.FirstTimeExhausted);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void AZombieLosesThePlayerWhoOutrunsItsAwareness()
	{
		Zombie z = null;
		// The zombie starts 2.5 units away with awareness 3 and notices the player within a
		// second. Running to x -10 loses it within 3 s. By then it has moved toward him (x < 2.4),
		// then it stands still, and health 4 shows it never bit.
		PlayLevel l = PlayLevel.Load(new Vector3(0, 1, 0), lv => z = PlayLevel.Zombie("Zombie", new Vector3(2.5f, 1, 0), 3f));
		Assert.True(Host.RunUntil(() => z.target != null, 1f));
		l.TapWorld(new Vector3(-10, 0, 0));
		Assert.True(Host.RunUntil(() => z.target == null, 3f));
		Vector3 left = z.transform.position;
		Assert.True(left.x < 2.4f);
		Host.Run(1f);
		Assert.Equal(left, z.transform.position);
		Assert.Equal(4, PlayerInfo.PlayerHealth);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ABurningFuelCanCountsDownAndBlowsUpTheZombieBesideIt()
	{
		// The can is built directly, not from a prefab, with both fires off. The small fire is
		// expected to be lit right after Load. By 1.2 s the large fire burns while the zombie 1.5
		// units away still lives; then the zombie is blown up within 1.5 s and the can is gone.
		ExplodingFuel can = null;
		Zombie z = null;
		PlayLevel.Load(new Vector3(0, 1, 0), lv =>
		{
			can = Obj("FuelCanFireBomb", new Vector3(4, 0.25f, 0)).AddComponent<ExplodingFuel>();
			can.ExplosionPrefab = lv.FirePit;
			can.smallParticleFire = Child(can.gameObject, "SmallFire");
			can.largeParticleFire = Child(can.gameObject, "LargeFire");
			can.smallParticleFire.SetActive(false);
			can.largeParticleFire.SetActive(false);
			z = PlayLevel.Zombie("Zombie", new Vector3(5.5f, 1, 0), 1f);
		});
		Assert.True(can.smallParticleFire.activeSelf && !can.largeParticleFire.activeSelf);
		Host.Run(1.2f);
		Assert.True(can.largeParticleFire.activeSelf);
		Assert.True(z != null);
		Assert.True(Host.RunUntil(() => z == null, 1.5f));
		Assert.True(can == null);
		Assert.Equal(1, PlayerInfo.ZombiesBlownUp);
		Assert.Empty(Host.exceptions);
	}
}
