/*
 * Plain data classes for a network reply. netLabelData carries a status, a message and a
 * resultData whose list holds netLableImageItem entries.
 */
using System.Collections.Generic;
using UnityEngine;
public class netLabelData
{
    public int status;
    public string msg;
    public string sign;
    public string security;
    public resultData result;
}
[System.Serializable]
public class resultData
{
    public List<netLableImageItem> data;
}

[System.Serializable]
public class netLableImageItem
{
    public string img;
    public int createdAt;
    public string tags;
    public int datadate;
    public int status;
    public int updatedAt;
    public long id;
    /// <summary>
    /// Defaults to false; imageItem.setData reads it to choose the flag picture.
    /// </summary>
    public bool isNew = false;
}
