/*
 * Drives one page of up to three scene cells, children group1 to group3, or an end image when the
 * page is empty. setData first checks that the item count suits the child layout, stores the list,
 * then for each cell toggles the lock, progress and name objects, loads the cell image and sets
 * the selection frame. Start wires each cell's click area to onClickArea, which reads the stored
 * list, so clicks before setData has stored a list do nothing. A click sends the selectSceneClick
 * event through utilsTools with the item and the area's position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Linq;


public class scenePageItemHandler : MonoBehaviour
{
    /// <summary>
    /// Default title; only the setter updates the child text, which it wraps in &lt;i&gt; tags to
    /// show it in italics.
    /// </summary>
    String __title = "Relax Your Mind";
    public System.String Title
    {
        get { return __title; }
        set
        {
            __title = value;
            var titleText = transform.Find("title").GetComponent<TextMeshProUGUI>();
            titleText.text = "<i>" + __title + "</i>";
        }
    }

    List<ScenePageCellItemData> nowdatas = null;
    // Start is called before the first frame update
    void Start()
    {
        for (int i=0; i < 3; i++)
        {
            
    
            // Groups are looked up by name in order; at the first missing one Start returns, so
            // later groups get no click handler.
            Transform groupTransform = transform.Find("group" + (i + 1).ToString());
            if (groupTransform == null) return;
            Transform t = groupTransform.Find("clickArea");
            Button btn = t.GetComponent<Button>();
            if (btn==null)
            {
                btn=t.gameObject.AddComponent<UnityEngine.UI.Button>();
            }

            // The index is stored on the button object and read back in the listener, falling back
            // to 0 if it is absent.
            utilsTools.setUserData(btn.gameObject, "idx", i);
            var onb=new Button.ButtonClickedEvent();
            onb.AddListener(() => {
                int idx = 0;
                utilsTools.getUserData<int>(btn.gameObject, "idx", out idx, 0);
                onClickArea(idx, btn.gameObject,groupTransform.Find("showMax/showImg").gameObject);
            });
            // Assigning a new event replaces the button's existing click listeners instead of
            // adding to them.
            btn.onClick =onb;
        }
    }

    private void onClickArea(int idx,GameObject gameObject,GameObject imgObje)
    {
        if(nowdatas==null) { return; }
      
        gameObject.transform.GetPositionAndRotation(out Vector3 pos, out var rot);
        
        // The stored index selects the item, so nowdatas must have an entry for every group whose
        // click area can be pressed; only the position goes into the payload.
        var item1 = nowdatas[idx];
        List<System.Object> vs = new List<object>() { item1, pos };
        List<UnityEngine.Object> gs = new List<UnityEngine.Object>() {
            gameObject,
            imgObje
        };

        utilsTools.sendEventUObjects("selectSceneClick",gs,vs);
        
    }
    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Accepted counts: 0 needs an endimg child, 3 needs group3, and 1 needs group1 with no group3;
    /// any other count, such as 2, is rejected.
    /// </summary>
    private Boolean checkDataIsMateView(int size)
    {
        if (size==0)
        {
            return transform.Find("endimg")!=null;
        }
        else if(size==3)
        {
            return transform.Find("group3")!=null;
        }
        else if(size == 1)
        {
            return transform.Find("group1") != null&&transform.Find("group3") ==null;
        }
        return false;
    }

    public  void setLock(Transform groupTransform,Boolean isLock)
    {
         groupTransform.Find("showMax").gameObject.SetActive(!(isLock));
     groupTransform.Find("lock").gameObject.SetActive((isLock));
        groupTransform.Find("pace").gameObject.SetActive(!isLock);
        groupTransform.Find("sceneName").gameObject.SetActive(!isLock);
        // Locking greys the frame; unlocking leaves the colour as it is, and setData sets it again
        // through setSelect for unlocked cells.
        if(isLock) { 
            Transform framebg = groupTransform.Find("framebg");
            framebg.GetComponent<Image>().color =new Color32(125,125,125,255);
            
        }
    }

   
    public  void setPace(Transform groupTransform, int jindu, int jinduMax)
    {
         Transform pace = groupTransform.Find("pace");
        // The progress counter shows while jindu differs from jinduMax and the scene name only
        // when they are equal; for example, 3 and 10 show the text 3 / 10.
        pace.gameObject.SetActive(jindu!=jinduMax);
        Transform sceneName = groupTransform.Find("sceneName");
        sceneName.gameObject.SetActive(jindu==jinduMax);
        if (jindu != jinduMax)
        {
            groupTransform.Find("pace").gameObject.SetActive(true);
            Transform pacevalue = pace.Find("pacevalue");
            pacevalue.GetComponent<Text>().text = jindu.ToString()+ " / "+jinduMax.ToString();

        }

    }

    public  void setSelect(Transform groupTransform, Boolean isSelect)
    {
         Transform t = groupTransform.Find("showMax/selectFlg");
        t.gameObject.SetActive(isSelect);
        Transform framebg = groupTransform.Find("framebg");
        if (isSelect)
        {
            framebg.GetComponent<Image>().color = new Color32(128, 0, 0, 255);
        }
        else
        {
            framebg.GetComponent<Image>().color =new Color(255, 255, 255);
        }
    }

    public  void loadSceneImg(Transform groupTransform, String path,String name)
    {
        
       // The first three characters choose the source: xxx leaves the image as it is, htt
       // downloads to Resources/temps/<name>.png, and anything else is loaded as a local path; a
       // path shorter than three characters makes Substring throw.
       var prefix= path.Substring(0,3);
        var img= groupTransform.Find("showMax/showImg").GetComponent<Image>(); 
        if(prefix.Equals("xxx"))
        {

            return;
        }else if(prefix.Equals("htt"))
        {
            String localpath = "Resources/temps/"+name+".png";
            utilsTools.httpDOWNIMG(this, path, localpath, (id, url, isOk, imgdata) => { onLoadImageHandler(img, url, localpath, isOk, imgdata); return 0; });
        }
        else
        {
            utilsTools.loadLocalImage(this, img, path);
        }
    }

    void onLoadImageHandler(Image img,String url,String localpath,Boolean isOk,System.Object imgdata,int tries = 1)
    {
        // A failed download is requested again with the same url and path, up to three tries in
        // all.
        if(!isOk)
        {
            if (tries < 3)
                utilsTools.httpDOWNIMG(this, url, localpath, (id, url, isOk, imgdata) => { onLoadImageHandler(img, url, localpath, isOk, imgdata, tries + 1); return 0; });
            return;
        }


        // If imgdata is not a Texture2D, the cast gives null and reading width throws; otherwise
        // the sprite covers the whole texture with a centred pivot.
        var texture2d= imgdata as Texture2D;
        var _sprite = Sprite.Create(texture2d, new Rect(0, 0, texture2d.width, texture2d.height), new Vector2(0.5f, 0.5f));

        img.sprite = _sprite;
    }


  public  Boolean setData(List<ScenePageCellItemData> datas)
    {
        if (checkDataIsMateView(datas.Count) == false) { return false; }

        nowdatas = datas;
        if (datas.Count==0) return true;
            int i = 0;
        // Items go in list order into group1, group2 and so on; a missing group returns false with
        // earlier cells already updated and nowdatas already replaced.
        while(i<datas.Count)
        {
            var item= datas[i];
            Transform groupTransform = transform.Find("group" + (i + 1).ToString());
            if (groupTransform == null) return false;
            Boolean isLock = item.isLock;
            setLock(groupTransform, isLock);
            
            if (!isLock)
            {
                loadSceneImg(groupTransform, item.imgPath, item.name);
                int jindu = item.jindu;
                int jinduMax = item.jindumax;
                setPace(groupTransform, jindu, jinduMax);
                if (jindu != jinduMax)
                {
                    // Unfinished cells never show the selection flag or frame.
                    setSelect(groupTransform, false);
                }
                else
                {
                    var sceneName = groupTransform.Find("sceneName");
                    // A one-item page names its cell with a legacy Text component, larger pages
                    // with a TextMeshProUGUI.
                    if (datas.Count == 1) {
                        sceneName.GetComponent<Text>().text = item.name;
                    }
                    else
                    {
                        sceneName.GetComponent<TextMeshProUGUI>().text = item.name;
                    }
                    setSelect(groupTransform, item.isSelect);
                }
            }

            
            i++;
        }

        return true;
    }
}
