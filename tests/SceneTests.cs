/*
 * Drives the game's scenes through the shared player with typed commands ("scene", "tap", "click",
 * "type", "wait") and then checks the resulting objects, textures, log output and stored settings.
 * Every test first loads a scene with Run, then reads state back through Get, Player.Find and
 * Hidden. Hidden treats a panel parked at local x of -10000 as closed. The tests share one player
 * and one settings database, so a value one test writes, such as a stored switch or the chosen
 * highlight area, is still there for the tests that run after it. Tests that depend on a setting
 * write it before loading or opening the panel that reads it.
 */
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Setup;

public class SceneTests
{
    /// <summary>
    /// The scene picker panel; row0 is the first group row the picker builds inside its scroll
    /// content.
    /// </summary>
    const string picker = "Canvas/scenePages";
    const string row0 = picker + "/mainScenes/content/auto_title_0";

    /// <summary>
    /// The fill saves the picture here. The tests check for the Unity .meta file beside it to see a
    /// save, and delete the png to detect that no new save happened.
    /// </summary>
    static string Output => Application.dataPath + "/Resources/rand__temp__text_localFile.png";

    [Fact]
    public void TapOnAWhiteAreaFillsItAndReloadsThePicture()
    {
        // A black line drawn across x 0 to 499 at y 300 splits the white picture into an upper and
        // a lower area. The pixel at (10, 10) is made fully transparent.
        Run("scene colorScene");
        Texture2D texture = Get<Image>("Canvas/picture").sprite.texture;
        for (int x = 0; x < 500; x++) texture.SetPixel(x, 300, new Color(0, 0, 0));
        texture.SetPixel(10, 10, new Color(1, 1, 1, 0));

        // The wait lets the saved picture be reloaded. The sprite then holds a different texture
        // object, which is why NotSame holds.
        Run("tap 100 600", "wait 0.1");
        Texture2D filled = Get<Image>("Canvas/picture").sprite.texture;
        Assert.NotSame(texture, filled);
        Assert.True(File.Exists(Output + ".meta"));
        // The tapped upper area, out to (0, 679), becomes transparent. The black line stays
        // opaque, and the lower area below the line stays opaque white.
        Assert.Equal(0, filled.GetPixel(100, 600).a);
        Assert.Equal(0, filled.GetPixel(0, 679).a);
        Assert.Equal(1, filled.GetPixel(100, 300).a);
        Assert.Equal(new Color(1, 1, 1), filled.GetPixel(100, 100));

        // A line, a transparent pixel, an area already filled or a point outside change nothing.
        File.Delete(Output);
        // Tapping, in order, the line, the transparent pixel, the area just filled and a point at
        // x 600 produces no new file.
        Run("tap 100 300", "tap 10 10", "tap 100 600", "tap 600 100", "wait 0.1");
        Assert.False(File.Exists(Output));

        // The lower area was untouched by the earlier taps, so it can still be filled.
        Run("tap 100 100", "wait 0.1");
        Assert.Equal(0, Get<Image>("Canvas/picture").sprite.texture.GetPixel(100, 100).a);
    }

    [Fact]
    public void RadarSweepsUpTo180AndBack()
    {
        Run("scene colorScene");
        Material material = Get<MeshRenderer>("Canvas/radar").material;
        // The angle moves one degree per frame between 30 and 180. After loading it reads 31, and
        // 149 frames bring it to 180. The next frame turns it down to 179, 149 more reach 30, and
        // one more turns it back up to 31.
        Assert.Equal(31, material.GetFloat("_MaxAngle"));
        for (int i = 0; i < 149; i++) Player.Frame();
        Assert.Equal(180, material.GetFloat("_MaxAngle"));
        Player.Frame();
        Assert.Equal(179, material.GetFloat("_MaxAngle"));
        for (int i = 0; i < 149; i++) Player.Frame();
        Assert.Equal(30, material.GetFloat("_MaxAngle"));
        Player.Frame();
        Assert.Equal(31, material.GetFloat("_MaxAngle"));
    }

    [Fact]
    public void StartSceneLogsTheClickedColourAndMovesToTheHall()
    {
        // Tapping (10, 20) logs the position and the colour under it. Removing "\r" lets the
        // two-line match hold whatever line ending the log uses.
        string log = Logged(() => Run("scene startScene", "tap 10 20", "click start"));
        Assert.Contains("(10.00, 20.00, 0.00)\nRGBA(1.000, 1.000, 1.000, 1.000)", log.Replace("\r", ""));
        // The start object survives 4.8 seconds after the click and is gone 0.3 seconds later,
        // when the hall's bottom bar exists.
        Run("wait 4.8");
        Assert.NotNull(Player.Find("start"));
        Run("wait 0.3");
        Assert.Null(Player.Find("start"));
        Assert.NotNull(Player.Find("Canvas/salaScene_bottom"));
    }

    [Fact]
    public void BottomTabsShowOnePageAtATime()
    {
        Run("scene hallScene", "wait 0.1");
        // Only the home page starts active, and the tab of the shown page is made non-interactable
        // so it cannot be clicked again.
        Assert.Equal(new[] { true, false, false }, PagesActive());
        Assert.False(Get<Button>("Canvas/salaScene_bottom/home").interactable);

        Run("click Canvas/salaScene_bottom/gallery");
        Assert.Equal(new[] { false, false, true }, PagesActive());
        Assert.True(Get<Button>("Canvas/salaScene_bottom/home").interactable);
        Assert.False(Get<Button>("Canvas/salaScene_bottom/gallery").interactable);
    }

    /// <summary>
    /// Reads activeSelf in the fixed order home, day, gallery, which is the order the expected
    /// arrays in the tests use.
    /// </summary>
    static bool[] PagesActive()
    {
        var active = new List<bool>();
        foreach (string page in new[] { "home", "day", "gallery" }) active.Add(Player.Find("Canvas/salaScene_pages/" + page).activeSelf);
        return active.ToArray();
    }

    [Fact]
    public void ScenePickerListsTheGroupsWithTheirCells()
    {
        // Opening the picker moves it on screen at once. The five-second wait gives the rows time
        // to be built before they are read.
        Run("scene hallScene", "wait 0.1", "click Canvas/salaScene_pages/home/scenes");
        Assert.False(Hidden(picker));
        Run("wait 5");
        Assert.Equal("<i>Relax Your Mind</i>", Get<TextMeshProUGUI>(row0 + "/title").text);
        Assert.Equal("<i>Deep Sea</i>", Get<TextMeshProUGUI>(picker + "/mainScenes/content/auto_title_1/title").text);
        Assert.NotNull(Player.Find(picker + "/mainScenes/content/auto_title_2/endimg"));

        // The cells show the stored scene data. Forest is the selected one, with a dark red frame
        // and a 200-pixel-wide preview. The second cell shows progress "5 / 12" with its name
        // hidden, and the third shows a lock with its preview hidden.
        Assert.Equal("Forest", Get<TextMeshProUGUI>(row0 + "/group1/sceneName").text);
        Assert.True(Player.Find(row0 + "/group1/showMax/selectFlg").activeSelf);
        Assert.Equal((Color)new Color32(128, 0, 0, 255), Get<Image>(row0 + "/group1/framebg").color);
        Assert.Equal(200, Get<Image>(row0 + "/group1/showMax/showImg").sprite.texture.width);
        Assert.Equal("5 / 12", Get<Text>(row0 + "/group2/pace/pacevalue").text);
        Assert.False(Player.Find(row0 + "/group2/sceneName").activeSelf);
        Assert.True(Player.Find(row0 + "/group3/lock").activeSelf);
        Assert.False(Player.Find(row0 + "/group3/showMax").activeSelf);
        Assert.Equal("Island", Get<Text>(picker + "/mainScenes/content/auto_title_1/group1/sceneName").text);

        Run("click " + picker + "/close");
        Assert.True(Hidden(picker));
    }

    [Fact]
    public void PickingAFinishedSceneOpensThePreviewAndOthersShowTheToast()
    {
        Run("scene hallScene", "wait 0.1", "click Canvas/salaScene_pages/home/scenes", "wait 5");
        // Only the selected cell opens the switch preview, which reuses that cell's sprite object
        // and shows its name. Its close button appears only after the four-second wait.
        Run("click " + row0 + "/group1/clickArea");
        Assert.False(Hidden(picker + "/switchScene"));
        Assert.Same(Get<Image>(row0 + "/group1/showMax/showImg").sprite, Get<Image>(picker + "/switchScene/switchImg").sprite);
        Assert.Equal("Forest", Get<TextMeshProUGUI>(picker + "/switchScene/name").text);
        Assert.False(Player.Find(picker + "/switchScene/close").activeSelf);
        Run("wait 4");
        Assert.True(Player.Find(picker + "/switchScene/close").activeSelf);
        Run("click " + picker + "/switchScene/ackswitch");
        Assert.True(Hidden(picker + "/switchScene"));

        // The in-progress cell and the locked cell both leave the preview closed and show the
        // unlock toast instead. The toast starts below its rest point and rises within 0.3
        // seconds. It holds still for the next 4.5 seconds and is destroyed within one more
        // second.
        foreach (string cell in new[] { "group2", "group3" })
        {
            Run("click " + row0 + "/" + cell + "/clickArea");
            Assert.True(Hidden(picker + "/switchScene"));
            Transform toast = Player.Find("Canvas/commons/Total").transform;
            Assert.Equal("Color to unlock the scene", toast.Find("title").GetComponent<TextMeshProUGUI>().text);
            Assert.True(toast.localPosition.y < 0);
            Run("wait 0.3");
            float held = toast.localPosition.y;
            Assert.True(held > 0);
            Run("wait 4.5");
            Assert.Equal(held, toast.localPosition.y);
            Run("wait 1");
            Assert.Null(Player.Find("Canvas/commons/Total"));
        }
    }

    [Fact]
    public void MusicButtonAndSettingsSwitchAgree()
    {
        Run("scene hallScene", "wait 0.1", "click Canvas/salaScene_pages/home/scenes");
        // The picker's music button and the settings switch write the same stored flag. Toggling
        // it in one place shows up in the other once that panel is opened again.
        bool on = utilsDB.getDBBoolDataByKey("music");
        Run("click " + picker + "/music");
        Assert.Equal(!on, utilsDB.getDBBoolDataByKey("music"));
        Assert.Equal(!on, Player.Find(picker + "/music/on").activeSelf);

        Run("click Canvas/salaScene_pages/home/settings");
        Assert.Equal(!on, Player.Find("Canvas/settings/group1/music/switch/on").activeSelf);
        Run("click Canvas/settings/group1/music/switch", "click Canvas/salaScene_pages/home/scenes");
        Assert.Equal(on, utilsDB.getDBBoolDataByKey("music"));
        Assert.Equal(on, Player.Find(picker + "/music/on").activeSelf);
    }

    [Fact]
    public void SettingsSwitchesAreStoredAndReloaded()
    {
        Run("scene hallScene", "wait 0.1", "click Canvas/salaScene_pages/day/settings");
        Assert.False(Hidden("Canvas/settings"));
        var keys = new Dictionary<string, string>
        {
            ["group1/Vibration"] = "vibration",
            ["group1/ShowColoredPictures"] = "colorPictures",
            ["group2/auto_switch_color"] = "autoswitchcolor",
            ["group2/color_palette_progress"] = "color_palette_progress",
        };
        foreach (var pair in keys)
        {
            // Each click flips the switch, and afterwards both the stored flag and the switch's
            // "off" child equal the switch's new off state.
            bool off = Get<switchView>("Canvas/settings/" + pair.Key + "/switch").isOff;
            Run("click Canvas/settings/" + pair.Key + "/switch");
            Assert.Equal(!off, utilsDB.getDBBoolDataByKey(pair.Value));
            Assert.Equal(!off, Player.Find("Canvas/settings/" + pair.Key + "/switch/off").activeSelf);
        }

        // Settings written straight to the store before reopening are what the panel shows.
        // Vibration stored as false gives a switch that is not off, and area index 1 colours the
        // current-area marker green.
        utilsDB.setDBBoolDataByKey("vibration", false);
        utilsDB.setDBIntDataByKey("seting_areaSelectIdx", 1);
        Run("click Canvas/settings/back");
        Assert.True(Hidden("Canvas/settings"));
        Run("click Canvas/salaScene_pages/home/settings");
        Assert.False(Get<switchView>("Canvas/settings/group1/Vibration/switch").isOff);
        Assert.Equal(Color.green, Get<Image>("Canvas/settings/group2/highlightareas/nowUse").color);

        utilsDB.setDBStringDataByKey("privacyPolicy", "http://localhost/privacy");
        string log = Logged(() => Run("click Canvas/settings/privacyPolicy", "click Canvas/settings/termsOfService"));
        // Both the privacy and terms buttons log "webView". Splitting on that word gives one more
        // piece than there are occurrences, hence the minus one.
        Assert.Equal(2, log.Split("webView").Length - 1);
    }

    [Fact]
    public void HighlightAreaIsStoredOnlyOnOk()
    {
        const string areas = "Canvas/selectArea/areas/area";
        // Area 0 is stored before the scene loads, so it opens as the current choice, and the
        // current choice's button is non-interactable.
        utilsDB.setDBIntDataByKey("seting_areaSelectIdx", 0);
        Run("scene hallScene", "wait 0.1", "click Canvas/salaScene_pages/home/settings", "click Canvas/settings/group2/highlightareas");
        Assert.False(Hidden("Canvas/selectArea"));
        Assert.False(Get<Button>(areas + "0").interactable);

        // A click only moves the choice inside the dialog. OK stores index 2 and turns the marker
        // red, while Cancel after picking area 1 keeps 2, and reopening the dialog shows the
        // stored choice again.
        Run("click " + areas + "2");
        Assert.True(Get<Button>(areas + "0").interactable);
        Assert.False(Get<Button>(areas + "2").interactable);
        Run("click Canvas/selectArea/ok");
        Assert.True(Hidden("Canvas/selectArea"));
        Assert.Equal(2, utilsDB.getDBIntDataByKey("seting_areaSelectIdx"));
        Assert.Equal(Color.red, Get<Image>("Canvas/settings/group2/highlightareas/nowUse").color);

        Run("click Canvas/settings/group2/highlightareas", "click " + areas + "1", "click Canvas/selectArea/cancel");
        Assert.Equal(2, utilsDB.getDBIntDataByKey("seting_areaSelectIdx"));
        Run("click Canvas/settings/group2/highlightareas");
        Assert.False(Get<Button>(areas + "2").interactable);
        Assert.True(Get<Button>(areas + "1").interactable);
    }

    [Fact]
    public void FeedbackSubmitsOnlyWithATopicAndADescription()
    {
        Run("scene hallScene", "wait 0.1", "click Canvas/salaScene_pages/home/settings", "click Canvas/settings/feedback");
        Assert.False(Hidden("Canvas/feedback"));
        Assert.False(Get<Button>("Canvas/feedback/submit").interactable);
        Run("type Canvas/feedback/description/inputdata hello there");
        // The counter shows the characters left of 1000; "hello there" is 11 characters, giving
        // 989.
        Assert.Equal("989/1000", Get<Text>("Canvas/feedback/description/charsize").text);
        Assert.False(Get<Button>("Canvas/feedback/submit").interactable);
        Run("click Canvas/feedback/topic/topic2", "type Canvas/feedback/contactInfo/inputdata me@example.org");
        Assert.True(Get<Button>("Canvas/feedback/submit").interactable);

        string log = Logged(() => Run("click Canvas/feedback/submit"));
        // The logged request joins its fields with no separator: the description, the contact
        // under the key "emali", null images, and type 2 from the second topic.
        Assert.Contains("datas = dict{desc=hello thereemali=me@example.orgimgs=nulltype=2", log);
        Assert.True(Hidden("Canvas/feedback"));

        // Reopening after a submit shows a cleared form with no topic chosen, so submit is
        // disabled again.
        Run("click Canvas/settings/feedback");
        Assert.Equal("", Get<TMP_InputField>("Canvas/feedback/description/inputdata").text);
        Assert.False(Get<Toggle>("Canvas/feedback/topic/topic2").isOn);
        Assert.False(Get<Button>("Canvas/feedback/submit").interactable);
    }

    [Fact]
    public void TitleStripCreatesUpdatesAndRemovesItsButtons()
    {
        Run("scene testScene");
        var strip = Get<TitleLayoutBehaviourScript>("Canvas/titles");
        RectTransform content = Get<ScrollRect>("Canvas/titles").content;
        var calls = new List<string>();
        // Records each callback as the button's name and the callback type, so creation and reuse
        // can be told apart.
        listViewBack back = (obj, idx, type) => calls.Add(obj.name + " " + type);

        strip.udpateShow(new[] { "a", "b", "c", "d", "e" }, back);
        // Five titles create auto_title_0 to auto_title_4. Both asserted widths fit 300 plus 50
        // per title: 550 for five and 400 for two.
        Assert.Equal(550, content.sizeDelta.x);
        Assert.Equal("auto_title_4 create", calls[4]);

        calls.Clear();
        strip.udpateShow(new[] { "a", "b" }, back);
        // The shrink reuses the first two buttons. Unity destroys the extra children only at the
        // end of a frame, so childCount is checked after one frame.
        Player.Frame();
        Assert.Equal(new[] { "auto_title_0 update", "auto_title_1 update" }, calls);
        Assert.Equal(2, content.childCount);
        Assert.Null(strip.getObjectById(2));
        Assert.Equal(400, content.sizeDelta.x);
    }

    [Fact]
    public void TestCellShowsItsTitleAndFlag()
    {
        Run("scene testScene");
        var cell = Get<testGridItem>("Canvas/gridItem");
        // Setting Title and ShowFlg updates the child text and the flag object at once, and a
        // click on the button area logs text ending in the title.
        cell.Title = "cat";
        cell.ShowFlg = false;
        Assert.Equal("cat", Get<TextMeshProUGUI>("Canvas/gridItem/title").text);
        Assert.False(Player.Find("Canvas/gridItem/flg").activeSelf);
        Assert.Contains("ffffffffffcat", Logged(() => Run("click Canvas/gridItem/btnArea")));
    }
}
