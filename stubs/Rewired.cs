// Stand-in for Rewired (controller input): each player's buttons are device state the host sets with SetButton;
// a held button reports how long it has been held, in game time.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
	public class Player
	{
		readonly Dictionary<string, float> pressedAt = new Dictionary<string, float>();

		public int id { get; private set; }

		internal Player(int id)
		{
			this.id = id;
		}

		// Host side: press (true) or release (false) the button of an action.
		public void SetButton(string actionName, bool held)
		{
			if (!held)
				pressedAt.Remove(actionName);
			else if (!pressedAt.ContainsKey(actionName))
				pressedAt[actionName] = Time.time;
		}

		public bool GetButton(string actionName)
		{
			return pressedAt.ContainsKey(actionName);
		}

		// Seconds held; 0 when not held. A button pressed at this very moment is held, so it is not 0 either.
		public double GetButtonTimePressed(string actionName)
		{
			float since;
			if (!pressedAt.TryGetValue(actionName, out since))
				return 0;
			double held = Time.time - since;
			return held > 0 ? held : double.Epsilon;
		}
	}

	public static class ReInput
	{
		public class PlayerHelper
		{
			readonly Dictionary<int, Player> byId = new Dictionary<int, Player>();

			public Player GetPlayer(int playerId)
			{
				Player p;
				if (!byId.TryGetValue(playerId, out p))
				{
					p = new Player(playerId);
					byId[playerId] = p;
				}
				return p;
			}
		}

		public static readonly PlayerHelper players = new PlayerHelper();
	}
}
