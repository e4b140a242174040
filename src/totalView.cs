/*
 * A banner that slides up into place, waits, then slides on and destroys itself. show or
 * onTestClick puts it distanc1 below zero and sets a speed, and Update moves it up each frame. On
 * crossing y 0 it stops and starts a timer with showTime whose callback resumes the move at the
 * hide speed. Once y passes distanc2 the object is removed.
 */
using System;
using TMPro;
using UnityEngine;

public class totalView : MonoBehaviour
{
    public float showAnimationTime = .25f;
    public float showTime = 3f;

    public float hideAnimationTIme = .25f;
    public string title = "test xcvc kmxcv";
    public GameObject titleObj = null;

    private float nowY = 0;
    private float speed = 0;
    private bool isRun = false;
    private Vector3 vector3 = new Vector3();
    private Quaternion quaternion = new Quaternion();

    public float distanc1 = 50;
    public float distanc2 = 50;
    void Start()
    {
        titleObj.GetComponent<TextMeshProUGUI>().text = this.title;
    }

    void startShowView()
    {
        nowY = -distanc1;
        isRun = true;

        this.transform.GetLocalPositionAndRotation(out vector3, out quaternion);
        vector3.y = nowY;
        this.transform.SetLocalPositionAndRotation(vector3, quaternion);
        // Speed is distance over time. For example, 50 units over .25 seconds moves 200 units per
        // second.
        this.speed = (distanc1) / showAnimationTime;
    }
    void Update()
    {
        if (isRun)
        {
            float newY = nowY + Time.deltaTime * speed;
            vector3.y = newY;
            this.transform.SetLocalPositionAndRotation(vector3, quaternion);

            // Requiring nowY below zero makes this fire only on the frame that crosses 0 going up,
            // not on later frames of the hide move.
            if (newY > 0f && nowY < 0)
            {
                isRun = false;
                Debug.Log(DateTime.Now);

                utilsTools.addTimer_Sec(this.gameObject, "pause", (name1) =>
                {
                    speed = (distanc2) / hideAnimationTIme;
                    isRun = true;
                    Debug.Log(DateTime.Now);

                    return false;
                }, showTime, 1);
            }
            else if (newY > distanc2)
            {
                // Detaching first takes the banner out of its parent at once rather than when
                // Destroy takes effect.
                this.transform.parent = null;
                Destroy(gameObject);
                isRun = false;
                return;
            }
            // Updated after the checks, so the crossing test compares the old and new positions of
            // this frame.
            nowY = newY;
        }
    }

    public void onTestClick()
    {
        startShowView();
    }

    public void show()
    {
        startShowView();
    }
}
