/*
 * Runs the game: Awake restores stamina (HP), leftover regen seconds (award) and the level index
 * (Guanshu) from save files, adding regen for time away. Update regenerates HP, spins the target
 * and polls the static request flags that UI handlers set. StartGame and its siblings spend 10 HP,
 * spawn the level's target under YuanWeiZhi and set the shot count in SJ.Zhenshu, which FaShe
 * spends. GameOver watches SJ.isOver and SJ.isCG to show the lose or win panel, and SJBS rewrites
 * the save files after each state change.
 */
using UnityEngine;

using UnityEngine.UI;

public class Main : MonoBehaviour 
{
	public Button ShopButton;
	/// <summary>
	/// Request flags are set from UI handlers and consumed by PD on the next frame, which runs the
	/// matching action and then clears the flag.
	/// </summary>
	public static bool StartGameRequested=false;
	public static bool NextLevelRequested=false;
	public static bool RestartRequested=false;
	public static bool ExitRequested=false;
	public static bool ReturnRequested=false;
	public Transform my_parent;


	public static int HP;
	public Text HP_show;

	/// <summary>
	/// Created in Awake; static so panel scripts can reach it through UIMgr.
	/// </summary>
	private static UIscenceManage uiMgr;
	public  static UIscenceManage UIMgr
	{
		get{return uiMgr;}
	}

	/// <summary>
	/// When set, the next Update saves through SJBS and clears it.
	/// </summary>
	public static bool isJFCG=false;

	private Onfile OnSave;

	/// <summary>
	/// Shown in Daoju_show; any value other than a single space is reset to a space after more than
	/// 3 seconds.
	/// </summary>
	public static string message;
	public Text Daoju_show;
	float Showjishi=0;

	System.DateTime LastTime;//sava上次登陆游戏时间

	public static float award=0;//记录体力增加时间
	float awardTime=0;
	/// <summary>
	/// Level index from 0 to 4; it picks which of the DiYiGuan to DiWuGuan setups runs.
	/// </summary>
	int Guanshu=0;

	bool isPlay=false;
	bool isStart=false;

	public Transform YuanWeiZhi;
	public Transform JianWeiZhi;
	public GameObject[] Yuans;
	public GameObject Jian;

	/// <summary>
	/// Random.Range with int arguments excludes the max, so each spin direction lasts 5 to 9 whole
	/// seconds before ZhuanSu flips sign.
	/// </summary>
	float reverseTime=0;
	float ZhuanSu;
	float zhuanTime=0;

	/// <summary>
	/// Time since SJ.isOver was seen; the end panel waits until it reaches 0.3 seconds.
	/// </summary>
	float daojishi=0;

	public Text JianshuT;


	public AudioClip Guo_auc;
	public AudioClip Over_auc;
	public  AudioClip Fashe_auc;
	public AudioSource Over_Aus;//音源

	public AudioSource BJ_Aus;//背景音源

	public Button FaSheT;


	void Awake()
	{
		if (Application.platform==RuntimePlatform.Android) 
		{
			CmBillingAndroid.Instance.InitializeApp();
		}
		FaSheT.onClick.AddListener(FaShe);

		OnSave=new Onfile();
		uiMgr=new UIscenceManage();

		ShopButton.onClick.AddListener(ShowShop);

		// Each save file is read and then deleted here; SJBS deletes and rewrites all four.
		HP=OnSave.LoadManuml(Application.persistentDataPath,"Manuml.txt");
		OnSave.DeleteFile(Application.persistentDataPath,"Manuml.txt");
		// LoadManuml returns -1 for a missing, empty or non-numeric file, so a first run starts at
		// 50 HP.
		if(HP<0)
		{
			HP=50;
		}
		award=OnSave.LoadNum(Application.persistentDataPath,"Award.txt");
		OnSave.DeleteFile(Application.persistentDataPath,"Award.txt");
		LastTime=OnSave.loadFile(Application.persistentDataPath,"Time.txt");
		OnSave.DeleteFile(Application.persistentDataPath,"Time.txt");
		// A saved time later than now (the clock was set back) counts no time away.
		if(LastTime>System.DateTime.Now.ToLocalTime())
		{
			LastTime=System.DateTime.Now.ToLocalTime();
		}
		// Every 1800 seconds away, counting carried-over award, give 10 HP, capped at 50 added.
		// Example: 4000 s away plus award 200 is 4200, so 4200/1800 is 2 in integer division,
		// giving +20 HP.
		if(((int)(System.DateTime.Now.ToLocalTime()-LastTime).TotalSeconds+award)/1800.0f*10.0f>50)
		{
			HP+=50;
		}
		else
		{
			HP+=(int)((int)(System.DateTime.Now.ToLocalTime()-LastTime).TotalSeconds+award)/1800*10;
		}
		// The remainder carries over; in the example 4200 % 1800 leaves award at 600.
		award=((int)(System.DateTime.Now.ToLocalTime()-LastTime).TotalSeconds+award)%1800.0f;

		// LoadNum returns 0 when the file is missing, so a first run starts at level 0.
		Guanshu=(int)OnSave.LoadNum(Application.persistentDataPath,"Guanshu.txt");
		OnSave.DeleteFile(Application.persistentDataPath,"Guanshu.txt");

	}

	void Start () 
	{

		// UI_Show looks each of these panels up by name, so all of them must be added first.
		uiMgr.AddUI(UIName.UIStart,true);
		uiMgr.AddUI(UIName.UITime,false);
		uiMgr.AddUI(UIName.UIShop,false);
		uiMgr.AddUI(UIName.UIOver,false);
		uiMgr.AddUI(UIName.UIWin,false);
		UI_Show();
		SJBS();
	}
	
	void Update ()
	{
		// Hides the out-of-stamina panel once HP reaches 10, the cost of one start.
		if(HP>=10)
		{
			uiMgr.HideUI(UIName.UITime);
		}
		PD();
		// Escape closes the shop if it is open; otherwise it saves and then leaves through the
		// billing exit dialog.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(uiMgr.GetByUIName(UIName.UIShop).myObject.activeSelf)
			{
				uiMgr.HideUI(UIName.UIShop);
			}
			else

			{
				SJBS();
				CmBillingAndroid.Instance.ExitWithUI();

			}
		}

		Daoju_show.text=message;
		if(message!=" ")
		{
			Showjishi+=Time.deltaTime;
			if(Showjishi>3)
			{
				message=" ";
				Showjishi=0;
			}
		}

		HP_show.text=HP.ToString();
		// award grows by one per whole second of frame time; awardTime is reset to 0 rather than
		// reduced, so the part past one second is dropped.
		awardTime+=Time.deltaTime;
		if(awardTime>=1)
		{
			awardTime=0;
			award++;

		}
		// award resets at 1800 even when HP is already 50 or more; in that case no HP is added.
		if(award>=1800)
		{
			award=0;
			if(HP<50)
			{
				HP+=10;
				SJBS();
			}
		}

		if(isStart)
		{
			JianshuT.text=SJ.Zhenshu.ToString();
			YuanWeiZhi.localEulerAngles+=new Vector3(0,0,ZhuanSu*Time.deltaTime);
			zhuanTime+=Time.deltaTime;
			// When the random interval runs out, the timer restarts with a new 5 to 9 second
			// interval and the spin reverses.
			if(zhuanTime>=reverseTime)
			{
				zhuanTime=0;
				reverseTime=Random.Range(5,10);
				ZhuanSu=-ZhuanSu;
			}
			// isGuo is consumed here; its sound plays only when the source is idle.
			if(SJ.isGuo)
			{
				SJ.isGuo=false;
				if(!Over_Aus.isPlaying)
				{
					Over_Aus.PlayOneShot(Fashe_auc);
				}
			}
		}
		// Called every frame; it does nothing until SJ.isOver is set.
		GameOver();

		if(isJFCG)
		{
			isJFCG=false;
			SJBS();
		}
	}

	/// <summary>
	/// Requests are handled in a fixed order, so several flags raised in the same frame all run
	/// within that frame.
	/// </summary>
	void PD()
	{

		if(StartGameRequested)
		{
			StartGame();
			StartGameRequested=false;
		}
		if(NextLevelRequested)
		{

			NextLevelGame();
			NextLevelRequested=false;
		}
		if(RestartRequested)
		{
			RestartGame();
			RestartRequested=false;
		}
		if(ExitRequested) 
		{
			ExitGame();
			ExitRequested=false;
		}
		if(ReturnRequested) 
		{
			ReStartUI();
			ReturnRequested=false;
		}
	}

	/// <summary>
	/// Moves each panel under my_parent and resets its local position and scale so that it sits in
	/// the UI canvas.
	/// </summary>
	public void UI_Show()
	{
		GameObject UIStart=UIMgr.GetByUIName(UIName.UIStart).myObject;
		UIStart.transform.SetParent(my_parent);
		UIStart.transform.localPosition=new Vector3(0,0,0);
		UIStart.transform.localScale=new Vector3(1,1,1);
		
		GameObject UIOver=UIMgr.GetByUIName(UIName.UIOver).myObject;
		UIOver.transform.SetParent(my_parent);
		UIOver.transform.localPosition=new Vector3(0,0,0);
		UIOver.transform.localScale=new Vector3(1,1,1);
		
		GameObject UIWin=UIMgr.GetByUIName(UIName.UIWin).myObject;
		UIWin.transform.SetParent(my_parent);
		UIWin.transform.localPosition=new Vector3(0,0,0);
		UIWin.transform.localScale=new Vector3(1,1,1);
		
		GameObject UITime=UIMgr.GetByUIName(UIName.UITime).myObject;
		UITime.transform.SetParent(my_parent);
		UITime.transform.localPosition=new Vector3(0,0,0);
		UITime.transform.localScale=new Vector3(1,1,1);
		
		GameObject UIShop=UIMgr.GetByUIName(UIName.UIShop).myObject;
		UIShop.transform.SetParent(my_parent);
		UIShop.transform.localPosition=new Vector3(0,0,0);
		UIShop.transform.localScale=new Vector3(1,1,1);
		
	}



	/// <summary>
	/// Fires only while a round runs and shots remain; each click spawns one copy of Jian under
	/// JianWeiZhi and uses one shot.
	/// </summary>
	void FaShe()
	{
		if(isStart&&SJ.Zhenshu>0)
		{
			GameObject jian=Instantiate(Jian,JianWeiZhi.position,Jian.transform.rotation)as GameObject;
			jian.transform.SetParent(JianWeiZhi);
			jian.transform.localScale=new Vector3(1,1,1);
			SJ.Zhenshu--;
		}
	}
	/// <summary>
	/// After SJ.isOver, the round stops; past 0.3 seconds the win or lose panel is shown every
	/// frame until ReStartUI or a new round clears the flag.
	/// </summary>
	void GameOver()//游戏结束判定函数
	{
		if(SJ.isOver)
		{
			isStart=false;
			daojishi+=Time.deltaTime;
			if(daojishi>=0.3f)
			{
				JianshuT.text=string.Empty;
				if(!SJ.isCG)
				{
					uiMgr.ShowUI(UIName.UIOver);
					// isPlay is re-armed at each round start, so the end sound plays at most once
					// per round.
					if(!Over_Aus.isPlaying&&isPlay)
					{
						isPlay=false;
						Over_Aus.PlayOneShot(Over_auc);
					}
				}
				else
				{
					uiMgr.ShowUI(UIName.UIWin);
					if(!Over_Aus.isPlaying&&isPlay)
					{
						isPlay=false;
						Over_Aus.PlayOneShot(Guo_auc);
					}
				}
				// Destroy is deferred to the end of the frame, so childCount does not shrink
				// inside this loop and every child of YuanWeiZhi is removed.
				for(int i=0;i<YuanWeiZhi.childCount;i++)
				{
					GameObject jian=YuanWeiZhi.GetChild(i).gameObject;
					Destroy(jian);
				}


			}

		}
	}


	public void StartGame()
	{
		// A start needs at least 10 HP; otherwise the out-of-stamina panel is shown and nothing is
		// spent.
		if(HP-10>=0)
		{

			if(Guanshu==0)
			{
				DiYiGuan();
			}
			else if(Guanshu==1)
			{
				DiErGuan();
			}
			else if(Guanshu==2)
			{
				DiSanGuan();
			}
			else if(Guanshu==3)
			{
				DiSiGuan();
			}
			else if(Guanshu==4)
			{
				DiWuGuan();
			}

			// Resets the round state: daojishi restarts the end delay and isPlay re-arms the end
			// sound.
			HP-=10;
			isStart=true;
			SJ.isOver=false;
			isPlay=true;
			SJ.isCG=false;
			daojishi=0;
			reverseTime=Random.Range(5,10);
			SJBS();
		}
		else
		{
			uiMgr.ShowUI(UIName.UITime);
		}

	}
	/// <summary>
	/// Runs the same steps as StartGame, including the 10 HP cost.
	/// </summary>
	public void RestartGame()
	{
		if(HP-10>=0)
		{

			if(Guanshu==0)
			{
				DiYiGuan();
			}
			else if(Guanshu==1)
			{
				DiErGuan();
			}
			else if(Guanshu==2)
			{
				DiSanGuan();
			}
			else if(Guanshu==3)
			{
				DiSiGuan();
			}
			else if(Guanshu==4)
			{
				DiWuGuan();
			}
			HP-=10;
			isStart=true;
			SJ.isOver=false;
			isPlay=true;
			SJ.isCG=false;
			daojishi=0;
			reverseTime=Random.Range(5,10);
			SJBS();
		}
		else
		{
			uiMgr.ShowUI(UIName.UITime);
		}
		
	}
	public void ReStartUI()
	{
		// Clearing isOver stops GameOver from re-showing the end panels.
		SJ.isOver=false;
	}
	
	/// <summary>
	/// Advances the level with a cap at 4, so after the last level the same level repeats; unlike
	/// StartGame, it neither checks nor spends HP.
	/// </summary>
	public void NextLevelGame()
	{

		Guanshu++;
		if(Guanshu>4)
		{
			Guanshu=4;
		}
		if(Guanshu==0)
		{
			DiYiGuan();
		}
		else if(Guanshu==1)
		{
			DiErGuan();
		}
		else if(Guanshu==2)
		{
			DiSanGuan();
		}
		else if(Guanshu==3)
		{
			DiSiGuan();
		}
		else if(Guanshu==4)
		{
			DiWuGuan();
		}
		isStart=true;
		SJ.isOver=false;
		isPlay=true;
		SJ.isCG=false;
		daojishi=0;
		reverseTime=Random.Range(5,10);

	    SJBS();
	}

	/// <summary>
	/// Level table: shots and spin speed in degrees per second are 5/60, 8/75, 10/85, 15/90 and
	/// 20/100 for levels 0 to 4, each using the matching Yuans prefab.
	/// </summary>
	void DiYiGuan()
	{
		SJ.Zhenshu=5;
		ZhuanSu=60;
		GameObject shu=Instantiate(Yuans[0],YuanWeiZhi.position,Yuans[0].transform.rotation)as GameObject;
		shu.transform.SetParent(YuanWeiZhi);
		shu.transform.localScale=new Vector3(1,1,1);
	}
	
	void DiErGuan()
	{
		SJ.Zhenshu=8;
		ZhuanSu=75;
		GameObject shu=Instantiate(Yuans[1],YuanWeiZhi.position,Yuans[1].transform.rotation)as GameObject;
		shu.transform.SetParent(YuanWeiZhi);
		shu.transform.localScale=new Vector3(1,1,1);
		
	}
	
	void DiSanGuan()
	{
		SJ.Zhenshu=10;
		ZhuanSu=85;
		GameObject shu=Instantiate(Yuans[2],YuanWeiZhi.position,Yuans[2].transform.rotation)as GameObject;
		shu.transform.SetParent(YuanWeiZhi);
		shu.transform.localScale=new Vector3(1,1,1);
		
	}
	
	void DiSiGuan()
	{
		SJ.Zhenshu=15;
		ZhuanSu=90;
		GameObject shu=Instantiate(Yuans[3],YuanWeiZhi.position,Yuans[3].transform.rotation)as GameObject;
		shu.transform.SetParent(YuanWeiZhi);
		shu.transform.localScale=new Vector3(1,1,1);
	}

	void DiWuGuan()
	{
		SJ.Zhenshu=20;
		ZhuanSu=100;
		GameObject shu=Instantiate(Yuans[4],YuanWeiZhi.position,Yuans[4].transform.rotation)as GameObject;
		shu.transform.SetParent(YuanWeiZhi);
		shu.transform.localScale=new Vector3(1,1,1);
	}

	/// <summary>
	/// Files are deleted before writing because CreatFile appends to an existing file, and each
	/// loader reads only the first line.
	/// </summary>
	public void SJBS()
	{
		OnSave.DeleteFile(Application.persistentDataPath,"Guanshu.txt");
		OnSave.DeleteFile(Application.persistentDataPath,"Manuml.txt");
		OnSave.DeleteFile(Application.persistentDataPath,"Award.txt");
		OnSave.DeleteFile(Application.persistentDataPath,"Time.txt");
		OnSave.CreatFile(Application.persistentDataPath,"Guanshu.txt",""+Guanshu);
		OnSave.CreatFile(Application.persistentDataPath,"Manuml.txt",""+HP);
		OnSave.CreatFile(Application.persistentDataPath,"Award.txt",""+award);
		// The current local time is saved so that Awake can work out how long the game was closed.
		OnSave.CreatFile(Application.persistentDataPath,"Time.txt",""+System.DateTime.Now.ToLocalTime().ToString());

	}


	/// <summary>
	/// Does the same as the Escape key in Update.
	/// </summary>
	public void ExitGame()
	{
		if(uiMgr.GetByUIName(UIName.UIShop).myObject.activeSelf)
		{
			uiMgr.HideUI(UIName.UIShop);
		}
		else
		{
			SJBS();
			CmBillingAndroid.Instance.ExitWithUI();
		}
	}
	public void Over()
	{
		uiMgr.ShowUI(UIName.UIOver);
	}
	public void Win()
	{
		uiMgr.ShowUI(UIName.UIWin);
	}

	public void Time_show()
	{
		uiMgr.ShowUI(UIName.UITime);
	}

	public void ShowShop()
	{
		uiMgr.ShowUI(UIName.UIShop);
	}
}
