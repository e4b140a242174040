/*
 * A selectable label button. Title writes its text into the title child, select disables the
 * hidBtn button while selected, and a click sends the title in a switchImageLabel event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class labelItem : MonoBehaviour
{
    private string __title = "";
    public string Title
    {
        set
        {
            // Setting the same title again skips the child lookup and the text write.
            if (__title.Equals(value)) return;
            this.__title = value;
            var titleObj = transform.Find("title").gameObject;
            titleObj.GetComponent<TMPro.TextMeshProUGUI>().text = __title;
        }
        get
        {
            return __title;
        }

    }
    private bool __isSelect = false;
    public bool select
    {
        set
        {
            __isSelect = value;
            Button button = this.transform.Find("hidBtn").GetComponent<Button>();
            // A selected label's button is not interactable, so it cannot be clicked again until
            // it is deselected.
            button.interactable = !__isSelect;
        }
        get
        {
            return __isSelect;
        }
    }
    System.Random random = new System.Random();
    /// <summary>
    /// Builds a string of the given length, picking each character at random from chars. For
    /// example, chars "ab" and length 3 could give "bab".
    /// </summary>
    private string radomstrsbyling(string chars, int length)
    {
        return new string(Enumerable.Repeat(chars, length)
            .Select(s => s[random.Next(chars.Length)]).ToArray());
    }

    // Start is called before the first frame update
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {

    }

    public void OnBtnClick()
    {
        var data = new List<object>();
        // The backing field is sent, which always equals Title.
        data.Add(this.__title);
        utilsTools.sendEventObjects("switchImageLabel", data);
    }
}
