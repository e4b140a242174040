/*
 * Drives the gallery page through typed player commands and checks what the scene shows: the cells
 * and pictures of the chosen label, the day badge and extra flags, the selection event, label
 * switching, and dropping a stale reply. Further tests cover a failed label list, three-try limits
 * on failed picture downloads, and the test cell's download. Tests that wait on web replies set
 * Player.paced so that waits keep to real time, and clear it afterwards so that later tests run
 * without sleeping. Paths such as cells name objects from a scene root, in the form Player.Find
 * reads.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Setup;

/// <summary>
/// Needs stubs/GameServer running on its default address, as .ci/run starts it.
/// </summary>
public class GalleryTests
{
    const string gallery = "Canvas/salaScene_pages/gallery";
    const string cells = gallery + "/imageView/content";

    /// <summary>
    /// Waits are paced so that web replies can arrive. "wait 0.1" runs five frames of 0.02 s before
    /// the bottom bar's gallery button is clicked.
    /// </summary>
    static void OpenGallery()
    {
        Player.paced = true;
        Run("scene hallScene", "wait 0.1", "click Canvas/salaScene_bottom/gallery");
    }

    /// <summary>
    /// A cell counts once its img child has a sprite. A cell without an img child would throw here.
    /// </summary>
    static int Loaded()
    {
        int loaded = 0;
        Transform content = Player.Find(cells).transform;
        for (int i = 0; i < content.childCount; i++)
            if (content.GetChild(i).Find("img").GetComponent<Image>().sprite != null) loaded++;
        return loaded;
    }

    [Fact]
    public void GalleryLoadsThePicturesOfTheChosenLabel()
    {
        try
        {
            OpenGallery();
            // Opening lands on the first label. Twenty cells must be built, and every one of them
            // must show a picture.
            Assert.True(WaitFor(() => Player.Find(cells).transform.childCount == 20 && Loaded() == 20, 20));
            Assert.Equal("All", Get<TextMeshProUGUI>(gallery + "/labels/content/auto_title_0/title").text);
            // The chosen label's button is made non-interactable, so a click command on it invokes
            // nothing.
            Assert.False(Get<Button>(gallery + "/labels/content/auto_title_0/hidBtn").interactable);

            // The first three pictures share the first one's day and get the badge.
            for (int i = 0; i < 5; i++)
            {
                string cell = cells + "/auto_title_" + i;
                Assert.Equal(i < 3, Player.Find(cell + "/imgflg").activeSelf);
                if (i < 3) Assert.Equal(40, Get<Image>(cell + "/imgflg").sprite.texture.width);
            }
            // Cell 3 carries an empty extra-flag text, while cells 4 and 6 show Bonus and Special.
            Assert.Equal(new[] { "", "Bonus", "Special" }, new[] { 3, 4, 6 }.Select(i => Get<TextMeshProUGUI>(cells + "/auto_title_" + i + "/extflg").text));
            // A downloaded picture is also saved to disk under Resources/temps.
            Assert.True(File.Exists(Application.dataPath + "/Resources/temps/net_1001.png"));

            // The listener registers for selectImageItem. Clicking cell 1 must then send exactly
            // one object, that cell's img Image.
            var listener = new GameObject("listener").AddComponent<Listener>();
            utilsTools.onEvent(listener, "selectImageItem");
            Run("click " + cells + "/auto_title_1");
            Assert.Same(Get<Image>(cells + "/auto_title_1/img"), Assert.Single(listener.uobjects));

            // Choosing the second label clears the grid within the same command, before its 11
            // cells come back.
            Run("click " + gallery + "/labels/content/auto_title_1/hidBtn");
            Assert.Equal(0, Player.Find(cells).transform.childCount);
            Assert.True(WaitFor(() => Player.Find(cells).transform.childCount == 11 && Loaded() == 11, 20));
            Assert.False(Get<Button>(gallery + "/labels/content/auto_title_1/hidBtn").interactable);

            // A reply for a label left before it arrived is dropped.
            Run("click " + gallery + "/labels/content/auto_title_0/hidBtn", "click " + gallery + "/labels/content/auto_title_1/hidBtn");
            Assert.True(WaitFor(() => Loaded() == 11, 20));
            Player.Wait(0.5f);
            Assert.Equal(11, Player.Find(cells).transform.childCount);
        }
        finally
        {
            // This is reset even when an assertion fails, so that later tests wait without
            // sleeping.
            Player.paced = false;
        }
    }

    [Fact]
    public void AFailedListRequestLeavesTheGalleryEmpty()
    {
        // The stored list address is kept, swapped for one that the server answers with 404, and
        // put back in finally.
        string address = utilsDB.getDBStringDataByKey("tagListUrl", "");
        utilsDB.setDBStringDataByKey("tagListUrl", "http://127.0.0.1:6921/none");
        try
        {
            // The 404 must appear in the log with no exception, and the gallery must be left with
            // no cells.
            string log = Logged(() => { OpenGallery(); Player.Wait(0.5f); });
            Assert.Contains("HTTP/1.1 404", log);
            Assert.DoesNotContain("Exception", log);
            Assert.Equal(0, Player.Find(cells).transform.childCount);
        }
        finally
        {
            utilsDB.setDBStringDataByKey("tagListUrl", address);
            Player.paced = false;
        }
    }

    [Fact]
    public void FailedPictureDownloadsStopAfterThreeTries()
    {
        Player.paced = true;
        Player.LoadScene("blank");
        var item = Object.Instantiate(Resources.Load<GameObject>("perfabs/imageItem")).GetComponent<imageItem>();
        var page = Object.Instantiate(Resources.Load<GameObject>("perfabs/scenePageItem1")).GetComponent<scenePageItemHandler>();
        string log = Logged(() =>
        {
            // Both the picture for id 9999 and none.png answer 404, so each download fails. Three
            // seconds, or 150 frames, leave time for every retry.
            item.setData(new netLableImageItem { id = 9999, tags = "" });
            page.loadSceneImg(page.transform.Find("group1"), "http://127.0.0.1:6921/tempImgs/none.png", "none");
            Player.Wait(3);
        });
        Player.paced = false;
        // Splitting on the 404 line and subtracting one counts its occurrences, so each picture is
        // tried exactly three times and then no more.
        Assert.Equal(3, log.Split("9999.png HTTP/1.1 404").Length - 1);
        Assert.Equal(3, log.Split("none.png HTTP/1.1 404").Length - 1);
    }

    [Fact]
    public void TestCellDownloadsThePictureForItsId()
    {
        Player.paced = true;
        Run("scene testScene");
        // The test cell saves its picture straight under Resources, named by its id, and not under
        // temps.
        string file = Application.dataPath + "/Resources/1002.png";
        Get<testGridItem>("Canvas/gridItem").setData(new netLableImageItem { id = 1002 });
        Assert.True(WaitFor(() => File.Exists(file), 10));
        Player.paced = false;
    }
}
