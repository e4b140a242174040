/*
 * Shows one remote image entry. setData fills a flag area and starts downloading the entry's
 * picture through utilsTools.httpDOWNIMG, using a local path under Resources/temps. For new
 * entries the flag is a local picture; otherwise it is a Special or Bonus tag text.
 * onLoadImageHandler turns the downloaded texture into a sprite on the img child and marks the
 * item ready. Until then onClick only logs a message; afterwards it sends the img Image in a
 * selectImageItem event.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class imageItem : MonoBehaviour
{
    /// <summary>
    /// Reset on every setData and set true only when that entry's picture has loaded; onClick
    /// checks it.
    /// </summary>
    private bool netImageIsOk = false;
    private netLableImageItem netdata = null;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void onClick()
    {
        if (netImageIsOk)
        {
            var data = new List<Object>();
            data.Add(this.transform.Find("img").GetComponent<Image>());
            utilsTools.sendEventUObjects("selectImageItem", data);
        }
        else
        {
            Debug.Log("数据还没准备号请稍后再试");
        }
    }

    /// <summary>
    /// Returns whichever of Special or Bonus comes first in the comma-separated tags, so
    /// "Bonus,Special" gives Bonus. Returns empty when neither appears or no data is set.
    /// </summary>
    private string getTextFlgData()
    {
        if (this.netdata == null) return "";
        var tags = this.netdata.tags.Split(",");
        foreach (string tag in tags)
        {
            if (tag.Equals("Special"))
            {
                return "Special";
            }
            if (tag.Equals("Bonus"))
            {
                return "Bonus";
            }
        }
        return "";
    }

    public void setData(netLableImageItem data)
    {
        // Cleared first so a click between a new setData and its download does not send the old
        // picture.
        this.netImageIsOk = false;
        this.netdata = data;
        // imgflg
        var flgImgS = this.transform.Find("imgflg").GetComponent<Image>();
        var textFg = this.transform.Find("extflg").GetComponent<TextMeshProUGUI>();
        if (data.isNew)
        {
            textFg.text = "";
            flgImgS.gameObject.SetActive(true);
            utilsTools.loadLocalImage(this, flgImgS, "Resources/19.png");
        }
        else
        {
            flgImgS.gameObject.SetActive(false);
            var tag = this.getTextFlgData();
            textFg.text = tag;
        }




        // The same path is later compared against the current entry's id, so a download for an
        // earlier entry is recognised and dropped.
        var localpath = "temps/net_" + data.id + ".png";

        var url = "http://127.0.0.1:6921/tempImgs/" + data.id + ".png";
        utilsTools.httpDOWNIMG(this, url, "Resources/" + localpath, (id, url, isOk, imgdata) => { this.onLoadImageHandler(url, localpath, isOk, imgdata); return 0; });
    }

    public void onLoadImageHandler(string url, string localpath, bool isOk, object imgdata, int tries = 1)
    {
        // A download for a picture this item no longer shows is dropped.
        if (!localpath.Equals("temps/net_" + this.netdata.id + ".png")) return;
        // A failed download is tried again, up to three tries in all.
        if (!isOk)
        {
            // The first attempt counts as try 1. A failure on try 1 or 2 starts another download;
            // a failure on try 3 stops and leaves the item not ready.
            if (tries < 3)
                utilsTools.httpDOWNIMG(this, url, "Resources/" + localpath, (id, url, isOk, imgdata) => { this.onLoadImageHandler(url, localpath, isOk, imgdata, tries + 1); return 0; });
        }
        else
        {
            Texture2D tex = imgdata as Texture2D;

            // The sprite covers the whole texture, with its pivot in the middle.
            Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));

            Image image = this.transform.Find("img").GetComponent<Image>();
            image.sprite = sprite;

            this.netImageIsOk = true;
        }
    }
}
