/*
 * Turns the children of this object into a row of buttons in which the selected one is made
 * non-interactable. One update tick after Start, a timer tags each child with its index under the
 * user-data key "soldalix" and sends "switchPage" with the child's name and false for each child.
 * It also gives each button a click handler that reads the tag back and selects that index.
 * Selection goes through the OldIdx setter, which re-enables the previous button, disables the new
 * one and sends "switchPage" for each.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;

public class salaScene_bottom : MonoBehaviour
{
    private int oldIdx = -1;

    public int OldIdx
    {
        get { return oldIdx; }
        set
        {
            // Indices outside 0..childCount-1 are ignored, so with no children even the initial
            // OldIdx = 0 changes nothing.
            if (value >= 0 && value < gameObject.transform.childCount)
            {
                List<object> li = new List<object>();
                li.Add("");
                li.Add(false);
                // Skipped on the first selection, while oldIdx is still -1. Reselecting the
                // current index sends false and then true for the same child.
                if (oldIdx >= 0)
                {
                    li[0] = transform.GetChild(OldIdx).name;
                    Button oldbtn = transform.GetChild(oldIdx).gameObject.GetComponent<Button>();
                    oldbtn.interactable = true;
                    utilsTools.sendEventObjects("switchPage", li);
                }

                oldIdx = value;
                li[0] = transform.GetChild(OldIdx).name;
                li[1] = true;
                Button btn = transform.GetChild(oldIdx).gameObject.GetComponent<Button>();
                btn.interactable = false;
                utilsTools.sendEventObjects("switchPage", li);
            }
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        utilsTools.addTimer_Update(gameObject, "next", (name) =>
        {
            int leftCellChildCount = gameObject.transform.childCount;

            List<object> li = new List<object>() { "", false };
            for (int i = 0; i < leftCellChildCount; i++)
            {
                Transform gobjectItem = gameObject.transform.GetChild(i);
                li[0] = gobjectItem.name;


                Button btn = gobjectItem.GetComponent<Button>();
                Button.ButtonClickedEvent buttonClickedEvent = new Button.ButtonClickedEvent();

                utilsTools.setUserData(gobjectItem.gameObject, "soldalix", i);

                utilsTools.sendEventObjects("switchPage", li);

                buttonClickedEvent.AddListener(() =>
                {
                    object outValue;
                    if (utilsTools.getUserData<int>(gobjectItem.gameObject, "soldalix", out outValue, 100000))
                    {
                        selectByIdx((int)outValue);
                    }
                });
                // Assigning onClick replaces the whole event, so any listeners added elsewhere are
                // dropped.
                btn.onClick = buttonClickedEvent;
            }

            OldIdx = 0;
            return false;
        }, 1, 1);
    }

    void selectByIdx(int i)
    {
        OldIdx = i;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
