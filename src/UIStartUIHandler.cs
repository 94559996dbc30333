/*
 * Wires the start screen's two buttons to request flags on Main that are read elsewhere.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIStartUIHandler : UIHandler {

    Button StartButton;
    Button ExitButton;
	// Use this for initialization
	void Start () {
        GameObject tem = GetbyName("StartButton");
        GameObject tem1 = GetbyName("ExitButton");
        if (tem != null)
        {
            StartButton = tem.GetComponent<Button>();
            // Both buttons are assigned only when the StartButton object was found.
            ExitButton = tem1.GetComponent<Button>();
        }
        StartButton.onClick.AddListener(startgame);
        ExitButton.onClick.AddListener(ExitGame);
	}
    private void startgame()
    {
        // Only the hide depends on HP being at least 10; the start request is set either way.
        if(Main.HP>=10)
        Main.UIMgr.HideUI(UIName.UIStart);
        Main.StartGameRequested = true;
    }
    private void ExitGame()
    {
        Main.ExitRequested = true;
        print("退出");
    }
}
