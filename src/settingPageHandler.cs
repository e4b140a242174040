/*
 * Runs the settings page, with five switches bound to stored bool keys, an area marker and buttons
 * for links and other pages. Start subscribes to "showSettingView" and "changeSelectGameTypeIdx",
 * loads each switch that exists, hooks each one's onEmptyBack so changes are saved, and then hides
 * the page. "showSettingView" shows the page and reloads every switch through updateUI, so a music
 * change made in the scene view appears here. Other buttons send events that open the feedback
 * page or the area picker, or open a web view with a URL read from stored settings. The marker
 * colour follows "seting_areaSelectIdx" and is refreshed on show and when the area picker
 * confirms.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class settingPageHandler : MonoBehaviour,IEventHandler
{
    // Start is called before the first frame update
    void Start()
    {
        utilsTools.onEvent(this, "showSettingView");
        utilsTools.onEvent(this, "changeSelectGameTypeIdx");
        // Each switch is found by path, and a missing one comes back null and is skipped.
        switchView music = GetSwitchView("group1/music/switch");
        if (music != null)
        {
            // "music" holds whether music is on, as the scene picker reads it, so the switch shows
            // its negation; the other keys hold their switch's isOff state.
            music.isOff = !this.getDBBoolDataByKey("music");
            // Runs from switchView and stores the state that isOff holds at that moment.
            music.onEmptyBack = (obj) => {
                setDBBoolDataByKey("music", !music.isOff);
            };
        }

        switchView Vibration = GetSwitchView("group1/Vibration/switch");
        if (Vibration != null)
        {
            // For these keys, stored true means the switch shows off; for example, "vibration"
            // true gives isOff true.
            Vibration.isOff = getDBBoolDataByKey("vibration");
            Vibration.onEmptyBack = (obj) => {
                setDBBoolDataByKey("vibration", Vibration.isOff);
            };
        }

        switchView colorPictures = GetSwitchView("group1/ShowColoredPictures/switch");
        if (colorPictures != null)
        {
            colorPictures.isOff = getDBBoolDataByKey("colorPictures");
            colorPictures.onEmptyBack = (obj) => {
                setDBBoolDataByKey("colorPictures", colorPictures.isOff);
            };
        }

        switchView autoswitchcolor = GetSwitchView("group2/auto_switch_color/switch");
        if (autoswitchcolor != null)
        {
            autoswitchcolor.isOff = getDBBoolDataByKey("autoswitchcolor");
            autoswitchcolor.onEmptyBack = (obj) => {
                setDBBoolDataByKey("autoswitchcolor", autoswitchcolor.isOff);
            };
        }

        switchView color_palette_progress = GetSwitchView("group2/color_palette_progress/switch");
        if (color_palette_progress != null)
        {
            color_palette_progress.isOff = getDBBoolDataByKey("color_palette_progress");
            color_palette_progress.onEmptyBack = (obj) => {
                setDBBoolDataByKey("color_palette_progress", color_palette_progress.isOff);
            };
        }

        // The page is hidden only after the subscriptions and switch wiring are in place.
        utilsTools.HideView(this.gameObject);
    }

    /// <summary>
    /// Only isOff is reloaded here; the callbacks set in Start stay attached.
    /// </summary>
    private void updateUI()
    {
        switchView music = GetSwitchView("group1/music/switch");
        if (music != null)
        {
            music.isOff = !getDBBoolDataByKey("music");
        }
        switchView Vibration = GetSwitchView("group1/Vibration/switch");
        if (Vibration != null)
        {
            Vibration.isOff = getDBBoolDataByKey("vibration");
        }
        switchView colorPictures = GetSwitchView("group1/ShowColoredPictures/switch");
        if (colorPictures != null)
        {
            colorPictures.isOff = getDBBoolDataByKey("colorPictures");
        }
        switchView autoswitchcolor = GetSwitchView("group2/auto_switch_color/switch");
        if (autoswitchcolor != null)
        {
            autoswitchcolor.isOff = getDBBoolDataByKey("autoswitchcolor");
        }
        switchView color_palette_progress = GetSwitchView("group2/color_palette_progress/switch");
        if (color_palette_progress != null)
        {
            color_palette_progress.isOff = getDBBoolDataByKey("color_palette_progress");
        }

        onUpdateGameSelectAreaType();
    }

    /// <summary>
    /// Returns null when the path is missing; a found object without a switchView also gives null
    /// from GetComponent.
    /// </summary>
    private switchView GetSwitchView(string path)
    {
        Transform trans = transform.Find(path);
        if (trans == null) return null;
        return trans.GetComponent<switchView>();
    }

    private int getDBIntDataByKey(string key,int defvalue)
    {
        return utilsDB.getDBIntDataByKey(key, defvalue);
    }

    private bool getDBBoolDataByKey(string key)
    {
        return utilsDB.getDBBoolDataByKey(key);
    }

    private string getDBStringDataByKey(string key, string defvalue = "")
    {
        return utilsDB.getDBStringDataByKey(key, defvalue);
    }

    private void setDBIntDataByKey(string key, int value)
    {
        utilsDB.setDBIntDataByKey(key, value);
    }

    private void setDBBoolDataByKey(string key, bool value)
    {
        utilsDB.setDBBoolDataByKey(key, value);
    }

    private void setDBStringDataByKey(string key, string value)
    {
        utilsDB.setDBStringDataByKey(key, value);
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void onPrivacyPolicyHandler()
    {
        // The URL is read from the stored "privacyPolicy" setting, with the literal as the
        // fallback.
        string url = getDBStringDataByKey("privacyPolicy", "http://www.baidu.com");
        utilsTools.showWebView(url);
    }

    public void onTermsOfServiceHandler()
    {
        
        // The URL is read from the stored "termsOfService" setting, with the same kind of
        // fallback.
        string url = getDBStringDataByKey("termsOfService", "http://www.baidu.com");
        utilsTools.showWebView(url);
    }

    public void onFeedbackHandler()
    {
        utilsTools.sendEvent("onFeedBackPageShow");
    }

    public void onRateUsHandler()
    {

    }

    public void onPurchaseHandler()
    {

    }

    public void onHighlightAreasHandler()
    {
        // Opens the area picker, whose confirm sends "changeSelectGameTypeIdx" back to this page.
        utilsTools.sendEvent("show_SettingSelectArea");
    }

    public void onBackHandler()
    {
        utilsTools.HideView(this.gameObject);
    }

    public void onUpdateGameSelectAreaType()
    {
        // The index is the child position in the area picker's content. The colours are 0 blue, 1
        // green and 2 red, and any other value, such as 3 or -1, gives yellow.
        int idx = utilsDB.getDBIntDataByKey("seting_areaSelectIdx");
        GameObject mytrans = transform.Find("group2/highlightareas/nowUse").gameObject;
        Image image = mytrans.GetComponent<Image>();
        Debug.Log("fdsfdsfds   " + idx);
        if (idx == 0)
        {
            image.color = Color.blue;
        }
        else if (idx == 1)
        {
            image.color = Color.green;
        }
        else if (idx == 2)
        {
            image.color = Color.red;
        }
        else
        {
            image.color = Color.yellow;
        }
        
    }

    /// <summary>
    /// An explicit interface implementation, so it is reached only through IEventHandler.
    /// </summary>
    void IEventHandler.onEventHandler(string eventName, List<Object> uobjects, List<object> objects)
    {
        if (eventName.Equals("showSettingView"))
        {
            utilsTools.ShowView(this.gameObject);
            // The page is shown before the switches are reloaded.
            updateUI();
        }else if (eventName.Equals("changeSelectGameTypeIdx"))
        {
            onUpdateGameSelectAreaType();
        }
    }
}
