/*
 * Single instance that sets currentDate to the local DateTime.Now at Awake and again every frame.
 * Other code can therefore read the current time from this one field, which is at most one frame
 * old.
 */
using System;
using UnityEngine;

public class TimerController : MonoBehaviour
{
    public static TimerController instance = null;

    public DateTime currentDate;

    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);

        currentDate = DateTime.Now;
    }

    void Update()
    {
        currentDate = DateTime.Now;
    }
}
