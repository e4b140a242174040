using UnityEngine;
using UnityEngine.UI;

public class dayPageHandler : MonoBehaviour
{
  
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Settings button. The settings page listens for showSettingView and shows itself.
    /// </summary>
    public void onSettingHandler()
    {
        utilsTools.sendEvent("showSettingView");
    }
}
