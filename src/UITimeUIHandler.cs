/*
 * Shows the time left on a countdown and hides the timer panel when its close button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UITimeUIHandler : UIHandler
{
    Text mytime ;
    Button CloseTimeButton;
	// Use this for initialization
    void Start()
    {
        GameObject tem = GetbyName("CloseTimeButton");
        if (tem != null)
        {
            CloseTimeButton = tem.GetComponent<Button>();
        }
        CloseTimeButton.onClick.AddListener(CloseEvent);
        
        mytime = GetbyName("Time").GetComponent<Text>();
    }
    private void CloseEvent()
    {
        Main.UIMgr.HideUI(UIName.UITime);
    }
	// Update is called once per frame
	void Update () {
    // Remaining seconds are 1800 minus Main.award, truncated; for an award of 125.5 that is 1674,
    // shown as 27 minutes and 54 seconds.
    mytime.text = ((int)(1800 - Main.award)) / 60+"分"+((int)(1800 - Main.award)) % 60+"秒";
	}
}
