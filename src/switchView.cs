/*
 * An on/off toggle view. isOff shows the off child and hides the on child, or the reverse. Each
 * click flips the state and then calls onEmptyBack with this object if one is set.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class switchView : MonoBehaviour
{
    public bool isOff
    {
        set
        {
            __isOff__ = value;
            transform.Find("off").gameObject.SetActive(value);
            transform.Find("on").gameObject.SetActive(!value);
        }
        get
        {
            return __isOff__;
        }
    }

    public OnEmptyBack onEmptyBack = null;
    private Boolean __isOff__ = false;
    void Start()
    {
        // Reapplies the stored state so the two children match it from the first frame.
        isOff = __isOff__;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void onClick()
    {
        isOff = !__isOff__;
        if (onEmptyBack != null)
        {
            onEmptyBack(this.gameObject);
        }

    }
}
