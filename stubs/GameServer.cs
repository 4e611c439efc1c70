// Stand-in for the online game server: a relay. The local player's picks go out through it (logged);
// the opponent's picks come in through it, delivered by its other side (the host), never made up.
using System;
using UnityEngine;

public static class GameServer
{
	private static Action<int> opponentMoveReceived;

	/** Joins a game; each pick of the opponent is handed to the given callback */
	public static void join (Action<int> onOpponentMove)
	{
		opponentMoveReceived = onOpponentMove;
		Debug.Log ("GameServer: joined a game");
	}

	public static void sendMove (int move)
	{
		Debug.Log ("GameServer: sent pick " + move);
	}

	/** The other side: the opponent's pick arrives */
	public static void deliverOpponentMove (int move)
	{
		Debug.Log ("GameServer: received pick " + move);
		if (opponentMoveReceived != null) {
			opponentMoveReceived (move);
		}
	}
}
