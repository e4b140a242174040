/*
 * Shows a grid of images for the current label and fetches them page by page. "setImageViewLable"
 * stores the label, sets the page to 1, empties the grid and requests that page. A good reply
 * reaches appendData through an update timer, and appendData merges items by id, moves to the next
 * page when the page came back full, marks new items and redraws the grid from the merged list.
 * Each request captures its label name, which lets late replies be checked against the current
 * label.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class salaScene_ImageView : gridView, IEventHandler
{
    private string nowUseLableName = "";
    /// <summary>
    /// The next page to request; it stays -1 until a label arrives.
    /// </summary>
    private int nowUseIdx = -1;
    /// <summary>
    /// A page holding exactly this many items is taken to mean another page may follow.
    /// </summary>
    private const int onePageSize = 20;
    private List<netLableImageItem> datas = new List<netLableImageItem>();
    /// <summary>
    /// Maps an item id to its position in datas, so a repeated id replaces the entry in place.
    /// </summary>
    private Dictionary<long, int> checkId = new Dictionary<long, int>();
    // The default of the setting tagListUrl, which the shipped tsmi.db points at the picture server.
    private const string urlRoot = "http://203.0.113.10:19897/app/v1/game/ts/tagList";
    /// <summary>
    /// Midnight of the first item's date, in milliseconds, set only under "All". A value of 0
    /// leaves isNew untouched, and the value is kept across label switches.
    /// </summary>
    private long newDateImg = 0;
    void Start()
    {
        clearAllItems();
        utilsTools.onEvent(this, "setImageViewLable");
    }

    private void UpdateLogic()
    {
        setData(0, (gameObject, idx, typeEnum) => { });
    }

    void Update()
    {

    }

    private void clearAllItems()
    {
        datas.Clear();
        this.checkId.Clear();
        setData(0, (gameObject, idx, typeEnum) => { });
    }
    public void onEventHandler(string eventName, List<UnityEngine.Object> uobjects, List<object> objects)
    {
        if (eventName.Equals("setImageViewLable"))
        {
            string text = objects[0]as string;
            nowUseIdx = 1;
            nowUseLableName = text;
            clearAllItems();
            getImageList(text, nowUseIdx);
        }
    }

    private void getImageList(string name,int idx)
    {
        Dictionary<string, object> datas = new Dictionary<string, object>();
        datas.Add("tag", name);
        datas.Add("page",idx);
        datas.Add("zygt","hzwz");
        datas.Add("tgtk",1);

        // The URL comes from the stored "tagListUrl" setting, with urlRoot as the fallback.
        utilsTools.httpGET(this, utilsDB.getDBStringDataByKey("tagListUrl", urlRoot),datas,true, (string id, string url, bool isOk, object data) =>
        {
            Debug.Log(url+">>>>>" + data);
            // A reply for a label that is no longer shown is dropped.
            if (!name.Equals(nowUseLableName)) return 1;
            netLabelData labeldata = isOk ? JsonUtility.FromJson<netLabelData>(data as string) : null;
            // The callback returns 1 when the request failed, the reply is empty, status is not 200
            // or the result or data is missing, and 0 otherwise.
            if (labeldata != null && labeldata.status == 200)
            {
                if (labeldata.result == null || labeldata.result.data == null) return 1;
                // appendData runs from an update timer instead of inside the reply callback.
                utilsTools.addTimer_Update(this.gameObject, "nextHandler", (string tname) => {
                    appendData(labeldata.result.data);
                    return false;
                });

                return 0;
                
            }
            else return 1;
        });

        
    }

    private void appendData(List<netLableImageItem> data)
    {
        // For example, a page of 20 moves nowUseIdx from 1 to 2, while a page of 7 leaves it at 1.
        if (data.Count == onePageSize)
        {
            nowUseIdx++;
        }

        foreach (netLableImageItem item in data)
        {
            long id = item.id;
            if (!checkId.ContainsKey(id))
            {
                checkId.Add(id, datas.Count);
                datas.Add(item);
            }
            else
            {
                // A duplicate id overwrites the entry at its first position, so the order is kept.
                datas[checkId[id]] = item;
            }
        }
            

        if(nowUseLableName == "All")
        {
            if (datas.Count > 0)
            {
                // The date of the first merged item is cut to its day; for example, an item at
                // 15:40 gives 00:00 of that day in milliseconds.
                DateTime daytime = utilsTools.GetDateTimeMilliseconds(datas[0].datadate);
                DateTime realtime = new DateTime(daytime.Year,daytime.Month,daytime.Day, 0, 0, 0);
                newDateImg = utilsTools.GetTimeMillisecondsByDateTime(realtime);

            }
        }

        //init status in datas
        if (newDateImg > 0)
        {
            // Only the batch just received is marked, and items at or after the cutoff count as
            // new.
            foreach (netLableImageItem item in data)
            {
                item.isNew = item.datadate >= newDateImg;
            }
        }

        // The grid size is the merged count, and each cell gets datas[idx] through
        // imageItem.setData.
        setData(datas.Count, (GameObject itemObj, int idx, ListViewBackTypeEnum type) => {
            netLableImageItem item = datas[idx];
            imageItem cell = itemObj.GetComponent<imageItem>();
            cell.setData(item);
        });
    }
}
