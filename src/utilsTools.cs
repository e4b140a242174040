/*
 * Static helpers, most of which find a component on a GameObject, add it if absent and delegate to
 * it. Itimer runs timers, IRunUserData holds per-object key/value data, and nodeNetProxy does HTTP
 * requests and image loading, while event calls go straight to IRunEventManages. The class also
 * holds the dynamicMount registry of named objects and a slash-separated lookup into nested
 * dictionaries. It also converts millisecond timestamps with a fixed 8-hour offset and shows or
 * hides views by moving their local x.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class utilsTools
{
//通过名称挂载动态组件
    public static Dictionary<string, GameObject> dynamicMount = new Dictionary<string, GameObject>();

    public static bool addTimer_Sec(GameObject gameObject, string name, timeEventBack back, double intervalLen,
        uint loopRepetitionLen = 1)
    {
        Itimer timer = gameObject.GetComponent<Itimer>();

        if (timer == null)
        {
            gameObject.AddComponent<Itimer>();
            timer = gameObject.GetComponent<Itimer>();
        }

        // The count is passed on one less than given: the default 1 becomes 0, and 0 wraps to
        // uint.MaxValue because uint arithmetic is unchecked by default.
        loopRepetitionLen--;


        return timer.addTimer_Sec(name, back, intervalLen, loopRepetitionLen);
    }

    public static bool addTimer_Update(GameObject gameObject, string name, timeEventBack back, int intervalLen = 0,
        int loopRepetitionLen = 1)
    {
        Itimer timer = gameObject.GetComponent<Itimer>();

        if (timer == null)
        {
            gameObject.AddComponent<Itimer>();
            timer = gameObject.GetComponent<Itimer>();
        }

        // Same decrement as addTimer_Sec, but on an int, so 0 becomes -1 instead of wrapping.
        loopRepetitionLen--;

        return timer.addTimer_Update(name, back, intervalLen, loopRepetitionLen);
    }

    /// <summary>
    /// Adds an IRunUserData component on first use and returns true in every case.
    /// </summary>
    public static bool setUserData(GameObject gameObject, string key, object value)
    {
        IRunUserData userData = gameObject.GetComponent<IRunUserData>();
        if (userData == null)
        {
            userData = gameObject.AddComponent<IRunUserData>();
        }

        userData.setData(key, value);
        return true;
    }

    public static bool getUserData<T>(GameObject gameObject, string key, out object value, object defvalue)
    {
        IRunUserData userData = gameObject.GetComponent<IRunUserData>();
        // A GameObject with no data gets an empty IRunUserData so later calls find one, but this
        // call still returns false with value set to defvalue.
        if (userData == null)
        {
            userData = gameObject.AddComponent<IRunUserData>();
            value = defvalue;
            return false;
        }

        return userData.getUserData<T>(key, out value, defvalue);
    }

    /// <summary>
    /// Because outvalue is declared object, this calls the object overload and then unboxes; a
    /// stored value of another type makes the cast throw InvalidCastException.
    /// </summary>
    public static bool getUserData<T>(GameObject gameObject, string key, out T value, T defvalue)
    {
        object outvalue = defvalue;
        if (!getUserData<T>(gameObject, key, out outvalue, defvalue))
        {
            value = defvalue;
            return false;
        }

        value = (T)outvalue;
        return true;
    }

    public static bool onEvent(MonoBehaviour monoBehaviour, string name)
    {
        return IRunEventManages.on(monoBehaviour, name);
    }


    public static bool unOnEvent(MonoBehaviour monoBehaviour, string name)
    {
        return IRunEventManages.unOn(monoBehaviour, name);
    }

    /// <summary>
    /// All three send wrappers call IRunEventManages.send and pass null for whichever lists are not
    /// given; salaScene_bottom uses sendEventObjects for "switchPage".
    /// </summary>
    public static bool sendEvent(string name)
    {
        return IRunEventManages.send(name, null, null);
    }

    public static bool sendEventUObjects(string name, List<Object> objects, List<object> list = null)
    {
        return IRunEventManages.send(name, objects, list);
    }

    public static bool sendEventObjects(string name, List<object> list)
    {
        return IRunEventManages.send(name, null, list);
    }


    public static void httpGET(MonoBehaviour monoBehaviour, string url, Dictionary<string, object> param, bool isText,
        onUrlBackHandler back)
    {
        // Each network helper reuses one nodeNetProxy per GameObject and adds it on first use.
        nodeNetProxy nodeNetProxy = monoBehaviour.GetComponent<nodeNetProxy>();

        if (nodeNetProxy == null)
        {
            nodeNetProxy = monoBehaviour.gameObject.AddComponent<nodeNetProxy>();
        }

        nodeNetProxy.GET(url, param, isText, back);
    }

    public static void loadLocalImage(MonoBehaviour monoBehaviour, Image image,
        string locapath, LoadImageInfo back = null)
    {
        nodeNetProxy nodeNetProxy = monoBehaviour.GetComponent<nodeNetProxy>();

        if (nodeNetProxy == null)
        {
            nodeNetProxy = monoBehaviour.gameObject.AddComponent<nodeNetProxy>();
        }

        // An empty URL is passed along with the local path; the callback returns 0 on both the
        // failure and the success path.
        nodeNetProxy.DOWNIMG("", locapath, (id, url, isSuccess, data) =>
        {
            if (!isSuccess)
            {
                if (back != null)
                {
                    back(false);
                }

                return 0;
            }

            Texture2D texture = data as Texture2D;

            // The sprite covers the whole texture with its pivot at the center, (0.5, 0.5); back,
            // if given, is called only after image.sprite is set.
            Sprite buildSprite =
                Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));

            image.sprite = buildSprite;
            if (back != null)
            {
                back(true);
            }

            return 0;
        });
    }


    public static void httpDOWNIMG(MonoBehaviour monoBehaviour, string url, string localpath, onUrlBackHandler back)
    {
        nodeNetProxy nodeNetProxy = monoBehaviour.GetComponent<nodeNetProxy>();

        if (nodeNetProxy == null)
        {
            nodeNetProxy = monoBehaviour.gameObject.AddComponent<nodeNetProxy>();
        }

        nodeNetProxy.DOWNIMG(url, localpath, back);
    }


    /// <summary>
    /// 数据路径格式
    /// </summary>
    /// <param name="data"></param>
    /// <param name="path">path/path2/key</param>
    /// <param name="value"></param>
    /// <param name="defvalue"></param>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static bool getJsonDictionaryValue<T>(Dictionary<string, object> data, string path, out T value, T defvalue)
    {
        value = defvalue;
        // A path with no slash reads data[path] directly; "a/b/c" walks data["a"], then ["b"], and
        // reads key "c".
        string[] keys = path.Split("/");
        string lastkey = keys[keys.Length - 1];

        Dictionary<string, object> target = data;
        for (int i = 0; i < keys.Length - 1; i++)
        {
            if (!target.ContainsKey(keys[i]))
            {
                return false;
            }

            // A missing key, or a value that is not a Dictionary<string, object>, ends the walk
            // with false, leaving value at defvalue.
            target = target[keys[i]] as Dictionary<string, object>;
            if (target == null)
            {
                return false;
            }
        }

        if (!target.ContainsKey(lastkey))
        {
            return false;
        }

        object valueObject = target[lastkey];
        // A value of another type makes this cast throw rather than return false.
        value = (T)valueObject;
        return true;
    }


    /**
     * 获取csharp时间对象
     */
    public static DateTime GetDateTimeMilliseconds(long timestamp)
    {
        // One millisecond is 10000 ticks. The base is the Unix epoch moved 8 hours forward, with
        // an unspecified kind, so 0 gives 08:00 and 3600000 gives 09:00 of that day.
        TimeSpan toNow = new TimeSpan(timestamp * TimeSpan.TicksPerMillisecond);
        System.DateTime Unix1970 = new DateTime(1970, 1, 1, 8, 0, 0);
        //时区差转换为标准格式
        DateTime datetime = Unix1970.Add(toNow);

        return datetime;
    }


    /// <summary>
    /// 获取时间戳-将时间转换为毫秒
    /// </summary>
    /// <param name="dt"></param>
    /// <returns></returns>
    public static long GetTimeMillisecondsByDateTime(DateTime dt)
    {
        // dt is read as UTC+8, as GetDateTimeMilliseconds gives it, whatever the device's zone.
        TimeSpan ts = dt - new DateTime(1970, 1, 1, 8, 0, 0);
        // Inverse of GetDateTimeMilliseconds: 09:00 of the base day gives back 3600000, and the
        // cast drops any fraction of a millisecond.
        return (long)ts.TotalMilliseconds;
    }

    /// <summary>
    /// 查看某个网站
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    public static bool showWebView(string url)
    {
        // Always only logs and returns false.
        Debug.Log("引擎不支持或者三方插件不支持非Android|IOS调用webView");
        return false;
    }


    /// <summary>
    /// 显示全局操作返回文字/界面 GDK_Total  Total
    /// </summary>
    /// <param name="context"></param>
    public static totalView showTotal(string context, float timeLen = 5)
    {
        // Returns null unless dynamicMount holds an entry named "commons".
        if (!utilsTools.dynamicMount.ContainsKey("commons"))
            return null;

        GameObject commons = utilsTools.dynamicMount["commons"];


        // Reuses a child named "Total" under commons; otherwise a prefab from Resources is
        // instantiated and renamed "Total", so the next call finds it instead of making another.
        Transform total = commons.transform.Find("Total");
        totalView totalComponent = null;
        if (total != null)
        {
            totalComponent = total.GetComponent<totalView>();
        }
        else
        {
            ///<summary>加载遮罩对象</summary>
            GameObject effect = GameObject.Instantiate(Resources.Load<GameObject>("perfabs/totalView"));
            effect.name = "Total";
            effect.transform.GetLocalPositionAndRotation(out Vector3 position, out Quaternion rotation);
            // x is set while the object has no parent, and SetParent without a second argument
            // keeps the world position, so 320 applies in world space.
            position.x = 320;
            effect.transform.SetLocalPositionAndRotation(position, rotation);
            effect.transform.SetParent(commons.transform);
            totalComponent = effect.GetComponent<totalView>();
        }

        // Each call overwrites showTime, title and the TextMeshPro text, so a second call while
        // the view is shown replaces its message.
        totalComponent.showTime = timeLen;
        totalComponent.title = context;
        totalComponent.titleObj.GetComponent<TMPro.TextMeshProUGUI>().text = context;

        return totalComponent;
    }


    public static void HideView(GameObject gameObject)
    {
        RectTransform rectTransform = gameObject.GetComponent<RectTransform>();
        rectTransform.GetLocalPositionAndRotation(out Vector3 position, out Quaternion rotation);
        // Only x changes, and y, z and rotation are kept; ShowView later sets x to 0 whatever it
        // was before hiding.
        position.x = -10000;
        rectTransform.SetLocalPositionAndRotation(position, rotation);
    }


    public static void ShowView(GameObject gameObject)
    {
        RectTransform rectTransform = gameObject.GetComponent<RectTransform>();
        rectTransform.GetLocalPositionAndRotation(out Vector3 position, out Quaternion rotation);
        position.x = 0;
        rectTransform.SetLocalPositionAndRotation(position, rotation);
    }
}
