/*
 * Picks one of the buttons under content and stores its index under "seting_areaSelectIdx". The
 * "show_SettingSelectArea" event reads the stored index, which defaults to 0, shows the view and
 * disables the button at that index. onClick moves the pick to the pressed button, and
 * onAckSelectArea saves it, hides the view and sends "changeSelectGameTypeIdx" so the settings
 * page recolours its marker. Cancelling only hides the view, so the stored value stays as it was.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class gameSelectAreaHandler : MonoBehaviour,IEventHandler
{
    public GameObject content = null;
    /// <summary>
    /// The button of the current pick, which onClick compares against the pressed one.
    /// </summary>
    private GameObject nowGameObje = null;
    public int nowSelectId = 0;

    // Start is called before the first frame update
    void Start()
    {
        utilsTools.onEvent(this, "show_SettingSelectArea");
        utilsTools.HideView(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void UpdateUI()
    {
        nowSelectId = this.getDBIntDataByKey("seting_areaSelectIdx", 0);
        utilsTools.ShowView(this.gameObject);
        int size = content.transform.childCount;
        for (int i = 0; i < size; i++)
        {
            Button btn = content.transform.GetChild(i).GetComponent<Button>();
            // For example, a stored index of 2 with four children leaves buttons 0, 1 and 3
            // interactable and button 2 disabled.
            btn.interactable = i != nowSelectId;

            if (i == nowSelectId)
            {
                nowGameObje = btn.gameObject;
            }
        }
    }

    public void onClick()
    {
        Debug.Log("点击按钮未知");
        // The pressed button comes from the EventSystem's selected object, so this has to be wired
        // to the buttons under content.
        GameObject obj = EventSystem.current.currentSelectedGameObject;
        if (nowGameObje.Equals(obj)) { return; }

        int size = content.transform.childCount;
        nowGameObje = obj;
        for (int i = 0; i < size; i++)
        {
            Button btn = content.transform.GetChild(i).GetComponent<Button>();
            btn.interactable = true;
            if (nowGameObje.Equals(btn.gameObject))
            {
                nowSelectId = i;
            }
        }
        content.transform.GetChild(nowSelectId).GetComponent<Button>().interactable = false;
    }

    public void onAckSelectArea()
    {
        Debug.Log("user areaid "+nowSelectId);
        // The only place the pick is saved.
        setDBIntDataByKey("seting_areaSelectIdx", nowSelectId);
        utilsTools.HideView(this.gameObject);
        utilsTools.sendEvent("changeSelectGameTypeIdx");
    }

    private int getDBIntDataByKey(string key, int defvalue)
    {
        return utilsDB.getDBIntDataByKey(key, defvalue);
    }

    private void setDBIntDataByKey(string key, int value)
    {
        utilsDB.setDBIntDataByKey(key, value);
    }

    public void onCancelHandler()
    {
        utilsTools.HideView(this.gameObject);
    }

    public void onEventHandler(string eventName, List<Object> uobjects, List<object> objects)
    {
        if (eventName.Equals("show_SettingSelectArea"))
        {
            UpdateUI();

        }
    }
}
