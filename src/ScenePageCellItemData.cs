/*
 * Holds the data behind a page of scene cells. Each group has a name and a list of items. addItem
 * builds an item and keeps at most one entry per gid, replacing an existing entry in place.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScenePageCellItemData
{
    public string imgPath = "";
    public string name = "";
    public bool isLock = false;
    public bool isSelect = false;
    public int jindu = 0;
    public int jindumax = 0;
    public int gid = 0;
}

public class ScenePageCellGroupItemData
{
    public string name = "";
    public List<ScenePageCellItemData> datas = new List<ScenePageCellItemData>();

    public ScenePageCellGroupItemData()
    {
    }

    public ScenePageCellGroupItemData(string name)
    {
        this.name = name;
    }

    public void addItem(int gid, string path, string name, bool isLock, bool isSelect, int jindu, int jindumax)
    {
        ScenePageCellItemData item = new ScenePageCellItemData();
        item.imgPath = path;
        item.name = name;
        item.isLock = isLock;
        // a locked item is never selected
        item.isSelect = isLock ? false : isSelect;
        item.jindu = jindu;
        item.jindumax = jindumax;
        item.gid = gid;
        // An item with a gid already in the list takes the old entry's index, so the list keeps
        // first-added order. For example, adding gid 3 twice leaves one entry holding the second
        // call's values.
        for (int i = 0; i < datas.Count; i++)
        {
            var old = datas[i];
            if (old.gid.Equals(gid))
            {
                datas[i] = item;
                return;
            }
        }
        datas.Add(item);
    }

    /// <summary>
    /// Returns the first item whose name matches exactly, or null when none does. Names are not
    /// kept unique, only gids.
    /// </summary>
    public ScenePageCellItemData getItemByName(string name)
    {
        for (int i = 0; i < datas.Count; i++)
        {
            if (datas[i].name.Equals(name)) return datas[i];
        }
        return null;
    }
}
