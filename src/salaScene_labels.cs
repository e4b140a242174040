/*
 * Builds a grid of label cells, "All" and "Hot". Each time the cell at nowselect is created or
 * updated, it is marked selected and "setImageViewLable" is sent for it. "switchImageLabel" moves
 * the selection to the named label and sends the same event so the image view reloads.
 */
using System.Collections.Generic;
using UnityEngine;

public class salaScene_labels : gridView, IEventHandler
{
    private int nowselect = 0;
    private List<string> alldata = new List<string> { "All","Hot"};
    void IEventHandler.onEventHandler(string eventName, List<Object> uobjects, List<object> objects)
    {
        if (eventName == "switchImageLabel")
        {
            string name = objects[0] as string;
            // IndexOf gives -1 for a name not in alldata, so the name must be one of the labels.
            int idx = alldata.IndexOf(name);
            // The old cell is deselected before the new one is selected.
            labelItem l1 = getObjectById(nowselect).GetComponent<labelItem>();
            l1.select = false;
            l1 = getObjectById(idx).GetComponent<labelItem>();
            l1.select = true;
            nowselect = idx;

            List<object> list = new List<object>();
            list.Add(name);
            utilsTools.sendEventObjects("setImageViewLable", list);
        }
    }

    void Start()
    {
        setData(alldata.Count, (GameObject item, int idx, ListViewBackTypeEnum typeEnum) => {
            if (typeEnum == ListViewBackTypeEnum.update || typeEnum == ListViewBackTypeEnum.create)
            {
                labelItem obj = item.GetComponent<labelItem>();
                obj.Title = alldata[idx];
                obj.select = (nowselect == idx);
                if (nowselect == idx)
                {
                    List<object> list = new List<object>();
                    list.Add(alldata[idx]);
                    utilsTools.sendEventObjects("setImageViewLable", list);
                }
            }
        }, false);

        utilsTools.onEvent(this, "switchImageLabel");
    }

    // Update is called once per frame
    void Update()
    {

    }


}
