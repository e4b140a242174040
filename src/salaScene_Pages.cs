/*
 * On Start, clears the shared utilsTools.dynamicMount table, registers the sibling "commons"
 * object under that name and subscribes to "switchPage". That event takes a child name in
 * objects[0] and an open flag in objects[1], and activates or deactivates that child.
 */
using System.Collections.Generic;
using UnityEngine;
using static System.Net.Mime.MediaTypeNames;

public class salaScene_pages : MonoBehaviour, IEventHandler
{
    void Start()
    {
        utilsTools.dynamicMount.Clear();
        utilsTools.onEvent(this, "switchPage");
        GameObject commons = this.transform.parent.Find("commons").gameObject;
        utilsTools.dynamicMount.Add("commons", commons);
    }


    void Update()
    {

    }

    public void onEventHandler(string eventName, List<Object> uobjects, List<object> objects)
    {
        if (eventName.Equals("switchPage"))
        {
            string name = objects[0] as string;
            bool isOpen = System.Convert.ToBoolean(objects[1]);
            Transform trans = transform.Find(name);
            trans.gameObject.SetActive(isOpen);
        }
    }
}
