/*
 * Home-page buttons that send "showSceneView" or "showSettingView".
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class homePageHandler : MonoBehaviour
{
    void Start()
    {
    }


    void Update()
    {

    }

    public void onClickSceneHandler()
    {
        utilsTools.sendEvent("showSceneView");

    }

    public void onSettingHandler()
    {
        utilsTools.sendEvent("showSettingView");

    }
}
