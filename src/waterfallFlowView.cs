using UnityEngine;
using UnityEngine.UI;
using static System.Net.Mime.MediaTypeNames;

public class waterfallFlowView : gridView
{
    // Start is called before the first frame update
    void Start()
    {
        // Falls back to the single perfabPath when no prefab list was assigned.
        if (perfabPaths.Count == 0)
        {
            perfabPaths.Add(perfabPath);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public virtual void setData(int size, gradViewBack back, bool useVec = true, GetGradViewInfo getGradViewInfo = null)
    {
        // Forwards unchanged to gridView.setData.
        base.setData(size, back, useVec, getGradViewInfo);
    }
}
