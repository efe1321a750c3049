using System;
using UnityEngine;

public class TimerController : MonoBehaviour
{
    public static TimerController instance = null;

    // DateTime.MinValue until the date is known.
    public DateTime currentDate = DateTime.MinValue;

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
