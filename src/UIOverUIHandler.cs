/*
 * Script for the lose panel: Start finds its two buttons by child name, and clicks become Main
 * request flags that Main.PD acts on during the next frame.
 */
using UnityEngine;

using UnityEngine.UI;
public class UIOverUIHandler : UIHandler {



	private Button ReturnButton;

	private Button RestartButton;
	// Use this for initialization
	void Start () {
		GameObject tryObject = GetbyName("ToTryButton");
		GameObject returnObject = GetbyName("ReturnButton");
		if(tryObject != null)
		{
			                                        
			ReturnButton = returnObject.GetComponent<Button>();

			
			RestartButton = tryObject.GetComponent<Button>();
			
		}

		RestartButton.onClick.AddListener(RestartEvent);
		ReturnButton.onClick.AddListener(ReturnEvent);
	}
	
	
	void RestartEvent()//再次挑战方法
	{
		Main.RestartRequested=true;

		// Main.RestartRequested needs 10 HP, so the panel is hidden only when the restart will go
		// ahead; otherwise it stays up behind the out-of-stamina panel.
		if (Main.HP>=10) 
		{
			Main.UIMgr.HideUI(UIName.UIOver);
		}

	}
	
	/// <summary>
	/// ReturnRequested clears SJ.isOver so GameOver stops showing this screen.
	/// </summary>
	void ReturnEvent()//返回主菜单
	{
		Main.UIMgr.HideUI(UIName.UIOver);

		Main.UIMgr.ShowUI (UIName.UIStart);
		Main.ReturnRequested=true;
	}
}
