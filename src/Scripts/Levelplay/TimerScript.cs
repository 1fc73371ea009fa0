using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

// Used a timer to show the time taken of the player

public class TimerScript : MonoBehaviour
{
    TextMeshProUGUI txt;
    float theTime;
    Vector2 digits;
    string minutes;
    string seconds;
    string mSeconds;
    public static int finalTime;
    public static bool lvlEnd;
    public static bool restart;
    public TextMeshProUGUI timer;
    void Start()
    {
        txt = GetComponent<TextMeshProUGUI>();
        startTimer();

    }

    // Update is called once per frame
    void Update()
    {
        timer.text = txt.text;

        if (restart == true)
        {
            restart = false;
            restartTimer();

        }
    }

    public void startTimer()
    {
        StartCoroutine(stopwatch());
    }

    public void restartTimer()
    {
        StopAllCoroutines();
        StartCoroutine(stopwatch());

    }

    // Does timer calculation, converts it to string, and sets the text, with finalTime being 6,000 for min, 100 for sec, + sec to be seconds to proper use can be made
    IEnumerator stopwatch()
    {
        theTime = 0.0f;
        while (lvlEnd == false)
        {
            theTime += Time.deltaTime;
            digits = new Vector2(theTime % 3600 / 60, theTime % 60);
            minutes = Mathf.Floor(digits.x).ToString("00");
            seconds = Mathf.Floor(digits.y).ToString("00");
            mSeconds = ((int)(digits.y * 100 % 100)).ToString("00");
            txt.text = minutes + "." + seconds + "." + mSeconds;
            finalTime = (int.Parse(minutes) * 6000) + (int.Parse(seconds) * 100) + (int.Parse(mSeconds));
            yield return null;
        }

        lvlEnd = false;

    }
}
