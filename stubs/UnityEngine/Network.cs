// Stand-in for Unity's legacy networking: Network, MasterServer, HostData and their enums (Unity is
// not on these machines). All in this process: the master server is a list of the hosts
// registered here, a game server is this process taking the server's part, and connecting to a
// listed host always gets through. Scripts get the usual messages (OnServerInitialized,
// OnConnectedToServer, OnFailedToConnect, OnDisconnectedFromServer) at once.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum NetworkConnectionError { NoError = 0, ConnectionFailed = 15 }
	public enum NetworkDisconnection { Disconnected = 19 }

	/// <summary>A game listed on the master server.</summary>
	public class HostData
	{
		public string gameType;
		public string gameName;
		internal int port;
	}

	public static class Network
	{
		enum Peer { Disconnected, Server, Client }

		static Peer peer;
		internal static int serverPort;

		/// <summary>Makes this process the game server; scripts get OnServerInitialized.</summary>
		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
		{
			peer = Peer.Server;
			serverPort = listenPort;
			Engine.Broadcast("OnServerInitialized", null, false);
			return NetworkConnectionError.NoError;
		}

		internal static bool isServer { get { return peer == Peer.Server; } }

		/// <summary>Joins a host the master server lists; scripts get OnConnectedToServer, or OnFailedToConnect if it is no longer listed.</summary>
		public static NetworkConnectionError Connect(HostData host)
		{
			if (!MasterServer.hosts.Contains(host))
			{
				Engine.Broadcast("OnFailedToConnect", NetworkConnectionError.ConnectionFailed, true);
				return NetworkConnectionError.ConnectionFailed;
			}
			peer = Peer.Client;
			Engine.Broadcast("OnConnectedToServer", null, false);
			return NetworkConnectionError.NoError;
		}

		/// <summary>Leaves the game, or shuts the server down (its games leave the master server's list); scripts get OnDisconnectedFromServer.</summary>
		public static void Disconnect()
		{
			if (peer == Peer.Disconnected)
				return;
			if (peer == Peer.Server)
				MasterServer.hosts.RemoveAll(h => h.port == serverPort);
			peer = Peer.Disconnected;
			Engine.Broadcast("OnDisconnectedFromServer", NetworkDisconnection.Disconnected, true);
		}
	}

	public static class MasterServer
	{
		internal static List<HostData> hosts = new List<HostData>();
		static HostData[] received = new HostData[0];

		/// <summary>Lists this process's server under a game type and name; registering again renames it.</summary>
		public static void RegisterHost(string gameTypeName, string gameName)
		{
			if (!Network.isServer)
			{
				Debug.LogError("It's not possible to register a host until it is running.");
				return;
			}
			HostData mine = hosts.FirstOrDefault(h => h.port == Network.serverPort);
			if (mine == null)
			{
				mine = new HostData();
				mine.port = Network.serverPort;
				hosts.Add(mine);
			}
			mine.gameType = gameTypeName;
			mine.gameName = gameName;
		}

		/// <summary>Asks for the hosts of a game type; PollHostList gives them from now on.</summary>
		public static void RequestHostList(string gameTypeName)
		{
			received = hosts.Where(h => h.gameType == gameTypeName).ToArray();
		}

		/// <summary>The hosts the last request received.</summary>
		public static HostData[] PollHostList() { return (HostData[])received.Clone(); }
	}
}
