/*
 * Runs a feedback form made of a topic picked from the toggles under "topic", a description field
 * and a contact field. Start subscribes to "onFeedBackPageShow" and hides the page; that event
 * clears every field through clearData and shows the page again. The input listeners keep desvalue
 * and emailvalue equal to the field text. Update enables submit only while a topic is on and the
 * description is not empty. onSubmit packs the values and the topic into a dictionary, logs it and
 * hides the page.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class feedbackPageHandler : MonoBehaviour, IEventHandler
{
    /// <summary>
    /// Update reads this every frame, and the empty string counts as no description.
    /// </summary>
    public string desvalue = "";
    public string emailvalue = "";
    /// <summary>
    /// Four slots that clearData resets to empty strings.
    /// </summary>
    private string[] upimgPath = new string[] { "", "", "", "" };
    // Start is called before the first frame update
    void Start()
    {
        utilsTools.onEvent(this, "onFeedBackPageShow");
        utilsTools.HideView(this.gameObject);
        Transform des = transform.Find("description/inputdata");
        des.GetComponent<TMP_InputField>().onValueChanged.AddListener(onDescTextChange);
        des.GetComponent<TMP_InputField>().onEndEdit.AddListener(onDescTextEnd);

        Transform emailtx = transform.Find("contactInfo/inputdata");
        emailtx.GetComponent<TMP_InputField>().onValueChanged.AddListener(onMailBoxTextChange);
        emailtx.GetComponent<TMP_InputField>().onEndEdit.AddListener(onMailBoxTextEnd);
    }

    // Update is called once per frame
    protected void Update()
    {
        // Runs every frame: the button is first disabled and turns interactable only when both
        // checks below pass. For example, with topic 2 on and an empty description it stays
        // disabled.
        Transform submit = transform.Find("submit");
        Button button = submit.GetComponent<Button>();
        button.interactable = false;
        int idx = getSelectTopic();
        if (idx < 0) return;
        if (desvalue.Equals("")) return;
        button.interactable = true;
    }

    public void onAddImg()
    {
    }

    public void onDelImg()
    {

    }

    public void onBack()
    {
        utilsTools.HideView(this.gameObject);
    }

    public void onSubmit()
    {
        Dictionary<string, object> datas = new Dictionary<string, object>();
        datas.Add("desc", desvalue);
        datas.Add("emali", emailvalue);
        datas.Add("imgs", "null");
        // getSelectTopic is zero-based, so the first toggle is sent as "1". While no topic is on,
        // Update keeps the submit button disabled, so a press never reaches this line with -1.
        datas.Add("type", (getSelectTopic() + 1).ToString());

        // Entries are appended with no separator between pairs.
        string log = "dict{";
        foreach (var item in datas)
        {
            log += item.Key + "=" + item.Value.ToString();
        }

        Debug.Log("datas = " + log);
        onBack();
    }

    public void onDescTextChange(string text)
    {
        Transform charsizetf = transform.Find("description/charsize");
        Text charText = charsizetf.GetComponent<Text>();
        // Shows the characters left out of 1000. For example, 37 characters gives "963/1000", and
        // text longer than 1000 gives a negative count.
        charText.text = (1000 - text.Length).ToString() + "/1000";
        desvalue = text;
    }

    public void onDescTextEnd(string text)
    { 
        // Repeats the change handler's work so the stored value and the counter match the final
        // text.
        desvalue = text;        
        Transform charsizetf = transform.Find("description/charsize");
        Text charText = charsizetf.GetComponent<Text>();
        charText.text = (1000 - text.Length).ToString() + "/1000";
    }

    public void onMailBoxTextChange(string text)
    {
        emailvalue = text;
    }

    public void onMailBoxTextEnd(string text)
    {
        emailvalue = text;
    }

    /// <summary>
    /// Scans the topic children in order and returns the index of the first toggle that is on. It
    /// returns -1 when none is on or the group has no children, and every child must carry a
    /// Toggle.
    /// </summary>
    public int getSelectTopic()
    {
        GameObject main = transform.Find("topic").gameObject;
        int size = main.transform.childCount;
        for (int i = 0; i < size; i++)
        {
            Toggle toggle = main.transform.GetChild(i).GetComponent<Toggle>();
            if (toggle.isOn)
            {
                return i;
            }
        }
        return -1;
    }

    public void clearData()
    {
        this.desvalue = "";
        this.emailvalue = "";
        upimgPath[0] = "";
        upimgPath[1] = "";
        upimgPath[2] = ""; 
        upimgPath[3] = "";

        GameObject main = transform.Find("topic").gameObject;
        int size = main.transform.childCount;
        for (int i = 0; i < size; i++)
        {
            Toggle toggle = main.transform.GetChild(i).GetComponent<Toggle>();
            toggle.isOn = false;    
        }

        // Assigning the text runs the onValueChanged listeners when the text changes, which also
        // resets the counter.
        transform.Find("description/inputdata").GetComponent<TMP_InputField>().text = "";
        transform.Find("contactInfo/inputdata").GetComponent<TMP_InputField>().text = "";
    }

    public void onEventHandler(string eventName, List<Object> uobjects, List<object> objects)
    {
        if (eventName.Equals("onFeedBackPageShow"))
        {
            clearData();
            utilsTools.ShowView(this.gameObject);
        }
    }
}
