using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The race clock on the race UI. It counts from the end of the 3 s countdown and keeps the shown
/// time in Result for the win panel.
/// </summary>
public class UI_Timer : MonoBehaviour
{
    public string Result;
    Text text;

    void Start()
    {
        text = GetComponent<Text>();
    }

    void Update()
    {
        // timeSinceLevelLoad follows timeScale, so the clock stands still while time is frozen.
        float time = Mathf.Max(0, Time.timeSinceLevelLoad - 3f);
        Result = (int)(time / 60) + ":" + (time % 60).ToString("00.00");
        text.text = Result;
    }
}
