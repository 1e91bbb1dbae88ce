// Scene builders for the menu tests: the objects the main menu, name entry, game-over, ending and
// lobby scenes hold, with the skeleton carrying the music player as the game keeps it.
using UnityEngine;
using Object = UnityEngine.Object;

public abstract class MenuTest : GameTest
{
	/// <summary>
	/// Layer 8 holds every tappable object; the scene camera's touch repeater picks only this
	/// layer, mask 1 &lt;&lt; 8 = 256.
	/// </summary>
	protected const int ButtonLayer = 8;
	/// <summary>
	/// Loaded once and shared by the Ending scene builder and by the tests that read its rows.
	/// </summary>
	protected static readonly TextAsset EndGameSheet = Data("EndGame.tsv");

	/// <summary>
	/// Registers the skeleton and the four menu scene builders with Host, so any test in a subclass
	/// can load them by name.
	/// </summary>
	protected MenuTest()
	{
		Host.AddScene("SkeletonScene", () =>
		{
			GameObject go = new GameObject("GameSkeleton");
			go.AddComponent<GameSkeleton>().ExitSignsData = Sheet;
			GameObject music = new GameObject("MusicPlayer");
			music.transform.parent = go.transform;
			music.AddComponent<AudioSource>();
			MusicPlayer player = music.AddComponent<MusicPlayer>();
			// The test timings depend on these clip lengths: MenuBase runs 5 seconds before
			// MenuLoop takes over, and Tombstone runs 4 seconds before Storyline.
			player.MenuBase = Host.MakeAudioClip("MenuBase", 5f);
			player.MenuLoop = Host.MakeAudioClip("MenuLoop", 20f);
			player.CollectionLevel1Forest = Host.MakeAudioClip("CollectionLevel1Forest", 60f);
			player.CollectionLevel2City = Host.MakeAudioClip("CollectionLevel2City", 60f);
			player.CollectionLevel3Desert = Host.MakeAudioClip("CollectionLevel3Desert", 60f);
			player.CampingLevel1Forest = Host.MakeAudioClip("CampingLevel1Forest", 60f);
			player.CampingLevel2Desert = Host.MakeAudioClip("CampingLevel2Desert", 60f);
			player.CampingLevel3City = Host.MakeAudioClip("CampingLevel3City", 60f);
			player.DrivingLevel1 = Host.MakeAudioClip("DrivingLevel1", 60f);
			player.DrivingLevel2 = Host.MakeAudioClip("DrivingLevel2", 60f);
			player.Tombstone = Host.MakeAudioClip("Tombstone", 4f);
			player.Storyline = Host.MakeAudioClip("Storyline", 60f);
			player.Winning = Host.MakeAudioClip("Winning", 60f);
		});
		Host.AddScene("MainMenuScene", MainMenu);
		Host.AddScene("NewGameScene", NewGame);
		Host.AddScene("FailureScene", Failure);
		Host.AddScene("DrivingLevel_EndGame", Ending);
	}

	/// <summary>
	/// Returns null when no MusicPlayer exists in the loaded scenes.
	/// </summary>
	protected static MusicPlayer Music { get { return Object.FindObjectOfType<MusicPlayer>(); } }

	/// <summary>The player's finger on an object: a tap at the point the scene's camera shows it.</summary>
	protected static void TapOn(GameObject go)
	{
		// Projects the object's position through Camera.main. A scene therefore needs a camera
		// tagged MainCamera, and the object must sit inside that camera's view.
		Host.Tap(Camera.main.WorldToScreenPoint(go.transform.position));
	}

	protected static GameObject Find(string name) { return GameObject.Find(name); }

	static Camera SceneCamera()
	{
		// The MainCamera tag makes this camera Camera.main for TapOn and the touch code.
		GameObject go = new GameObject("Main Camera");
		go.tag = "MainCamera";
		Camera cam = go.AddComponent<Camera>();
		go.AddComponent<AudioListener>();
		go.AddComponent<solriniaTouchRepeater>().PickableLayer = 1 << ButtonLayer;
		return cam;
	}

	static GameObject Node(string name, float x, float y, float z) { return Obj(name, new Vector3(x, y, z)); }

	/// <summary>A tappable object: a collider on the pickable layer, ten units in front of the view.</summary>
	static GameObject Button(string name, float x, float y)
	{
		// Ten units ahead of a camera at the origin looking along +z. The 2 by 1 box is thin in
		// depth.
		GameObject go = Node(name, x, y, 10f);
		Box(go, new Vector3(2f, 1f, 0.2f), ButtonLayer);
		return go;
	}

	static UILabel Label(string name)
	{
		return new GameObject(name).AddComponent<UILabel>();
	}

	static void MainMenu()
	{
		BuildTouch();
		BuildHud();
		// The pan starts at StartNode (0, 20, 0) and settles at EndNode, the origin. AboutNode and
		// GraveyardNode lie 40 units to either side, where the About and Graveyard back buttons
		// sit.
		MainMenuCameraPan pan = SceneCamera().gameObject.AddComponent<MainMenuCameraPan>();
		pan.startNode = Node("StartNode", 0f, 20f, 0f).transform;
		pan.endNode = Node("EndNode", 0f, 0f, 0f).transform;
		pan.aboutNode = Node("AboutNode", 40f, 0f, 0f).transform;
		pan.graveyardNode = Node("GraveyardNode", -40f, 0f, 0f).transform;

		// The New Game sign takes taps on its board, a child collider that passes them up.
		GameObject sign = Node("NewGameSign", -3f, 0f, 10f);
		// The sign has no collider of its own. The board's On_SimpleTapParent passes taps up, so
		// ButtonTapResponse punches the sign and leaves the board's scale alone.
		sign.AddComponent<NewGameButton>();
		ButtonTapResponse punch = sign.AddComponent<ButtonTapResponse>();
		punch.positiveTappedSound = Host.MakeAudioClip("Tapped", 0.3f);
		GameObject board = Button("Board", -3f, 0f);
		board.transform.parent = sign.transform;
		board.AddComponent<On_SimpleTapParent>();

		GameObject cont = Button("ContinueButton", 3f, 0f);
		cont.AddComponent<ContinueButton>();
		cont.AddComponent<ContinueSign>();

		// Credits scroll from y = -5 to y = 5 over 10 seconds, one unit a second.
		MoveBetweenTwo scroller = Node("CreditsScroller", 40f, -5f, 10f).AddComponent<MoveBetweenTwo>();
		scroller.PositionA = new Vector3(40f, -5f, 10f);
		scroller.PositionB = new Vector3(40f, 5f, 10f);
		scroller.time = 10f;
		AboutButton about = Button("AboutButton", 0f, -3f).AddComponent<AboutButton>();
		about.cam = pan;
		about.CreditsScroller = scroller.gameObject;
		Button("AboutBack", 40f, -4f).AddComponent<AboutMenuBttn>().cam = pan;
		Button("GraveyardButton", 0f, 3f).AddComponent<GraveyardButton>().cam = pan;
		Button("GraveyardBack", -40f, -4f).AddComponent<AboutMenuBttn>().cam = pan;

		// The reset button holds the continue button and hides it when the save is wiped.
		HackyPlayerResetScript reset = Button("ResetButton", -5f, 4f).AddComponent<HackyPlayerResetScript>();
		reset.ContinueButton = cont;
		reset.triggeredSound = Host.MakeAudioClip("Reset", 0.5f);
	}

	static void NewGame()
	{
		BuildTouch();
		BuildHud();
		SceneCamera();
		GameObject cover = Node("ImNewCover", 0f, -3f, 9f);
		NameInput input = new GameObject("NameInput").AddComponent<NameInput>();
		input.nameLabel = Label("NameLabel");
		input.imNewCover = cover;
		Button("ImNewButton", 0f, -3f).AddComponent<imNewTouch>().imNewCover = cover;
	}

	static void Failure()
	{
		// The touch object is kept so the tap catcher can be added to its receivers below.
		solriniaTouch touch = BuildTouch();
		SceneCamera();
		new GameObject("HighScores").AddComponent<HighScores>();
		RotateBetweenTwo headStone = Node("HeadStone", 0f, 0f, 10f).AddComponent<RotateBetweenTwo>();
		headStone.RotationA = new Vector3(90f, 0f, 0f);
		headStone.RotationB = Vector3.zero;
		// The headstone starts tipped 90 degrees about x and turns upright over one second.
		headStone.transform.localRotation = Quaternion.Euler(headStone.RotationA);
		headStone.time = 1f;
		FailureScreen screen = new GameObject("FailureScreen").AddComponent<FailureScreen>();
		screen.HeadStone = headStone.gameObject;
		screen.nameText = Label("NameText");
		screen.demiseText = Label("DemiseText");
		screen.survivalTimeText = Label("SurvivalTimeText");
		screen.statName = Label("StatName");
		screen.statValue = Label("StatValue");
		// The stat labels start inactive; the failure screen brings them in after the epitaph.
		screen.statName.gameObject.SetActive(false);
		screen.statValue.gameObject.SetActive(false);
		// Taps on the screen reach the failure screen through a forwarder.
		GameObject tapCatcher = new GameObject("TapCatcher");
		tapCatcher.AddComponent<solriniaTouchForwarder>().ForwardTarget = screen.gameObject;
		touch.receiverObjects.Add(tapCatcher);
	}

	/// <summary>The ending's part of the final driving scene: the truck, the overlay, the epilogue and the credits.</summary>
	static void Ending()
	{
		BuildTouch();
		BuildHud();
		SceneCamera();
		Node("TruckTarget", 0f, 0f, 20f);
		GameObject truck = Node("Truck", 0f, 0f, 0f);
		// A kinematic body keeps physics from moving the truck.
		truck.AddComponent<Rigidbody>().isKinematic = true;
		truck.AddComponent<ConfigurableJoint>();
		TruckLocomotion loco = truck.AddComponent<TruckLocomotion>();
		GameObject body = Node("Body", 0f, 0f, 0f);
		body.transform.parent = truck.transform;
		body.AddComponent<MeshRenderer>();
		loco.MainTX = body.transform;
		loco.truckRig = body;
		loco.miscSoundSource = truck.AddComponent<AudioSource>();
		loco.startSound = Host.MakeAudioClip("Ignition", 1f);
		TruckAudioController sound = truck.AddComponent<TruckAudioController>();
		sound.slowLoop = Node("SlowLoop", 0f, 0f, 0f).AddComponent<AudioSource>();
		sound.slowLoop.clip = Host.MakeAudioClip("EngineSlow", 2f);
		sound.fastLoop = Node("FastLoop", 0f, 0f, 0f).AddComponent<AudioSource>();
		sound.fastLoop.clip = Host.MakeAudioClip("EngineFast", 2f);
		loco.truckAudioController = sound;

		EndGameScripting ending = new GameObject("EndGameScripting").AddComponent<EndGameScripting>();
		// EndGameScripting picks its epilogue from the rows of this sheet.
		ending.EndGameData = EndGameSheet;
		MoveBetweenTwo icon = Node("PlayerIcon", -5f, -4f, 10f).AddComponent<MoveBetweenTwo>();
		icon.PositionA = icon.transform.position;
		icon.PositionB = new Vector3(5f, -4f, 10f);
		// The icon crosses ten units in 60 seconds.
		icon.time = 60f;
		ending.playerIcon = icon.gameObject;
		GameObject credits = Button("Credits", 0f, 0f);
		credits.AddComponent<endGameCancelCredits>();
		// Credits and backer credits start inactive; the ending switches them on after the
		// epilogue.
		credits.SetActive(false);
		ending.credits = credits;
		MoveBetweenTwo backers = Node("BackerCredits", 0f, -6f, 10f).AddComponent<MoveBetweenTwo>();
		backers.PositionA = backers.transform.position;
		backers.PositionB = new Vector3(0f, 6f, 10f);
		backers.time = 60f;
		backers.gameObject.SetActive(false);
		ending.backerCredits = backers.gameObject;
	}

	/// <summary>A lobby scene: the connector alone, as the network template's scene holds it.</summary>
	protected static MasterGameConnector Lobby(string readyScene)
	{
		MasterGameConnector lobby = new GameObject("Lobby").AddComponent<MasterGameConnector>();
		lobby.gameTypeName = "SelroraCoop";
		lobby.serverDefaultName = "Selrora's game";
		// Pressing the Ready button in the lobby GUI loads this scene.
		lobby.readyScene = readyScene;
		return lobby;
	}
}
