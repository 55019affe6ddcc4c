// Stand-in for Photon PUN (classic): the game's multiplayer server, plain and in-process, with no network.
// Connecting succeeds at once; rooms live in this process; raised events are recorded in `SentEvents`.
using System;
using System.Collections.Generic;

// Named by the game's IPunObservable; nothing is streamed here.
public class PhotonStream
{
}

public struct PhotonMessageInfo
{
}

public enum CloudRegionCode { eu, us, asia, jp, none }

public class RaiseEventOptions
{
	public static readonly RaiseEventOptions Default = new RaiseEventOptions();
}

public class RoomOptions
{
	public byte MaxPlayers;
}

public class Room
{
	public string name { get; private set; }
	public int playerCount { get; internal set; }
	// 0 means no limit.
	public int maxPlayers { get; private set; }
	internal bool createdHere;

	internal Room(string name, int playerCount, int maxPlayers)
	{
		this.name = name;
		this.playerCount = playerCount;
		this.maxPlayers = maxPlayers;
	}
}

public static class PhotonNetwork
{
	public class SentEvent
	{
		public byte eventCode;
		public object content;
		public bool sendReliable;
		public RaiseEventOptions options;
		public string roomName;
	}

	public static readonly List<SentEvent> SentEvents = new List<SentEvent>();
	static readonly List<Room> rooms = new List<Room>();

	public static string playerName { get; set; }
	public static string gameVersion { get; private set; }
	public static bool connected { get; private set; }
	public static CloudRegionCode region { get; private set; }
	public static Room room { get; private set; }
	public static bool inRoom { get { return room != null; } }
	public static bool isMasterClient { get { return room != null && room.createdHere; } }
	static PhotonNetwork()
	{
		playerName = "";
		region = CloudRegionCode.none;
	}

	static Room AddRoom(string name, int playerCount, int maxPlayers)
	{
		Room r = new Room(name, playerCount, maxPlayers);
		rooms.Add(r);
		return r;
	}

	public static bool ConnectToRegion(CloudRegionCode region, string gameVersion)
	{
		if (connected)
			return false;
		PhotonNetwork.region = region;
		PhotonNetwork.gameVersion = gameVersion;
		connected = true;
		return true;
	}

	public static void Disconnect()
	{
		LeaveRoom();
		connected = false;
		region = CloudRegionCode.none;
	}

	public static bool CreateRoom(string roomName)
	{
		return CreateRoom(roomName, null);
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions)
	{
		if (!connected || room != null)
			return false;
		if (roomName == null)
			roomName = Guid.NewGuid().ToString();
		if (rooms.Exists(r => r.name == roomName))
			return false;
		Room created = AddRoom(roomName, 0, roomOptions == null ? 0 : roomOptions.MaxPlayers);
		created.createdHere = true;
		Enter(created);
		return true;
	}

	static void Enter(Room r)
	{
		r.playerCount++;
		room = r;
	}

	// An empty room closes.
	public static bool LeaveRoom()
	{
		if (room == null)
			return false;
		room.playerCount--;
		if (room.playerCount <= 0)
			rooms.Remove(room);
		room = null;
		return true;
	}

	public static bool RaiseEvent(byte eventCode, object content, bool sendReliable, RaiseEventOptions options)
	{
		if (room == null)
			return false;
		SentEvents.Add(new SentEvent { eventCode = eventCode, content = content, sendReliable = sendReliable, options = options, roomName = room.name });
		return true;
	}
}
