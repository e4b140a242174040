/*
 * On start, decodes a picture file into a texture and sets a timer through utilsTools.addTimer_Sec
 * whose callback loads hallScene. onTouchClick logs the colour of that texture's pixel under the
 * mouse.
 */
using System;
using System.IO;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class testBehaviourScript : MonoBehaviour
{
    Texture2D nowFileTexture;
    Vector3 nowPosition = Vector3.zero;
    void Start()
    {
        Debug.Log("11111111111111");
        Texture2D texture = Resources.Load<Texture2D>("leidianjiangjun");

        using FileStream fs = File.OpenRead("leidianjiangjun.jpeg");
        fs.Seek(0, SeekOrigin.Begin);
        var bytes = new byte[fs.Length];
        fs.Read(bytes, 0, (int)fs.Length);
        // The Resources texture only gives the starting size; LoadImage replaces both size and
        // pixels with the decoded file.
        var t = new Texture2D(texture.width, texture.height);
        t.LoadImage(bytes);
        nowFileTexture = t;

        utilsTools.addTimer_Sec(this.gameObject, "toGame", (name) =>
        {
            SceneManager.LoadScene("hallScene");
            return false;
        }, 5, 1);
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void onTouchBegin()
    {

    }

    public void onTouchEnd()
    {

    }

    public void onTouchClick()
    {
        this.nowPosition = Input.mousePosition;
        Debug.Log(this.nowPosition);

        var image = this.GetComponent<Image>();

        // Screen coordinates are rounded up and used directly as texture coordinates. For example,
        // mouse (10.2, 4.7) reads pixel (11, 5).
        int x = (int)Math.Ceiling(nowPosition.x);
        int y = (int)Math.Ceiling(nowPosition.y);
        Color c = nowFileTexture.GetPixel(x, y);
        Debug.Log(c);

    }
}
