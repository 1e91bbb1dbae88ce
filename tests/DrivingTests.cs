/*
 * Drives the truck through whole driving levels and checks the road, steering, fuel, damage,
 * spawners, exits, HUD counters and tree fading against simulated time. Each test follows the same
 * order: optionally set the extra callback, call LoadDrivingLevel with a camp number, call
 * StartTruck, then press a RoadPoint. Host.Run and Host.RunUntil then advance the frames. RunUntil
 * returns false if its condition is still unmet when its time limit runs out. The assertions read
 * scene objects, PlayerInfo statics and the loaded level name. Every test ends by requiring that
 * no exception was logged.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The truck, generator, signs, gauge, dialog, warning light and prefab fields used below all come
/// from DrivingScene.
/// </summary>
public class DrivingTests : DrivingScene
{
	[Fact]
	public void TheRoadIsLaidAheadByRegionWithTheExitToTheNextCampAndRemovedBehind()
	{
		// Level 6 starts in the forest and its exit leads to camp 7, so the road must switch
		// region partway along.
		LoadDrivingLevel(6);
		Host.Run(0.3f);
		Assert.Equal(DrivingLevelGenerator.State.Forest, generator.state);
		Assert.Equal(ForestColor, Camera.main.backgroundColor);
		Assert.NotEmpty(Named("ForestLeft"));
		Assert.NotEmpty(Named("ForestRight"));
		Assert.Contains(Named("ForestRoad"), p => p.transform.position.z == 24f);
		StartTruck();
		Host.Press(RoadPoint(0f, 6.8f));
		// halfway to the exit the road turns to the city, as camp 7 is a city camp
		Assert.True(Host.RunUntil(() => Named("ExitStart").Count > 0, 3f));
		Assert.Equal(CityColor, Camera.main.backgroundColor);
		float cityStart = Named("CityStart").Single().transform.position.z;
		// No forest piece may lie beyond the city start, so the generator replaces the region
		// rather than overlapping it.
		Assert.DoesNotContain(Named("ForestRoad"), p => p.transform.position.z > cityStart);
		Assert.DoesNotContain(Named("ForestLeft"), p => p.transform.position.z > cityStart);
		Assert.Equal(7, Named("ExitStart").Single().GetComponentInChildren<RightColliderDetection>().CampNumber);
		Host.RunUntil(() => truck.transform.position.z > 36f, 5f);
		// Pieces below z 16, more than 20 units behind the truck, are gone, while the one at 24 is
		// kept.
		Assert.DoesNotContain(Named("ForestRoad"), p => p.transform.position.z < 16f);
		Assert.Contains(Named("ForestRoad"), p => p.transform.position.z == 24f);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TouchesOnTheRoadSteerTheTruckToTheirLaneAndSpeed()
	{
		LoadDrivingLevel(1);
		StartTruck();
		TruckStates states = truck.GetComponent<TruckStates>();
		// a touch on the right lane far up the road: the truck turns right and drives fast
		Host.Press(RoadPoint(0.6f, 6.8f));
		Host.Run(1.5f);
		Host.Release();
		float x = truck.transform.position.x;
		Assert.True(x > 0.3f, "x " + x);
		Assert.InRange(truck.rigidbody.velocity.z, 7f, 8.2f);
		Assert.Equal(TruckStates.State.TurnRight, states.state);
		// a touch on the left lane near the truck, held: it turns back left and slows down
		Host.Press(RoadPoint(-0.6f, 2f));
		Host.Run(2f);
		Assert.True(truck.transform.position.x < x - 0.3f, "x " + truck.transform.position.x);
		Assert.InRange(truck.rigidbody.velocity.z, 2f, 3.5f);
		// moving the held finger steers on
		Host.Move(RoadPoint(0.6f, 2f));
		Host.Step();
		// After a single step the target's local x must equal the finger's lane, 0.6, to two
		// decimals.
		Assert.Equal(0.6f, truck.target.localPosition.x, 2);
		Host.Release();
		Host.Step();
		// a touch on the HUD strip at the foot of the screen leaves the target where it was
		Vector3 target = truck.target.localPosition;
		// The screen point (512, 60) lies in the HUD strip, so the target vector must be unchanged
		// afterwards.
		Host.Tap(new Vector2(512f, 60f));
		Assert.Equal(target, truck.target.localPosition);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void RunningOutOfFuelWarnsOnTheGaugeThenStopsTheTruckAndFails()
	{
		// This is set before loading so the tank starts nearly empty; after half a second it
		// should read between 0.15 and 0.2.
		PlayerInfo.TruckFuel = 0.22f;
		LoadDrivingLevel(1);
		PlayerInfo.FirstLowGasTank = true;
		StartTruck();
		Host.Press(RoadPoint(0f, 4f));
		Host.Run(0.5f);
		TruckFuel tank = truck.GetComponent<TruckFuel>();
		Assert.InRange(tank.Fuel, 0.15f, 0.2f);
		// The gauge maps fuel 0..1 onto -65..65 degrees; fuel 0.175 gives -65 + 130 × 0.175 =
		// -42.25. DeltaAngle turns the euler z, such as 317.75, into the same signed -42.25.
		float needle = Mathf.Lerp(-65f, 65f, tank.Fuel);
		Assert.InRange(Mathf.DeltaAngle(0f, gauge.transform.localEulerAngles.z), needle - 1f, needle + 1f);
		Material dial = gauge.transform.parent.renderer.material;
		Assert.True(Host.RunUntil(() => dial.GetColor("_EmissiveColor") == Color.yellow, 1f));
		// the first time, the survivor says so, and the game waits paused until a tap
		Assert.True(dialog.textLabel.gameObject.activeInHierarchy);
		Assert.Equal("I'm getting low on gas! I can use fuel cans to fill up!", dialog.textLabel.text);
		Assert.Same(truck.transform, dialog.CameraMountRoot.parent.parent);
		Assert.True(PauseSystem.IsPaused);
		// While paused, a whole second of run must leave both the fuel and the truck's z exactly
		// unchanged.
		float fuel = tank.Fuel, z = truck.transform.position.z;
		Host.Run(1f);
		Assert.Equal(fuel, tank.Fuel);
		Assert.Equal(z, truck.transform.position.z);
		// The held press is lifted first, so the next tap is a separate touch.
		Host.Release();
		Host.Tap(RoadPoint(0f, 4f));
		Assert.False(dialog.textLabel.gameObject.activeInHierarchy);
		Assert.True(Host.RunUntil(() => !PauseSystem.IsPaused, 0.2f));
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "FailureScene", 5f));
		Assert.Equal("Ran out\nof gas", FailureScreen.CauseOfDeath);
		Assert.True(PlayerInfo.TruckFuel <= 0f);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void HitsCostHealthWithAFlashUntilTheTruckExplodesAndFails()
	{
		GameObject zombie = null;
		// The lambda assigns the captured zombie variable when it runs, which is why the variable
		// starts as null.
		extra = () =>
		{
			zombie = (GameObject)Object.Instantiate(zombiePrefab, new Vector3(0f, 0f, 5f), Quaternion.identity);
			for (int i = 0; i < 3; i++)
				Slot(null, new Vector3(0f, 0f, 16f + 12f * i), barrelPrefab, true);
		};
		LoadDrivingLevel(1);
		StartTruck();
		Host.Press(RoadPoint(0f, 6.8f));
		Material paint = truck.MainTX.GetComponentInChildren<MeshRenderer>().material;
		TruckDamage damage = truck.GetComponent<TruckDamage>();
		// the zombie the truck touches is knocked away and blows up beside it
		Assert.True(Host.RunUntil(() => zombie.rigidbody.velocity.z > 3f, 3f));
		Assert.Equal(4, PlayerInfo.TruckHealth);
		Assert.True(Host.RunUntil(() => PlayerInfo.TruckHealth == 3, 1f));
		Assert.True(zombie == null);
		Assert.True(truck.invulnerable);
		Assert.Equal(Color.red, paint.GetColor("_EmissiveColor"));
		Assert.True(damage.Truck_Dinged.activeSelf && !damage.Truck_Pristine.activeSelf);
		// an obstacle hit within the flash costs one, not the blast's second
		Assert.True(Host.RunUntil(() => PlayerInfo.TruckHealth < 3, 2f));
		Host.Run(0.2f);
		// Health of 2, not 1, after the extra 0.2 s shows that the blast and the following hit
		// together cost only one point.
		Assert.Equal(2, PlayerInfo.TruckHealth);
		Assert.True(damage.Truck_Damaged.activeSelf && damage.lowDamageFX[0].activeSelf);
		Assert.True(warningLight.wlb.enabled);
		Assert.Equal(0.5f, warningLight.wlb.blinkTime);
		Assert.True(Host.RunUntil(() => PlayerInfo.TruckHealth <= 0, 3f));
		Host.Step();
		// The blink interval shortens from 0.5 at two health to 0.1 one step after health reaches
		// zero.
		Assert.Equal(0.1f, warningLight.wlb.blinkTime);
		Assert.True(Host.RunUntil(() => !truck.truckRig.activeSelf, 2f));
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "FailureScene", 4f));
		Assert.Equal("Died in\na wreck", FailureScreen.CauseOfDeath);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void SpawnerGroupsFillSlotsByTheSheetAndABlastSetsOffAFuelCan()
	{
		GameObject can = null;
		extra = () =>
		{
			Slot(null, new Vector3(0f, 0f, 10f), barrelPrefab, true);
			can = Slot(null, new Vector3(-0.6f, 0f, 10.5f), fuelCanPrefab, true).gameObject;
		};
		// camp 14: a group fills at most two of its three slots, a zombie slot one zombie
		System.Func<int> filled = () =>
		{
			int count = 0;
			foreach (ObstacleSpawnerGroup g in Object.FindObjectsOfType(typeof(ObstacleSpawnerGroup)))
			{
				int zombies = g.GetComponentsInChildren<BoxCollider>().Count(b => !b.enabled);
				// Filled slots are worked out as 3 − childCount + disabled box colliders; for
				// example, 2 children with one disabled collider give 3 − 2 + 1 = 2.
				Assert.InRange(3 - g.transform.childCount + zombies, 0, 2);
				count += 3 - g.transform.childCount + zombies;
			}
			return count;
		};
		// the groups draw from a clock-seeded generator and may all fill none: another drive then
		int drives = 0;
		do
		{
			LoadDrivingLevel(14);
			StartTruck();
			Host.Press(RoadPoint(0f, 4f));
		} while (!Host.RunUntil(() => filled() > 0, 6f) && ++drives < 8);
		Assert.True(filled() > 0);
		Assert.Equal(0.62f, ObstacleSpawner.ChanceToSpawnZombies);
		foreach (DrivingLevelZombie z in Object.FindObjectsOfType(typeof(DrivingLevelZombie)))
			Assert.Equal(0.75f, z.transform.localScale.x);
		// the barrel the truck hits blows up, and its blast sets off the fuel can in the next lane
		GameObject fuelCan = can.transform.GetChild(0).gameObject;
		Assert.True(Host.RunUntil(() => fuelCan == null, 3f));
		Assert.True(can != null);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TakingTheExitLaneSetsTheCampAndGoesThroughTheMap()
	{
		LoadDrivingLevel(3);
		PlayerInfo.GasHeld = 2;
		StartTruck();
		Host.Press(RoadPoint(0f, 4f));
		// the truck reaches the exit to camp 4: the sign shows it and the lane opens
		Assert.True(Host.RunUntil(() => signs.Exit.text == "Take Exit 4", 8f));
		Assert.Equal("Elder Grove", signs.CampName.text);
		Assert.True(GameObject.Find("RoadColliderRight").collider.isTrigger);
		Assert.True(Camera.main.GetComponent<MoveBetweenTwo>().atB);
		// steering into the lane takes the exit
		Host.Move(RoadPoint(0.6f, 4f));
		Assert.True(Host.RunUntil(() => PlayerInfo.CampSite == 4, 4f));
		Host.Release();
		Assert.Equal(0, PlayerInfo.GasHeld);
		// Both fuel cans held move from GasHeld to CampGasHeld when the exit is taken.
		Assert.Equal(2, PlayerInfo.CampGasHeld);
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "MapScene", 6f));
		Assert.Equal("CampSite", GameSkeleton.NextScene);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void AMissedExitClosesItsLaneAndTheOffRampStillLeadsThroughTheMap()
	{
		LoadDrivingLevel(3);
		StartTruck();
		Host.Tap(RoadPoint(0f, 4f));
		Assert.True(Host.RunUntil(() => signs.Exit.text == "Take Exit 4", 8f));
		Host.Run(1.2f);
		Assert.Equal(-2f, signs.transform.position.y, 2);
		Collider lane = GameObject.Find("RoadColliderRight").collider;
		Assert.True(Host.RunUntil(() => !lane.isTrigger, 4f));
		Assert.False(Camera.main.GetComponent<MoveBetweenTwo>().atB);
		Host.Run(1.2f);
		Assert.Equal(0f, signs.transform.position.y, 2);
		Assert.Equal(3, PlayerInfo.CampSite);
		// The lowest-z ExitEnd is the first one reached. Its Offramp point, raised half a unit, is
		// projected to the screen so the tap lands on it.
		Vector3 ramp = Camera.main.WorldToScreenPoint(Named("ExitEnd").OrderBy(p => p.transform.position.z).First().transform.Find("Offramp").position + new Vector3(0f, 0.5f, 0f));
		Host.Tap(new Vector2(ramp.x, ramp.y));
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "MapScene", 1f));
		Assert.Equal("CampSite", GameSkeleton.NextScene);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void AZombieBlownUpInsideTheTruckIsNoLongerTouchedAndAGateOnlyTheCabCrossesStillOpensTheLane()
	{
		GameObject zombie = null;
		extra = () =>
		{
			zombie = (GameObject)Object.Instantiate(zombiePrefab, new Vector3(0f, 0f, 5f), Quaternion.identity);
			// The gate stands on the left lane at x −0.6, off the x 0 line the truck is steered
			// along.
			GameObject gate = Child("Entrance", null, new Vector3(-0.6f, 0f, 14f));
			Box(gate, Vector3.zero, new Vector3(1f, 1f, 0.5f), true);
			gate.AddComponent<RightColliderDetection>().CampNumber = 5;
		};
		LoadDrivingLevel(1);
		StartTruck();
		Host.Press(RoadPoint(0f, 4f));
		TouchSensor sensor = truck.GetComponent<TouchSensor>();
		Assert.True(Host.RunUntil(() => sensor.TouchingSomething, 2f));
		Assert.True(Host.RunUntil(() => zombie == null, 1f));
		// Once the zombie is destroyed, the sensor must stop reporting contact instead of keeping
		// a stale touch.
		Assert.False(sensor.TouchingSomething);
		Assert.True(Host.RunUntil(() => signs.Exit.text == "Take Exit 5", 4f));
		Assert.True(GameObject.Find("RoadColliderRight").collider.isTrigger);
		Assert.Empty(Host.exceptions);
	}

	/// <summary>A HUD counter with its touch script, on the UI layer, seen by the HUD camera at the foot of the screen at x.</summary>
	static Vector2 Counter<T>(float x) where T : Component
	{
		GameObject b = Obj(typeof(T).Name, new Vector3(1488f + x, -334f, 0f));
		// Layer 5 is the only layer picked by the HUD camera's repeater, whose mask 1 << 5 equals
		// 32.
		GameTest.Box(b, new Vector3(60f, 60f, 1f), 5);
		b.AddComponent<UIResourceBttnTapResponse>();
		b.AddComponent<T>();
		// The returned value is a screen point for Host.Tap and Host.Press, not the world position
		// of the counter.
		return new Vector2(x, 50f);
	}

	[Fact]
	public void OnTheEndGameRoadTheFuelCounterRefuelsAndALongPressOnThePartsKeepsThem()
	{
		Vector2 fuel = Vector2.zero, parts = Vector2.zero;
		extra = () =>
		{
			Camera hud = Obj("HudCamera", new Vector3(2000f, 0f, -10f)).AddComponent<Camera>();
			hud.orthographic = true;
			// An orthographic size of 384 gives a view 768 units tall.
			hud.orthographicSize = 384f;
			hud.gameObject.AddComponent<solriniaTouchRepeater>().PickableLayer = 1 << 5;
			fuel = Counter<GasResourceTouch>(200f);
			parts = Counter<PartsResourceTouch>(300f);
		};
		PlayerInfo.TruckFuel = 0.5f;
		PlayerInfo.GasHeld = PlayerInfo.PartsHeld = 1;
		// Camp 17 is loaded from the DrivingLevel_EndGame scene instead of the default driving
		// scene.
		LoadDrivingLevel(17, "DrivingLevel_EndGame");
		Host.Step();
		Host.Tap(fuel);
		Assert.Equal(0, PlayerInfo.GasHeld);
		Assert.True(truck.GetComponent<TruckFuel>().Fuel > 0.95f);
		Host.Press(parts);
		Host.Run(1.2f);
		Host.Release();
		// A 1.2 s hold on the parts counter must leave PartsHeld at 1, whereas a tap on the fuel
		// counter spent the fuel can.
		Assert.Equal(1, PlayerInfo.PartsHeld);
		Assert.Empty(Host.exceptions);
	}

	/// <summary>A tree tile whose tree, with its fader, stands halfway between the camera and the player.</summary>
	static Renderer TreeBetween(Vector3 eye, Vector3 player)
	{
		// The tree sits at the midpoint; an eye at (0, 10, −10) and a player at (0, 1, 0) place it
		// at (0, 5.5, −5).
		GameObject tree = Child("Tree", new GameObject("TreeBlock").transform, (eye + player) * 0.5f);
		tree.AddComponent<BoxCollider>();
		tree.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Diffuse"));
		tree.AddComponent<CameraObstructionFader>().swapMaterial = new Material(Shader.Find("Transparent"));
		return tree.renderer;
	}

	[Fact]
	public void ATreeHidingThePlayerFadesAndComesBackOnceHeIsClearButOnTheRoadStaysFaded()
	{
		PlayLevel l = PlayLevel.Load(new Vector3(0, 1, 0), null);
		Renderer tree = TreeBetween(Camera.main.transform.position, l.player.transform.position);
		Assert.True(Host.RunUntil(() => tree.material.color.a == 0.05f, 1f));
		// Walking the player to (4, 0, 0) clears the line of sight, so the tree's alpha must
		// return to 1.
		l.TapWorld(new Vector3(4, 0, 0));
		Assert.True(Host.RunUntil(() => tree.material.color.a == 1f, 4f));

		LoadDrivingLevel(1);
		Host.Step();
		tree = TreeBetween(Camera.main.transform.position, truck.transform.position);
		Assert.True(Host.RunUntil(() => tree.material.color.a == 0.05f, 1f));
		StartTruck();
		Host.Press(RoadPoint(0f, 6.8f));
		Host.Run(2f);
		Assert.True(truck.transform.position.z - tree.transform.position.z > 4f);
		// Even more than 4 units past the tree, the tree's alpha on the driving road must still be
		// 0.05.
		Assert.Equal(0.05f, tree.material.color.a);
		Assert.Empty(Host.exceptions);
	}
}
