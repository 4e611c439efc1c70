/*
 * Checks scene changes: PreLoader's loadMenu reaching the main menu after one frame, the banner
 * advert following menu visits, and the online users panel's offsets on a 480 × 800 screen.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class JoinTests
{
	[Fact]
	public void loadMenuOpensTheMainMenu ()
	{
		Play.firstStart ();
		GameObject.Find ("PreLoader").GetComponent<PreLoader> ().loadMenu ();
		Host.runFrames (1);
		Assert.Equal ("MainMenu", Play.scene ());
	}

	[Fact]
	public void theBannerShowsOnTheMenuOnly ()
	{
		Play.startAtMenu ();
		Example.run ("click multiPlayer");
		Example.run ("escape");
		string[] banner = Host.log.Where (l => l.StartsWith ("Ads: banner")).ToArray ();
		// The banner shows on the menu, hides on entering a game, and shows again after escape.
		Assert.Equal (new [] { "Ads: banner unexpected_platform shown", "Ads: banner unexpected_platform hidden", "Ads: banner unexpected_platform shown" }, banner);
	}

	[Fact]
	public void theOnlineUsersPanelIsLaidOutAtTheRatioOf0_6 ()
	{
		Play.startAtMenu ();
		Example.run ("screen 480 800");
		RectTransform panel = GameObject.Find ("PanelOnlineUsersCounter").GetComponent<RectTransform> ();
		Assert.Equal (new Vector2 (-100, -25), panel.offsetMin);
		Assert.Equal (new Vector2 (100, 0), panel.offsetMax);
	}
}
