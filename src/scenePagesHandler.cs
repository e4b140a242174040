/*
 * Runs the scene picker. Start loads the scene groups from utilsDB and, from a timer (argument 5),
 * fills the "mainScenes" grid with one cell per group, choosing a prefab by group size.
 * "showSceneView" refreshes the music icon from the stored "music" flag and shows the view.
 * "selectSceneClick" shows a message for a scene that is locked or not complete and opens the
 * "switchScene" preview for any other. The music button flips the stored flag, which the settings
 * page also reads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class scenePagesHandler : MonoBehaviour,IEventHandler
{
    /// <summary>
    /// Both grid callbacks index this list; it is loaded before the timer sets up the grid.
    /// </summary>
    private List<ScenePageCellGroupItemData> datas;
    // Start is called before the first frame update
    void Start()
    {
        utilsTools.onEvent(this, "showSceneView");
        utilsTools.onEvent(this, "selectSceneClick");
        utilsTools.HideView(this.gameObject);
        datas = utilsDB.getScenePageCellGroupDataByDB();
        updateMusicState(getDBBoolDataByKey("music"));

        gridView scrollView = transform.Find("mainScenes").GetComponent<gridView>();
        utilsTools.addTimer_Sec(this.gameObject, "wait1", (string na) => {
            scrollView.setData(datas.Count, 
                onListViewUpdateHandler, 
                true, 
                onListViewItemInfoHandler);
            return false;
        }, 5);
    }

    private void onListViewUpdateHandler(GameObject gameObject, int idx, ListViewBackTypeEnum backType)
    {
        if (backType == ListViewBackTypeEnum.create || backType == ListViewBackTypeEnum.update)
        {
            scenePageItemHandler handler = gameObject.GetComponent<scenePageItemHandler>();
            handler.Title = datas[idx].name;
            handler.setData(datas[idx].datas);
        }
    }

    /// <summary>
    /// The prefab follows the item count: 1 gives scenePageItem1, 3 gives scenePageItem3, and any
    /// other count, such as 2 or 0, gives scenePageItem0. The height is 270 in every case.
    /// </summary>
    private void onListViewItemInfoHandler(int i, ref string name, ref float height)
    {
        if (datas[i].datas.Count == 1)
        {
            name = "scenePageItem1"; height = 270;
        }
        else if (datas[i].datas.Count == 3)
        {
            name = "scenePageItem3";
            height = 270;
        }
        else
        {
            name = "scenePageItem0";
            height = 270;
        }
    }

    public void onMusicClickHandler()
    {
        // Inverts the stored flag: stored true becomes false, which turns the icon off and is
        // written back.
        bool isopen = !getDBBoolDataByKey("music");
        updateMusicState(isopen);
        setDBBoolDataByKey("music", isopen);


    }

    private bool getDBBoolDataByKey(string key)
    {
        return utilsDB.getDBBoolDataByKey(key);
    }

    private void setDBBoolDataByKey(string key,bool value)
    {
        utilsDB.setDBBoolDataByKey(key, value);
    }


    public void onCloseClickHandler()
    {
        utilsTools.HideView(this.gameObject);
    }

    public void onEventHandler(string eventName, List<Object> uobjects, List<object> objects)
    {
        if (eventName.Equals("showSceneView"))
        {
            updateMusicState(getDBBoolDataByKey("music"));
            utilsTools.ShowView(this.gameObject);
        }
        else if(eventName.Equals("selectSceneClick"))
        {
            ScenePageCellItemData data = objects[0] as ScenePageCellItemData;
            // objects[1] must be a boxed Vector3, and uobjects[1] must be a GameObject carrying an
            // Image.
            Vector3 pos = (Vector3)objects[1];
            // A scene opens only when it is unlocked and jindu equals jindumax; for example, 7 of
            // 10 shows the message.
            if (data.isLock || data.jindu != data.jindumax)
            {                
                string desc = "Color to unlock the scene";
                utilsTools.showTotal(desc, 5).show();
            }
            else
            {
                
                switchSceneHandler switchtool = transform.Find("switchScene").GetComponent<switchSceneHandler>();
                Image item  = (uobjects[1] as GameObject).GetComponent<Image>();
                switchtool.onShowView(pos, 
                    new Vector3(100, 120), 
                    data,
                    item);
            }
            
        }
    }


    public void updateMusicState(bool isOpen)
    {
        // Exactly one of the on and off icons is active.
        GameObject musicoff = transform.Find("music/off").gameObject;
        GameObject musicon = transform.Find("music/on").gameObject ;
        musicoff.SetActive(!isOpen);
        musicon.SetActive(isOpen);
    }
}
