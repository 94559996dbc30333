/*
 * Hides the win panel and raises Main.NextLevelRequested when the next-level button is clicked;
 * the button is looked up by name once, in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIWinUIHandler : UIHandler {
    Button NextLevelButton;
    void Start()
    {
        GameObject tem = GetbyName("NextLevelButton");
        if (tem != null)
        {
            NextLevelButton = tem.GetComponent<Button>();
        }
        NextLevelButton.onClick.AddListener(NextLevel);
    }
    private void NextLevel()
    {
        Main.UIMgr.HideUI(UIName.UIWin);
        Main.NextLevelRequested = true;
    }
}
