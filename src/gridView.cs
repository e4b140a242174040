using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scrolling grid: lays items out in the ScrollRect's content, in a column (useVec) or a row, one
/// prefab instance per index, named auto_title_&lt;index&gt; as in TitleLayoutBehaviourScript.
/// </summary>
public class gridView : MonoBehaviour
{
    public string perfabPath = "";
    public List<string> perfabPaths = new List<string>();
    private List<GameObject> items = new List<GameObject>();
    private List<string> itemPaths = new List<string>();

    /// <summary>
    /// An item that already stands at its index from the same prefab gets update, else a new one is
    /// made and gets create; items past size are removed and the content is sized to fit.
    /// </summary>
    public void setData(int size, gradViewBack back, bool useVec = true, GetGradViewInfo getGradViewInfo = null)
    {
        RectTransform content = GetComponent<ScrollRect>().content;
        float offset = 0;
        for (int i = 0; i < size; i++)
        {
            string path = perfabPaths.Count > 0 ? perfabPaths[0] : perfabPath;
            string name = "";
            float length = -1;
            if (getGradViewInfo != null)
            {
                getGradViewInfo(i, ref name, ref length);
                path = perfabPaths.Find(p => p.Substring(p.LastIndexOf('/') + 1) == name) ?? path;
            }
            GameObject rs = Resources.Load<GameObject>(path);
            Vector2 perfabSize = rs.GetComponent<RectTransform>().sizeDelta;
            if (length < 0) length = useVec ? perfabSize.y : perfabSize.x;

            ListViewBackTypeEnum type = ListViewBackTypeEnum.update;
            if (i >= items.Count || itemPaths[i] != path)
            {
                GameObject item = Instantiate(rs);
                item.name = string.Format("auto_title_{0}", i);
                item.transform.SetParent(content);
                if (i < items.Count)
                {
                    Destroy(items[i]);
                    items[i] = item;
                    itemPaths[i] = path;
                }
                else
                {
                    items.Add(item);
                    itemPaths.Add(path);
                }
                type = ListViewBackTypeEnum.create;
            }
            items[i].transform.localPosition = useVec ? new Vector3(0, -offset) : new Vector3(offset, 0);
            offset += length;
            back(items[i], i, type);
        }
        for (int i = size; i < items.Count; i++)
        {
            Destroy(items[i]);
        }
        if (items.Count > size)
        {
            items.RemoveRange(size, items.Count - size);
            itemPaths.RemoveRange(size, itemPaths.Count - size);
        }
        content.sizeDelta = useVec ? new Vector2(content.sizeDelta.x, offset) : new Vector2(offset, content.sizeDelta.y);
    }

    public GameObject getObjectById(int id)
    {
        if (id < 0 || id >= items.Count) return null;
        return items[id];
    }
}
