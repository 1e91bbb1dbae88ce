/*
 * Runs the scenes that CampSupplyTest builds through the host. Each test sets PlayerInfo supply
 * and truck values, starts a scene by name and steps one frame. It then taps world points, answers
 * dialog lines and runs frames until a condition holds within a time limit, before checking
 * PlayerInfo and the scene objects. PlayerInfo is the state shared between scenes, and
 * Host.Restart marks the tests' checks of what is still there after the game starts again. Most
 * tests end by asserting that Host.exceptions is empty.
 */
using UnityEngine;
using Xunit;

public class CampSupplyTests : CampSupplyTest
{
	/// <summary>
	/// ByGatekeeper is (0,0,4), one unit south of the gatekeeper at (0,0,5). ByMechanic is
	/// (-5,0,0), one unit east of the mechanic at (-6,0,0). Both are inside the 1.5 awareness
	/// radius.
	/// </summary>
	static readonly Vector3 ByGatekeeper = GatekeeperHome - new Vector3(0, 0, 1), ByMechanic = MechanicHome + new Vector3(1, 0, 0);

	/// <summary>
	/// CampSite is set after StartGame and before the scene starts, and one Step runs a frame so
	/// the scene's objects have started before the test reads them.
	/// </summary>
	static void StartAt(string scene, int camp)
	{
		StartGame();
		PlayerInfo.CampSite = camp;
		Host.StartScene(scene);
		Host.Step();
	}

	static void OpenPack()
	{
		// packOk is a child of packModel, so it becomes active in the hierarchy only when the pack
		// dialog shows.
		Assert.True(WalkUntil(ByGatekeeper, () => packOk.activeInHierarchy));
	}

	/// <summary>Walks off and back to the mechanic until his menu or store shows.</summary>
	static void TalkToMechanic(System.Func<bool> shown)
	{
		// Walking to the origin until x is above -1 takes the player about 5 units from the
		// mechanic, well outside his 1.5 radius, so the return is a fresh approach.
		Assert.True(WalkUntil(Vector3.zero, () => player.transform.position.x > -1f));
		Assert.True(WalkUntil(ByMechanic, shown));
	}

	[Fact]
	public void CampCountersShowCampStockAndElsewhereWhatIsCarried()
	{
		PlayerInfo.CampFoodHeld = 4;
		PlayerInfo.CampMedsHeld = 12;
		StartAt("CampSite3", 3);
		Assert.Equal(new Vector3(-8, 10, 9), campFood.transform.position);
		Assert.Equal("4", Count(campFood));
		// Twelve meds in camp stock read as 9, and the pack test also stops at 9.
		Assert.Equal("9", Count(campMeds));
		PlayerInfo.CampFoodHeld = 6;
		PlayerInfo.FoodHeld = 2;
		// The label follows the new camp value with no frame run in between, and FoodHeld does not
		// change the camp count.
		Assert.Equal("6", Count(campFood));
		Host.StartScene("CollectionLevel_Forest");
		Host.Step();
		// In the collection level the same counter shows what is carried, 2, not the camp's 6.
		Assert.Equal("2", Count(campFood));
		PlayerInfo.CampFoodHeld = 1;
		PlayerInfo.FoodHeld = 3;
		Assert.Equal("3", Count(campFood));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void GoingOutPacksSuppliesAndOkWalksThePlayerOutToTheCollectionLevel()
	{
		StartAt("CampSite3", 3);
		PlayerInfo.CampFoodHeld = 3;
		PlayerInfo.CampPartsHeld = 1;
		OpenPack();
		Tap(campFood);
		Tap(campFood);
		Tap(campParts);
		Tap(campParts);
		Tap(packFood);
		// Trace: camp food 3 becomes 1 after two taps with 2 carried. The first parts tap moves
		// the only part, and the second is refused at 0. The pack food tap returns one item,
		// giving 1 carried and 2 in camp.
		Assert.Equal(new[] { 1, 2, 1, 0 }, new[] { PlayerInfo.FoodHeld, PlayerInfo.CampFoodHeld, PlayerInfo.PartsHeld, PlayerInfo.CampPartsHeld });
		Assert.Equal(new[] { "2", "1", "0" }, new[] { Count(campFood), Count(packFood), Count(campParts) });
		Tap(packOk);
		// After Ok the player is walked past z 7, the gate line, and the gate must be open by
		// then.
		Assert.True(Host.RunUntil(() => player.transform.position.z > 7f, 15f));
		Assert.True(FindGate().open);
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "CollectionLevel_Forest", 10f));
		// The packed counts are the same after the collection level loads.
		Assert.Equal(new[] { 1, 2, 1 }, new[] { PlayerInfo.FoodHeld, PlayerInfo.CampFoodHeld, PlayerInfo.PartsHeld });
		Assert.Empty(Host.exceptions);
	}

	static DynamicGate FindGate() { return Object.FindObjectOfType<DynamicGate>(); }

	[Fact]
	public void CancelSaysExitNegativeKeepsThePlayerInCampAndTheGatekeeperAsksAgain()
	{
		StartAt("CampSite3", 3);
		PlayerInfo.CampFoodHeld = 1;
		OpenPack();
		Tap(campParts);
		Tap(packFood);
		// The parts tap is refused with camp parts at 0, and the pack food tap is refused with 0
		// carried, so nothing moves.
		Assert.Equal(new[] { 0, 0, 1 }, new[] { PlayerInfo.PartsHeld, PlayerInfo.FoodHeld, PlayerInfo.CampFoodHeld });
		Host.Run(0.6f);
		Tap(packCancel);
		Assert.True(Host.RunUntil(() => NpcLine() == "All right. Come back when you are ready to go out.", 5f));
		Host.Run(1f);
		Assert.False(packModel.activeSelf);
		// the pack faded out on screen before it went
		Assert.True(packModel.renderer.material.color.a < 0.5f);
		Assert.False(PauseSystem.IsPlayerInputDisabled);
		Assert.False(FindGate().open);
		// A z below 4 puts the player back on the camp side of the gatekeeper at z 5. Walking
		// south past z -1 before opening the pack again makes the approach a fresh one.
		Assert.True(player.transform.position.z < 4f);
		Assert.True(WalkUntil(new Vector3(0, 0, -2), () => player.transform.position.z < -1f));
		OpenPack();
		Assert.Equal("CampSite3", Application.loadedLevelName);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ComingBackNoKeepsThePlayerOutYesBringsTheSuppliesIntoCamp()
	{
		PlayerInfo.FoodHeld = 1;
		PlayerInfo.MedsHeld = 1;
		PlayerInfo.CampFoodHeld = 2;
		StartAt("CollectionLevel_Forest", 3);
		// As the calendar sets it once the level is ready.
		gatekeeper.state = Gatekeeper.State.Scavenge_WaitByGate;
		// This point is one unit south of the gatekeeper at (2,0,7).
		Vector3 byGate = new Vector3(2, 0, 6);
		Assert.True(WalkUntil(byGate, () => Asked("No")));
		Assert.Equal("Ready to come back in?", NpcLine());
		Answer("No");
		Host.Run(1f);
		Assert.False(PauseSystem.IsPaused);
		Assert.Equal(new[] { 1, 2 }, new[] { PlayerInfo.FoodHeld, PlayerInfo.CampFoodHeld });
		// The player walks south below z 2, away from the gate, before asking again.
		Assert.True(WalkUntil(new Vector3(0, 0, 1), () => player.transform.position.z < 2f));
		Assert.True(WalkUntil(byGate, () => Asked("Yes")));
		Answer("Yes");
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "CampSite3", 20f));
		Host.Step();
		Assert.Equal(Gatekeeper.State.Camp_Enter, gatekeeper.state);
		// Yes moves everything carried into camp stock: food 1+2 = 3 and meds 0+1 = 1, with
		// nothing left carried.
		Assert.Equal(new[] { 0, 0, 3, 1 }, new[] { PlayerInfo.FoodHeld, PlayerInfo.MedsHeld, PlayerInfo.CampFoodHeld, PlayerInfo.CampMedsHeld });
		Assert.True(PlayerInfo.GateKeeperWalkedOff);
		Assert.Equal(3, PlayerInfo.SavedCampSite);
		// The walk-in: the gatekeeper brings the player in, closes the gate and waits by it again.
		Assert.True(Host.RunUntil(() => gatekeeper.state == Gatekeeper.State.IdleCamp, 20f));
		Assert.False(PauseSystem.IsPlayerInputDisabled);
		Assert.True(Vector3.Distance(player.transform.position, new Vector3(1, 0, 2)) < 0.3f);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void MechanicRepairsAndRefuelsFromCampStock()
	{
		StartAt("CampSite3", 3);
		PlayerInfo.TruckHealth = 1;
		PlayerInfo.TruckFuel = 0.1f;
		PlayerInfo.CampGasHeld = 1;
		Assert.True(WalkUntil(ByMechanic, () => Asked("Nevermind")));
		Assert.Equal("Your truck needs some work. What should I do?", NpcLine());
		Assert.Equal(new[] { "Repair Truck", "Refuel Truck", "Nevermind" }, Answers());
		Answer("Repair Truck");
		Assert.True(Host.RunUntil(() => NpcLine() == "I need 1 parts from camp stock to fix her.", 5f));
		TapAway();
		// With no camp parts the repair is refused, so TruckHealth stays at 1.
		Assert.Equal(1, PlayerInfo.TruckHealth);

		TalkToMechanic(() => Asked("Refuel Truck"));
		Answer("Refuel Truck");
		Assert.True(Host.RunUntil(() => NpcLine() == "Done. The tank is full.", 5f));
		TapAway();
		Assert.Equal(1f, PlayerInfo.TruckFuel);
		// Refuelling fills the tank to 1 and uses the one camp gas.
		Assert.Equal(0, PlayerInfo.CampGasHeld);

		PlayerInfo.CampPartsHeld = 2;
		TalkToMechanic(() => Asked("Nevermind"));
		// With the tank full, Refuel is no longer offered.
		Assert.Equal(new[] { "Repair Truck", "Nevermind" }, Answers());
		Answer("Repair Truck");
		Assert.True(Host.RunUntil(() => NpcLine() == "Got the parts. I will patch her up.", 5f));
		TapAway();
		Assert.True(Host.RunUntil(() => !PauseSystem.IsPaused, 2f));
		Assert.Equal(3, PlayerInfo.TruckHealth);
		// The repair takes TruckHealth from 1 to 3 and camp parts from 2 to 1.
		Assert.Equal(1, PlayerInfo.CampPartsHeld);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void FitTruckOpensTheStoreCancelStaysOkLeavesCampStockAndDrives()
	{
		StartAt("CampSite3", 3);
		PlayerInfo.CampFoodHeld = 2;
		PlayerInfo.CampGasHeld = 1;
		// The store counts as open once truckOk has slid to its shown point (6,10,-6).
		System.Func<bool> storeOpen = () => truckOk.transform.position == new Vector3(6, 10, -6);
		Assert.True(WalkUntil(ByMechanic, storeOpen));
		Assert.Equal("The truck is ready. Load what you want to take with you.", NpcLine());
		Tap(campFood);
		// A tap on the camp food counter with the store open moves one item from camp to carried.
		Assert.Equal(new[] { 1, 1 }, new[] { PlayerInfo.FoodHeld, PlayerInfo.CampFoodHeld });
		Tap(truckCancel);
		Assert.True(Host.RunUntil(() => NpcLine() == "All right. She will be here when you are ready.", 5f));
		Host.Run(1f);
		Assert.True(truckOk.transform.position.z < -30f);
		Assert.Equal("CampSite3", Application.loadedLevelName);

		TalkToMechanic(storeOpen);
		Tap(truckOk);
		// Ok leads to MapScene with DrivingLevel as the next scene.
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "MapScene", 10f));
		Assert.Equal("DrivingLevel", GameSkeleton.NextScene);
		Assert.Empty(Host.exceptions);
		Host.Restart();
		// After the restart the saved camp food and gas read 0 and the carried food reads 1.
		Assert.Equal(new[] { 0, 0, 1 }, new[] { PlayerInfo.CampFoodHeld, PlayerInfo.CampGasHeld, PlayerInfo.FoodHeld });
	}

	[Fact]
	public void PackMenuButtonSavesTheRunAndContinueResumesIt()
	{
		StartAt("CollectionLevel_Forest", 3);
		Assert.True(WalkUntil(new Vector3(-3, 0, 2), () => player.transform.position.x < -2.8f));
		// The exact position the player reached is recorded, because the save must hold that
		// point.
		Vector3 at = player.transform.position;
		Tap(backpackButton);
		// menuButton at (6,10,-2) means the backpack has slid fully in.
		Assert.True(Host.RunUntil(() => menuButton.transform.position == new Vector3(6, 10, -2), 3f));
		Tap(menuButton);
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "MainMenuScene", 5f));
		int days = PlayerInfo.DaysElapsed;
		// The game is closed at the menu and started again.
		Host.Restart();
		Assert.Equal("CollectionLevel", PlayerInfo.ContinueLevel);
		Assert.Equal(at, PlayerInfo.PlayerLocation);
		Assert.Equal(3, PlayerInfo.SavedCampSite);
		StartGame();
		Tap(continueButton);
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "CollectionLevel_Forest", 5f));
		// Continuing from the menu adds one day to the count read at the menu.
		Assert.Equal(days + 1, PlayerInfo.DaysElapsed);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void CampSignNamesTheCampAndTheFireFlickers()
	{
		StartAt("CampSite7", 7);
		// Camp 7 shows its name and exit, with the city road sign on and the camp sign off; at
		// camp 3 the two signs swap.
		Assert.Equal(new[] { "Old Mill", "Exit 7" }, new[] { signName.text, signExit.text });
		Assert.True(citySign.activeSelf);
		Assert.False(campSign.activeSelf);
		Host.Run(0.3f);
		Vector3 scale = flameShadow.transform.localScale;
		Host.Run(0.3f);
		// The shadow's scale changes between samples 0.3 s apart, yet its x never drops below 1.
		Assert.NotEqual(scale, flameShadow.transform.localScale);
		Assert.True(flameShadow.transform.localScale.x >= 1f);
		Assert.True(embers.renderer.material.color.r >= 0.5f);
		Host.StartScene("CampSite3");
		Host.Step();
		Assert.Equal("Exit 3", signExit.text);
		Assert.True(campSign.activeSelf);
		Assert.False(citySign.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TutorialSuppliesAreHiddenOnceTakenAndSaved()
	{
		PlayerInfo.FirstPlayWithName = false;
		StartAt("CampSite1", 1);
		Assert.True(camp1Supplies.activeSelf);
		Tap(medsSupply);
		Assert.True(Host.RunUntil(() => PlayerInfo.GotTutorialMeds, 10f));
		Assert.Equal(1, PlayerInfo.CampMedsHeld);
		Tap(ashButton);
		Assert.Empty(Host.exceptions);
		Host.Restart();
		StartAt("CampSite1", 1);
		// The meds taken were saved, so after a restart that single supply stays hidden while the
		// rest of the camp 1 supplies still show.
		Assert.False(medsSupply.activeSelf);
		Assert.True(camp1Supplies.activeSelf);
		PlayerInfo.FirstPlayWithName = true;
		Host.StartScene("CampSite1");
		Host.Step();
		// With FirstPlayWithName set, the whole Camp1Supplies object is hidden.
		Assert.False(camp1Supplies.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void PackHoldsNineAndEmptyStockOrPackRefusesTheTap()
	{
		StartAt("CampSite3", 3);
		PlayerInfo.CampFoodHeld = 12;
		OpenPack();
		for (int i = 0; i < 10; i++)
			Tap(campFood);
		Tap(packParts);
		// Ten taps from 12 stop at 9 carried, leaving 3 in camp, because the tenth is refused. The
		// parts tap on the pack is refused with 0 parts carried.
		Assert.Equal(new[] { 9, 3, 0, 0 }, new[] { PlayerInfo.FoodHeld, PlayerInfo.CampFoodHeld, PlayerInfo.PartsHeld, PlayerInfo.CampPartsHeld });
		Tap(packFood);
		// One item goes back from the pack: 9-1 = 8 carried and 3+1 = 4 in camp.
		Assert.Equal(new[] { 8, 4 }, new[] { PlayerInfo.FoodHeld, PlayerInfo.CampFoodHeld });
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ACounterHiddenInTheFrameOfItsTapWobblesAgainOnceShown()
	{
		StartAt("CampSite3", 3);
		PlayerInfo.FoodHeld = 2;
		OpenPack();
		Vector3 rest = packFood.transform.localScale;
		Host.Press(ScreenOf(packFood.transform.position));
		Host.Step();
		// Hides the pack in the same frame as the press, then releases while it is hidden.
		packModel.SetActive(false);
		Host.Release();
		Host.Step();
		packModel.SetActive(true);
		Tap(packFood);
		Host.Step();
		// FoodHeld goes from 2 to 0, so the release made while hidden counted as well as the later
		// tap.
		Assert.Equal(0, PlayerInfo.FoodHeld);
		Assert.NotEqual(rest, packFood.transform.localScale);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void FirstArrivalAtCampOneSaysHesDeadJimShowsTheTruckAndIsSaved()
	{
		StartAt("CollectionLevel_Forest", 1);
		GameSkeleton.LoadScene("CampSite");
		Assert.True(Host.RunUntil(() => PlayerDialogLine() == "He is gone... I have to keep going on my own now.", 15f));
		TapAway();
		Assert.True(Host.RunUntil(() => PlayerDialogLine() == "Ash gave me the keys to his truck.  I hope it works!", 6f));
		// The camera rig moves onto the truck while the second line shows, then returns near the
		// player once the gatekeeper is idle.
		Assert.True(Vector3.Distance(cameraRig.transform.position, playerTruck.transform.position) < 0.1f);
		TapAway();
		Assert.True(Host.RunUntil(() => gatekeeper.state == Gatekeeper.State.IdleCamp, 6f));
		Assert.True(Vector3.Distance(cameraRig.transform.position, player.transform.position) < 0.5f);
		Assert.Empty(Host.exceptions);
		Host.Restart();
		// The completed arrival is still set after a restart.
		Assert.True(PlayerInfo.Camp1Completed);
	}

	[Fact]
	public void ACheckBoxInARadioGroupUnchecksTheOthers()
	{
		StartGame();
		Tap(checkBoxes[0].gameObject);
		// Box 0 and box 1 share the radio group, so checking box 1 unchecks box 0. Box 2 stands
		// alone and is unaffected.
		Tap(checkBoxes[1].gameObject);
		Tap(checkBoxes[2].gameObject);
		Assert.Equal(new[] { false, true, true }, System.Array.ConvertAll(checkBoxes, b => b.Checked));
		Assert.Equal(new[] { false, true, true }, System.Array.ConvertAll(checkBoxes, b => b.CheckMark.activeSelf));
		Tap(checkBoxes[1].gameObject);
		// Tapping the checked box 1 again unchecks it, leaving only box 2 checked.
		Assert.Equal(new[] { false, false, true }, System.Array.ConvertAll(checkBoxes, b => b.Checked));
	}

	static string PlayerDialogLine() { return Shown(Object.FindObjectOfType<PlayerDialog>()); }
}
