/*
 * Runs the scene preview popup, which Start hides. onShowView shows it with the tapped cell's
 * sprite and the scene name. It first hides the close, name, confirm and "bangray" children and
 * brings all four back from a timer (argument 4). onSwitch and onClose both just hide the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class switchSceneHandler : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        utilsTools.HideView(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void onClose()
    {
        utilsTools.HideView(this.gameObject);
    }

    public void onSwitch()
    {
        onClose();
    }

    public void onShowView(Vector3 pos,Vector3 miniSize,ScenePageCellItemData data,Image image)
    {
        utilsTools.ShowView(this.gameObject);
        Image showImage = transform.Find("switchImg").GetComponent<Image>();
        showImage.sprite = image.sprite;
        Transform close = transform.Find("close");
        Transform name = transform.Find("name");
        Transform actBtn = transform.Find("ackswitch");
        Transform bangray = transform.Find("bangray");
        close.gameObject.SetActive(false);
        name.gameObject.SetActive(false);
        actBtn.gameObject.SetActive(false);
        bangray.gameObject.SetActive(false);
        // The name is set while hidden so it is ready when the timer shows it.
        name.GetComponent<TextMeshProUGUI>().text = data.name;

        utilsTools.addTimer_Sec(this.gameObject, "wait", (string name1) => {
            close.gameObject.SetActive(true);
            name.gameObject.SetActive(true);
            actBtn.gameObject.SetActive(true);
            bangray.gameObject.SetActive(true);
            return false;
        },4);
    }
}
