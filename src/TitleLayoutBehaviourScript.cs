/*
 * Lays out a row of title buttons in a horizontal scroll view. udpateShow widens the content node
 * to fit one prefab-sized child per data entry. It then reuses or creates children named
 * auto_title_<index>, passes each one to the callback, and destroys leftover children.
 * getObjectById finds a child by that same naming scheme, so it finds nothing until udpateShow has
 * made it.
 */
using System;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.UI;

public class TitleLayoutBehaviourScript : MonoBehaviour
{
    public string perfabPath = "perfabs/titleBtn";
    void Start()
    {
    }
    public void udpateShow(String[] data, listViewBack back)
    {
        GameObject guiNode = GetComponent<ScrollRect>().content.gameObject;

        GameObject rs = UnityEngine.Resources.Load<GameObject>(perfabPath);

        var horOBJ = guiNode.GetComponent<HorizontalLayoutGroup>();

        RectTransform rf = guiNode.GetComponent<RectTransform>();


        // ------------------------------------------
        int len = data.Length;
        float objLenth = 0;
        if (data.Length > 1)
        {
            // Gaps only sit between items, so n items add n-1 spacings and a single item adds
            // none.
            objLenth = horOBJ.spacing * (data.Length - 1);
        }

        float maxWidth = rs.transform.GetComponent<RectTransform>().sizeDelta.x;
        // Worked example: 3 items with spacing 10, prefab width 100 and padding 5 and 5 give 20 +
        // 300 + 10 = 330.
        float width = (objLenth + data.Length * maxWidth + horOBJ.padding.left + horOBJ.padding.right);
        float width1 = GetComponent<RectTransform>().sizeDelta.x;

        // The content is never narrower than the scroll view itself, even with no data.
        if (width < width1)
        {
            width = width1;
        }
        rf.sizeDelta = new Vector2(width, rf.sizeDelta.y);
        // Children found by name are handed to the callback as update, and new ones as create. New
        // children are parented in index order.
        for (int i = 0; i < data.Length; i++)
        {
            string item_id = string.Format("auto_title_{0}", i);
            var itemNode = guiNode.transform.Find(item_id);

            GameObject item_data = null;
            if (itemNode != null)
            {
                item_data = itemNode.gameObject;
                back(item_data, i, ListViewBackTypeEnum.update);
            }
            else
            {
                item_data = Instantiate(rs);
                item_data.name = item_id;
                item_data.transform.SetParent(guiNode.transform);
                back(item_data, i, ListViewBackTypeEnum.create);
            }
        }
        // Indexes past the data count are removed one by one until the first index with no child.
        // Children after a gap in the numbering are left in place.
        for (int i = data.Length; i < 100000000; i++)
        {
            string item_id = string.Format("auto_title_{0}", i);
            var itemNode = guiNode.transform.Find(item_id);
            if (itemNode == null)
            {
                return;

            }
            Destroy(itemNode.gameObject);
        }
    }

    /// <summary>
    /// Returns null when no child with that index exists.
    /// </summary>
    public GameObject getObjectById(int id)
    {
        GameObject guiNode = GetComponent<ScrollRect>().content.gameObject;

        string item_id = string.Format("auto_title_{0}", id);

        var itemNode = guiNode.transform.Find(item_id);
        if (itemNode == null)
        {
            return null;
        }

        return itemNode.gameObject;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
