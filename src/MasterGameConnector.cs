/*
 * Draws a centered IMGUI window that walks the player through hosting or finding a game with
 * Unity's legacy networking and master server, then loads a scene once connected.
 * currentScreenState picks both the window size and, through SendMessage, which Draw method fills
 * the window, so each Draw method's name must match a ScreenState name. The buttons change the
 * state, while Unity's network callbacks set the connected flag that the Setup screen waits on.
 * Once Ready is reached no window is drawn at all.
 */
using UnityEngine;

public class MasterGameConnector : MonoBehaviour {

	private enum ScreenState { Start, Create, Find, Setup, Ready }
	
	private ScreenState currentScreenState;
	private Vector2 serverScroll = Vector2.zero;
	private string serverNameField;
	public int port = 31337;
	public string gameTypeName = "change this name";
	public string serverDefaultName = "some server";
	public string readyScene = "sceneName";
	
	private bool connected;
	/// <summary>
	/// Indexed by (int)ScreenState, so the order must match the enum: Start, Create, Find, Setup.
	/// Ready has no entry, which is why OnGUI returns before indexing.
	/// </summary>
	private Vector2[] windowSizes = { new Vector2(150, 75),  // start
	                                  new Vector2(200, 120),// create
	                                  new Vector2(200, 300),// find
	                                  new Vector2(200, 75) };// setup
	/// <summary>
	/// Centers a rect of the given size on screen; a 200x300 window on an 800x600 screen starts at
	/// (300, 150).
	/// </summary>
	private Rect GetCenteredRect(Vector2 size) {
		return new Rect(Screen.width * 0.5f - size.x * 0.5f,
		                Screen.height * 0.5f - size.y * 0.5f,
		                size.x, size.y);
	}
	
	void Start() {
		serverNameField = serverDefaultName;
	}
	
	void OnDisconnectedFromServer() {
		currentScreenState = ScreenState.Start;
		connected = false;
	}
	void OnServerInitialized() {
		connected = true;
	}
	
	void OnConnectedToServer() {
		connected = true;
	}
	
	void OnGUI() {
		if (currentScreenState == ScreenState.Ready)
			return;
		
		GUI.Window(GetHashCode(), 
		           GetCenteredRect(windowSizes[(int)currentScreenState]), 
		           DrawWindow,
		           currentScreenState.ToString());
	}
	
	void DrawWindow(int id) {
		SendMessage("Draw" + currentScreenState, SendMessageOptions.DontRequireReceiver);
	}
	
	void DrawStart() {
		if (GUILayout.Button("Create Server")) {
			currentScreenState = ScreenState.Create;
		}
		if (GUILayout.Button("Find Server")) {
			currentScreenState = ScreenState.Find;
			MasterServer.RequestHostList(gameTypeName);
		}
	}
	
	void DrawCreate() {
		serverNameField = GUILayout.TextField(serverNameField);
		
		if (GUILayout.Button("Create")) {
			// Allows up to 32 connections on the configured port, with the NAT flag set to true.
			Network.InitializeServer(32, port, true);
			MasterServer.RegisterHost(gameTypeName, serverNameField);
			serverNameField = serverDefaultName;
			currentScreenState = ScreenState.Setup;
		}
		if (GUILayout.Button("Back")) {
			currentScreenState = ScreenState.Start;
		}
	}
	
	void DrawFind() {
		serverScroll = GUILayout.BeginScrollView(serverScroll, GUI.skin.box);
		
		HostData[] data = MasterServer.PollHostList();
		foreach (var d in data) {
			if (GUILayout.Button(d.gameName)) {
				Network.Connect(d);
				currentScreenState = ScreenState.Setup;
			}
		}
		
		GUILayout.EndScrollView();
		
		if (GUILayout.Button("Back")) {
			currentScreenState = ScreenState.Start;
		}
	}
	
	void DrawSetup() {
		GUILayout.FlexibleSpace();
		if (connected) {
			if (GUILayout.Button("Ready")) {
				currentScreenState = ScreenState.Ready;
				Application.LoadLevel(readyScene);
			}
		} else {
			GUILayout.Label("Connecting...");
		}
		
		if (GUILayout.Button("Cancel")) {
			connected = false;
			Network.Disconnect();
			currentScreenState = ScreenState.Start;
		}
	}
}
