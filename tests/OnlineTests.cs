/*
 * Plays an online game in which player 1's picks are logged as sent to the game server and the
 * opponent's picks arrive as remote commands, until blue completes a column and analytics records
 * the win.
 */
using UnityEngine;
using Xunit;

public class OnlineTests
{
	[Fact]
	public void picksGoThroughTheGameServerUntilThreeInARow ()
	{
		Play.startGame ("onlinePlayer");
		Assert.True (Play.logged ("GameServer: joined a game"));
		Example.run ("p1 1");
		Assert.True (Play.logged ("GameServer: sent pick 1"));
		Assert.False (Host.responds (Play.numberButton (1, 2)));
		Assert.False (Host.responds (Play.numberButton (2, 2)));

		// The remote 1 answers player 1's 1, claiming cell 1 for player 2 and enabling player 1's
		// buttons again.
		Example.run ("remote 1");
		Assert.Equal (2, Play.owner (1));
		Assert.True (Host.responds (Play.numberButton (1, 2)));

		// Blue claims 2, 8 and 16, a column.
		foreach (string command in new [] { "p1 2", "remote 2", "p1 4", "remote 8", "p1 2" }) {
			Example.run (command);
		}
		Assert.Equal ("You won", Play.text ("PopupTitle"));
		Assert.True (Play.logged ("Analytics: Game Ended / Game Won / onlinePlayer Game Won / 1"));
	}
}
