using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Web requests of one object, each in a coroutine: GET with the params as a query string, and
/// pictures downloaded to a local file or loaded from one. Local paths are relative to
/// Application.dataPath.
/// </summary>
public class nodeNetProxy : MonoBehaviour
{
    private static int requestId = 0;

    public void GET(string url, Dictionary<string, object> param, bool isText, onUrlBackHandler back)
    {
        string query = "";
        foreach (KeyValuePair<string, object> item in param)
        {
            query += (query == "" ? "?" : "&") + Uri.EscapeDataString(item.Key) + "=" + Uri.EscapeDataString(item.Value.ToString());
        }
        StartCoroutine(getHandler(url, url + query, isText, back));
    }

    private IEnumerator getHandler(string url, string fullUrl, bool isText, onUrlBackHandler back)
    {
        string id = (++requestId).ToString();
        UnityWebRequest request = UnityWebRequest.Get(fullUrl);
        yield return request.SendWebRequest();
        bool isOk = request.result == UnityWebRequest.Result.Success;
        if (!isOk) Debug.Log(fullUrl + " " + request.error);
        back(id, url, isOk, isText ? request.downloadHandler.text : request.downloadHandler.data);
    }

    /// <summary>
    /// With an empty url the picture at localpath is loaded; else url is downloaded to localpath
    /// first. back gets a Texture2D.
    /// </summary>
    public void DOWNIMG(string url, string localpath, onUrlBackHandler back)
    {
        StartCoroutine(downImgHandler(url, localpath, back));
    }

    private IEnumerator downImgHandler(string url, string localpath, onUrlBackHandler back)
    {
        string id = (++requestId).ToString();
        string file = Application.dataPath + "/" + localpath;
        if (url != "")
        {
            UnityWebRequest request = UnityWebRequest.Get(url);
            yield return request.SendWebRequest();
            if (request.result != UnityWebRequest.Result.Success)
            {
                Debug.Log(url + " " + request.error);
                back(id, url, false, null);
                yield break;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, request.downloadHandler.data);
        }
        if (!File.Exists(file))
        {
            back(id, url, false, null);
            yield break;
        }
        Texture2D texture = new Texture2D(2, 2);
        texture.LoadImage(File.ReadAllBytes(file));
        back(id, url, true, texture);
    }
}
