using UnityEngine;

public class ScanAnim : MonoBehaviour
{
    private Material myMat;
    private bool isShrinking;
    public float scanSpeed = 1;


    // Start is called before the first frame update
    void Start()
    {
        // .material gives this renderer its own instance, so the sweep doesn't change other
        // objects that share the material.
        myMat = GetComponent<MeshRenderer>().material;
        float _maxAngle = myMat.GetFloat("_DeltaAngle");
        // The sweep starts at _DeltaAngle, rises by scanSpeed per frame to 180, then falls back to
        // _DeltaAngle. The speed depends on the frame rate.
        myMat.SetFloat("_MaxAngle", _maxAngle);
    }

    // Update is called once per frame
    void Update()
    {
        float maxAngle = myMat.GetFloat("_MaxAngle");
        if (maxAngle < 180 && !isShrinking)
        {
            myMat.SetFloat("_MaxAngle", maxAngle + scanSpeed);
            if (maxAngle + scanSpeed >= 180)
            {
                isShrinking = !isShrinking;
            }
        }
        else if (maxAngle > 0 && isShrinking)
        {
            myMat.SetFloat("_MaxAngle", maxAngle - scanSpeed);
            if (maxAngle - scanSpeed <= myMat.GetFloat("_DeltaAngle"))
            {
                isShrinking = !isShrinking;
            }
        }
    }
}
