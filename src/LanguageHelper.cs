/*
 * Looks game texts up by key in one static English table shared by every instance;
 * getTranslatedString gives back the key itself when the table has no entry, so a missing text
 * shows as its key instead of failing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts, in English, by key.
/// </summary>
public class LanguageHelper : MonoBehaviour {
	private static Dictionary<string, string> english = new Dictionary<string, string> {
		{ "maingame_hint_available", "Available moves" },
		{ "maingame_hint_fatal", "Fatal moves" },
		{ "maingame_hint_auto", "Auto move" },
		{ "popup_return_menu_button", "Main menu" },
		{ "popup_restart_button", "Restart" },
		{ "popup_return_game_button", "Return to game" },
		{ "popup_return_menu_confirmation", "Return to the main menu?" },
		{ "popup_restart_confirmation", "Restart the game?" },
		{ "game_ended_draw", "Draw" },
		{ "game_ended_you_won", "You won" },
		{ "game_ended_you_lost", "You lost" },
		{ "game_ended_blue_won", "Blue won" },
		{ "game_ended_red_won", "Red won" },
		{ "tutorial_ended_you_won", "Tutorial completed: you are ready to play" },
		{ "tutorial_first_pick", "Pick any number from 1 to 9 to start" },
		{ "tutorial_opponent_turn", "Your opponent multiplies your pick by a number of theirs and claims the product" },
		{ "tutorial_claim_cell", "Now pick a number: its product with the opponent's pick claims that cell for you" },
		{ "tutorial_three_in_row", "Claim three cells in a row, across, down or diagonally, to win; the hints help" },
	};

	/**
	 * The English text for a key, or the key itself when there is none
	 */
	public string getTranslatedString (string key) {
		string text;
		// For example, game_ended_draw gives Draw and an unknown key comes back unchanged; a null
		// key throws from TryGetValue.
		return english.TryGetValue (key, out text) ? text : key;
	}
}
