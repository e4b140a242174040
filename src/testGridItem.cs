/*
 * Shows a grid item with a title and a flag child, logs its title when its button area is clicked,
 * and starts an image download named after a data id. The inspector writes the serialized fields
 * directly, so the child objects change only when the ShowFlg or Title setters run in code.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class testGridItem : MonoBehaviour
{
    [SerializeField]
    private bool showFlg=true;
    public bool ShowFlg
    {
        get { return showFlg; }
        set {
            showFlg = value;
            Debug.Log("设置显示隐藏 " + showFlg);
            // The flag child is found by name on every assignment, so a missing flg child makes
            // the setter throw.
            this.gameObject.transform.Find("flg").gameObject.SetActive(showFlg);
        }
}

    [SerializeField]
    private String title = "";
    public String Title
    {
        get { return title; }
        set { title = value;
            GameObject titleObj = this.gameObject.transform.Find("title").gameObject;
            TextMeshProUGUI titleTextPor = titleObj.GetComponent<TextMeshProUGUI>();
            titleTextPor.text = title;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        Button area = transform.Find("btnArea").GetComponent<Button>();
        Button.ButtonClickedEvent onb = new Button.ButtonClickedEvent();
        onb.AddListener(() => { onClickItem(); });
        area.onClick=onb;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void onClickItem() {
        Debug.Log("ffffffffff"+title);
    }

    public void setData(netLableImageItem data)
    {
        // The image is fetched from a fixed local server into a Resources path named by the id;
        // the callback only logs the file name, so this item does not display the image.
        String url = @"http://127.0.0.1:6921/tempImgs/" + data.id + ".png";
        utilsTools.httpDOWNIMG(this, url, "Resources/" + data.id + ".png", (id, url, isOk, imgdata) => {
            Debug.Log("down img check path :"+data.id+".png");
            return 0; });
       
    }


}
