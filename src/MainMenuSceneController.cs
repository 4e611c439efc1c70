/*
 * Sizes and places the main menu's top bar, advert strip and navigation panel from the screen
 * size, and recomputes them only when the width-to-height ratio changes. Awake caches the MainMenu
 * component from the object named MenuController. Start clears the stored ratio, so the first
 * Update lays the menu out. checkScreenSize places the panels, calls initHeaderButtons for the
 * top-bar buttons, and stacks the navigation children. The ratio and cached MainMenu are static
 * and shared by all instances.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuSceneController : MonoBehaviour {
    public GameObject panelMenuTop;
    public GameObject panelMenuNav;
    public GameObject panelMenuAdvert;
    /// <summary>
    /// Last ratio laid out for. Zero means nothing has been laid out yet, since any real screen
    /// ratio is positive.
    /// </summary>
    private static float screenRatio;
    private static MainMenu mainMenu = null;

    void Awake() {
        mainMenu = GameObject.Find("MenuController").GetComponent<MainMenu>();
    }

    // Use this for initialization
    void Start() {
        screenRatio = 0;
    }
    
    // Update is called once per frame
    void Update() {
        checkScreenSize();
    }
    public void initHeaderButtons() {
        Transform header = GameObject.Find("TopButtons").transform;

        float h = header.GetComponent<RectTransform>().sizeDelta.y;
        float full_width = header.GetComponent<RectTransform>().sizeDelta.x;
        int ind = 1;
        foreach (Transform child in header) {
            if(child.gameObject.activeSelf) {
                child.GetComponent<RectTransform>().sizeDelta = new Vector2(h, h);

                // Active buttons go right to left, each one (h + 20) further left than the one
                // before. With h = 100, the first center sits 70 left of the header's right edge
                // and the second sits 190 left of it.
                child.GetComponent<RectTransform>().position = new Vector3(header.position.x + full_width / 2 - (h + 20f) * ind + h / 2, header.position.y - 10f);
                ind++;
            }
        }
		
		// On screens 960 pixels tall or less, the level badge shrinks to 140 square, its tag is
		// hidden and its display is inset 20 on each side.
		if (Screen.height <= 960) {
			GameObject refLevelToExp = GameObject.Find ("LevelProgressBar");
			refLevelToExp.GetComponent<RectTransform> ().sizeDelta = new Vector2 (140, 140);
			refLevelToExp.GetComponent<RectTransform> ().offsetMax = new Vector2 (0, 0);
			foreach (Transform child in refLevelToExp.transform) {
				if (child.name == "LevelTag") {
					child.gameObject.SetActive (false);
				}
				if (child.name == "LevelDisplay") {
					child.GetComponent<RectTransform> ().offsetMin = new Vector2 (20, 20);
					child.GetComponent<RectTransform> ().offsetMax = new Vector2 (-20, -20);
				}
			}
		}
	}

    void checkScreenSize() {
        // Screen.width is cast to float first, because integer division would truncate 1080/1920
        // to 0.
        float ratio = (float)Screen.width / Screen.height;
        if (ratio != screenRatio)
        {
            screenRatio = ratio;
            
            float width = Screen.width;
            float height = Screen.height;

            float space = 10;

            float header_w = width;
            // Portrait defaults: header height is width/7.2, advert height is advert width/5, and
            // the nav panel takes the height that remains after four gaps.
            float header_h = header_w / 7.2f;

            float advert_w = width - space * 2;
            float advert_h = advert_w / 5;

            float nav_w = Screen.width - space * 2;
            float nav_h = Screen.height - header_h - advert_h - space * 4;

            // Wide screens get a slimmer header and advert, and no gaps are taken from the nav
            // height. For 1920x1080 (ratio about 1.78), the header is 192, the advert about 213
            // and the nav about 675.
            if (width / height > 1.7f)
            {
                header_h = header_w / 10;

                advert_h = width / 9;

                nav_h = Screen.height - header_h - advert_h;
            }
            else if (width / height > 1.3f)
            {
                // Ratios above 1.3 and up to 1.7 use width/12 for the header and width/10 for the
                // advert.
                header_h = header_w / 12;

                advert_h = width / 10;

                nav_h = Screen.height - header_h - advert_h;
            }
            float half_w = width / 2;
            
            //設定TopBar
            panelMenuTop.GetComponent<RectTransform>().sizeDelta = new Vector2(header_w, header_h);
            panelMenuTop.transform.localPosition = new Vector3(0,0);
            panelMenuTop.transform.position = new Vector3(half_w, height - header_h/2 - space * 3);
            panelMenuTop.transform.GetChild(1).GetComponent<RectTransform>().sizeDelta = new Vector2(header_w / 2, header_h - 40);
            // Buttons are rearranged on each ratio change so they follow the new header height.
            initHeaderButtons();

            //設定Advert
            panelMenuAdvert.GetComponent<RectTransform>().sizeDelta = new Vector2(advert_w, advert_h);
            panelMenuAdvert.transform.localPosition = new Vector3(0, 0);
            // The advert is pinned near the bottom, with its lower edge one gap above the screen
            // edge.
            panelMenuAdvert.transform.position = new Vector3(half_w, advert_h / 2 + space);

            //設定導航條
            panelMenuNav.GetComponent<RectTransform>().sizeDelta = new Vector2(nav_w, nav_h);
            panelMenuNav.transform.localPosition = new Vector3(0, 0);
            // The nav panel hangs just under the header, two gaps below the header's bottom edge.
            panelMenuNav.transform.position = new Vector3(half_w, height - header_h - space * 2 - nav_h / 2);

            // This is an exact float comparison, so only ratios that round to 0.6f, such as
            // 1080x1800, adjust the online-users counter.
            if (width / height == 0.6f)
            {
                GameObject refPanelOnlineUsers = mainMenu.panelOnlineUsersCounter;
                if (refPanelOnlineUsers != null)
                {
                    refPanelOnlineUsers.transform.GetComponent<RectTransform>().offsetMin = new Vector2(refPanelOnlineUsers.transform.GetComponent<RectTransform>().offsetMin.x / 2, -25);
                    refPanelOnlineUsers.transform.GetComponent<RectTransform>().offsetMax = new Vector2(refPanelOnlineUsers.transform.GetComponent<RectTransform>().offsetMax.x / 2, 0);

                    refPanelOnlineUsers.transform.GetChild(0).transform.GetComponent<RectTransform>().offsetMin = new Vector2(5, 0);
                    refPanelOnlineUsers.transform.GetChild(0).transform.GetComponent<RectTransform>().offsetMax = new Vector2(5, 0);
                }
            }

            int ind = 1;
            // ind advances by 2, so rows fill every other ninth of the panel and skip the top one.
            // With nav_h 900, rows are 100 high and the first two centers sit 300 and 100 above
            // the panel center.
            float row_h = nav_h / 9;
            // GetComponentInChildren returns the panel's own RectTransform first, so the loop
            // walks its direct children.
            foreach (RectTransform child in panelMenuNav.gameObject.GetComponentInChildren<RectTransform>()) {
                child.sizeDelta = new Vector2(nav_w / 3 * 2, row_h);
                child.localPosition = new Vector3(0, nav_h / 2 - row_h / 2 - row_h * ind);
                ind = ind + 2;
            }
        }
    }
}
