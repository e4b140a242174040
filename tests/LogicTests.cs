/*
 * Checks the project's logic without the network. It covers the DigitMatrix flood fills on small
 * grids, path lookup in nested dictionaries, the time helpers, event registration, timers, the
 * grid view's item reuse, and loading a local picture. The scene-based tests first load the blank
 * scene and then step frames by hand with Player.Frame or Player.Wait before checking the effects
 * of timers, Destroy and image loads. Filled cells are counted or compared through
 * DigitMatrix.ToString, one line per first index of Data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LogicTests
{
    // 0 is open, 9 a wall; the cell at (0, 4) touches the open area only diagonally.
    static DigitMatrix Grid()
    {
        // The seed (2, 2) used below is the middle of the bottom row. Its run of three open cells
        // reaches up through the open cell Data[1, 2].
        int[,] cells =
        {
            { 0, 0, 9, 0, 0 },
            { 0, 9, 0, 9, 0 },
            { 9, 0, 0, 0, 9 },
        };
        var m = new DigitMatrix(3, 5);
        for (int r = 0; r < 3; r++)
            for (int c = 0; c < 5; c++)
                m.Data[r, c] = cells[r, c];
        return m;
    }

    [Fact]
    public void EachFloodFillFillsItsConnectedRegion()
    {
        // All four 4-way fills must give the same result. The bottom run and the cell above it
        // become 1, while the two top corner regions, joined to them only diagonally, stay 0.
        var fours = new List<Action<DigitMatrix>>
        {
            m => m.FloodFill4(2, 2, 1, 0),
            m => m.FloodFill4WithStack(2, 2, 1, 0),
            m => m.FloodFillScanRowColumn(2, 2, 1, 0),
            m => m.FloodFillScanRowColumnWithStack(2, 2, 1, 0),
        };
        foreach (var fill in fours)
        {
            DigitMatrix m = Grid();
            fill(m);
            Assert.Equal("00900\n09190\n91119\n", m.ToString().Replace("\r", ""));
        }

        // Eight-way filling crosses those diagonals, so all 10 open cells become 1. The callback
        // returns true each time, and the test expects ten calls, one per filled cell.
        DigitMatrix eight = Grid();
        int calls = 0;
        eight.FloodFill8WithStack(2, 2, 1, 0, (x, y, c) => { calls++; return true; });
        Assert.Equal("11911\n19191\n91119\n", eight.ToString().Replace("\r", ""));
        Assert.Equal(10, calls);

        DigitMatrix recursive = Grid();
        recursive.FloodFill8(2, 2, 1, 0);
        Assert.Equal("11911\n19191\n91119\n", recursive.ToString().Replace("\r", ""));
    }

    [Fact]
    public void ScanLineFillsStayInsideTheSeedRegion()
    {
        // (0, 2) touches the seed's run only through cells that already hold the new value.
        DigitMatrix m = new DigitMatrix(2, 3);
        // Printed, the grid starts as 990 over 011, and the seed is Data[1, 0].
        m.Data[0, 0] = m.Data[0, 1] = 9;
        m.Data[1, 1] = m.Data[1, 2] = 1;
        m.FloodFillScanRowColumn(1, 0, 1, 0);
        Assert.Equal("990\n111\n", m.ToString().Replace("\r", ""));

        // A seed that doesn't hold the old value fills nothing.
        m.FloodFillScanRowColumnWithStack(0, 1, 1, 0);
        Assert.Equal("990\n111\n", m.ToString().Replace("\r", ""));
    }

    [Fact]
    public void FloodFill8PausesWhenItsCallbackSaysSo()
    {
        DigitMatrix m = Grid();
        int filled = 0;
        // The callback answers false for the first three cells and true from the fourth on. The
        // fill must then stop with isPause set and exactly three cells holding 1.
        m.back = (x, y, c) => ++filled > 3;
        m.FloodFill8(2, 2, 1, 0);
        Assert.True(m.isPause);
        // Splitting on '1' and subtracting one counts the filled cells.
        Assert.Equal(3, m.ToString().Split('1').Length - 1);

        // With the callback still answering true, a second fill from another seed adds no cell.
        m.FloodFill8(0, 0, 1, 0);
        Assert.Equal(3, m.ToString().Split('1').Length - 1);
    }

    [Fact]
    public void JsonPathWalksNestedDictionaries()
    {
        var data = new Dictionary<string, object>
        {
            ["a"] = new Dictionary<string, object> { ["b"] = new Dictionary<string, object> { ["key"] = 5 } },
            ["flat"] = 3,
        };
        // The path is split on '/' and followed through the nested dictionaries, and on success
        // the leaf value comes out.
        Assert.True(utilsTools.getJsonDictionaryValue(data, "a/b/key", out int value, -1));
        Assert.Equal(5, value);
        // A missing middle key gives false and the default -1. Stepping into a plain number, as
        // with flat, and a missing last key give false as well.
        Assert.False(utilsTools.getJsonDictionaryValue(data, "a/x/key", out value, -1));
        Assert.Equal(-1, value);
        Assert.False(utilsTools.getJsonDictionaryValue(data, "flat/key", out value, -1));
        Assert.False(utilsTools.getJsonDictionaryValue(data, "a/b/none", out value, -1));
    }

    [Fact]
    public void TimeHelpersGiveTheMidnightThatTheGalleryMarksNewFrom()
    {
        // 3 days and 2 hours after the epoch, read at UTC+8, is 10:00 on 4 January 1970, and that
        // day's midnight at UTC+8 is 8 hours before 4 January UTC, on a device in any zone.
        DateTime day = utilsTools.GetDateTimeMilliseconds(3 * 86400000L + 7200000);
        Assert.Equal(new DateTime(1970, 1, 4, 10, 0, 0), day);
        // The expected 230,400,000 ms is 3 days less 8 hours, which is midnight of 4 January at
        // UTC+8.
        Assert.Equal(3 * 86400000L - 8 * 3600000, utilsTools.GetTimeMillisecondsByDateTime(new DateTime(day.Year, day.Month, day.Day)));
    }

    [Fact]
    public void EventsReachLiveHandlersUntilUnregistered()
    {
        Player.LoadScene("blank");
        var first = new GameObject("first").AddComponent<Listener>();
        var second = new GameObject("second").AddComponent<Listener>();
        // Registering returns true the first time for each handler, and false when the same
        // handler registers the same name again.
        Assert.True(utilsTools.onEvent(first, "ping"));
        Assert.True(utilsTools.onEvent(second, "ping"));
        Assert.False(utilsTools.onEvent(first, "ping"));

        // Sending returns true when some handler took the event, and each handler logs ping1 for
        // the argument 1.
        Assert.True(utilsTools.sendEventObjects("ping", new List<object> { 1 }));
        Assert.Equal(new[] { "ping1" }, first.got);
        Assert.Equal(new[] { "ping1" }, second.got);

        utilsTools.unOnEvent(first, "ping");
        // Destroy is deferred to the end of a frame, so Frame runs before the next send. With one
        // handler unregistered and the other destroyed, no handler receives the event and the send
        // returns false.
        UnityEngine.Object.Destroy(second.gameObject);
        Player.Frame();
        Assert.False(utilsTools.sendEventObjects("ping", new List<object> { 2 }));
        Assert.Single(first.got);
        Assert.Single(second.got);
    }

    [Fact]
    public void TimersFireAfterTheirIntervalAndRepeatAsAsked()
    {
        Player.LoadScene("blank");
        var go = new GameObject("timers");
        int seconds = 0, updates = 0, forever = 0;
        // The sec timer has a 0.1 s interval and three runs. A second timer with the same name on
        // the same object is refused while the first one lives.
        Assert.True(utilsTools.addTimer_Sec(go, "sec", name => { seconds++; return true; }, 0.1, 3));
        Assert.False(utilsTools.addTimer_Sec(go, "sec", name => true, 1));
        // A callback that returns false ends its timer, so upd runs once despite its count of 5.
        // The loop timer's count of 0 keeps it repeating until its callback turns false on the
        // seventh call.
        utilsTools.addTimer_Update(go, "upd", name => { updates++; return false; }, 0, 5);
        utilsTools.addTimer_Sec(go, "loop", name => ++forever < 7, 0.02, 0);

        Player.Frame();
        Assert.Equal(1, updates);
        // 0.06 s is three frames, short of the 0.1 s interval. The following second of 50 frames
        // covers all three runs of sec.
        Player.Wait(0.06f);
        Assert.Equal(0, seconds);
        Player.Wait(1);
        Assert.Equal(3, seconds);
        Assert.Equal(1, updates);
        Assert.Equal(7, forever);
        // Once sec has finished, its name can be registered again.
        Assert.True(utilsTools.addTimer_Sec(go, "sec", name => false, 1));
    }

    [Fact]
    public void GridCreatesReusesAndRemovesItems()
    {
        Player.LoadScene("blank");
        var go = new GameObject("grid");
        var scroll = go.AddComponent<ScrollRect>();
        scroll.content = new GameObject("content").transform;
        scroll.content.SetParent(go.transform);
        var grid = go.AddComponent<gridView>();
        grid.perfabPath = "perfabs/titleBtn";
        var calls = new List<string>();
        // Each call logs the item's name and the kind of call, and the test expects create or
        // update.
        gradViewBack back = (obj, idx, type) => calls.Add(obj.name + " " + type);

        grid.setData(3, back);
        Assert.Equal(new[] { "auto_title_0 create", "auto_title_1 create", "auto_title_2 create" }, calls);
        // Three created items give the content a height of 120.
        Assert.Equal(120, scroll.content.sizeDelta.y);
        GameObject first = grid.getObjectById(0);

        calls.Clear();
        // A second call with fewer items reuses the existing objects and sends them update. The
        // size callback sets each height to 30, and with false as the third argument the test
        // expects the content width to be 60 for two items.
        grid.setData(2, back, false, (int i, ref string name, ref float height) => height = 30);
        // A frame runs before the checks, so by then the third item is gone.
        Player.Frame();
        Assert.Equal(new[] { "auto_title_0 update", "auto_title_1 update" }, calls);
        Assert.Same(first, grid.getObjectById(0));
        Assert.Null(grid.getObjectById(2));
        Assert.Equal(2, scroll.content.childCount);
        Assert.Equal(60, scroll.content.sizeDelta.x);
    }

    [Fact]
    public void LocalImageLoadsRelativeToTheDataPath()
    {
        Player.LoadScene("blank");
        var image = new GameObject("img").AddComponent<Image>();
        bool? loaded = null;
        // The path is taken relative to Application.dataPath. After one frame the callback has
        // reported true, and the 40-pixel-wide picture has become the sprite.
        utilsTools.loadLocalImage(image, image, "Resources/19.png", ok => loaded = ok);
        Player.Frame();
        Assert.True(loaded);
        Assert.Equal(40, image.sprite.texture.width);

        // A missing file reports false to the callback.
        utilsTools.loadLocalImage(image, image, "Resources/none.png", ok => loaded = ok);
        Player.Frame();
        Assert.False(loaded);
    }
}
