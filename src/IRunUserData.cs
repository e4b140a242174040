using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Values kept on an object by key.
/// </summary>
public class IRunUserData : MonoBehaviour
{
    private Dictionary<string, object> datas = new Dictionary<string, object>();

    public void setData(string key, object value)
    {
        datas[key] = value;
    }

    /// <summary>
    /// Gives the stored value and true when the key holds a T, else defvalue and false.
    /// </summary>
    public bool getUserData<T>(string key, out object value, object defvalue)
    {
        if (datas.ContainsKey(key) && datas[key] is T)
        {
            value = datas[key];
            return true;
        }
        value = defvalue;
        return false;
    }
}
