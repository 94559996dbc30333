/*
 * Plays the game end to end through Scene. Each test builds a fresh scene over its own temporary
 * save folder, clicks buttons by name and runs frames, then checks the texts Main shows, which
 * screens are active and the numbers written to the save files. The constructor resets the static
 * flags of Main and SJ and the billing plug-in's Answer, and sends the console into a buffer so
 * that printed "sound:" lines can be checked. Tests run one at a time because that static state
 * and the console are shared.
 */
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game as the start builds it: a fresh scene and save folder each test, since Main and
/// SJ keep static state.
/// </summary>
public class GameTests : System.IDisposable
{
	/// <summary>
	/// Each test instance gets its own folder, so save files never carry over from one test to the
	/// next.
	/// </summary>
	readonly string save = Directory.CreateTempSubdirectory().FullName;
	readonly StringWriter output = new StringWriter();
	Scene scene;

	public GameTests()
	{
		SJ.isOver = SJ.isCG = SJ.isGuo = false;
		Main.StartGameRequested = Main.NextLevelRequested = Main.RestartRequested = Main.ExitRequested = Main.ReturnRequested = Main.isJFCG = false;
		Main.message = null;
		CmBillingAndroid.Instance.Answer = "2";
		CmBillingAndroid.Instance.Exited = CmBillingAndroid.Instance.Initialized = false;
		// The buffer also collects the "sound: NAME" lines that AudioSource.PlayOneShot prints,
		// which several tests search.
		System.Console.SetOut(output);
	}

	public void Dispose()
	{
		Directory.Delete(save, true);
	}

	Main Launch()
	{
		scene = Scene.Build(save);
		return scene.main;
	}

	/// <summary>
	/// The 0.001 margin stops a float sum of steps that lands just below the target from adding one
	/// extra frame; Run(1) gives ten frames of 0.1.
	/// </summary>
	void Run(float seconds, float step = 0.1f)
	{
		for (float t = 0; t < seconds - 0.001f; t += step)
		{
			scene.Frame(step);
		}
	}

	void Click(string button)
	{
		Assert.True(scene.Click(button), button);
	}

	void Write(string file, string text)
	{
		File.WriteAllText(Path.Combine(save, file), text);
	}

	string Saved(string file)
	{
		return File.ReadAllText(Path.Combine(save, file)).Trim();
	}

	static bool Shown(string screen)
	{
		// Reads activeSelf, not activeInHierarchy, so a screen counts as shown even when a parent
		// is inactive.
		return Main.UIMgr.GetByUIName(screen).myObject.activeSelf;
	}

	/// <summary>
	/// Fires a pin that sticks, then lets the target turn a second so the next one sticks too.
	/// </summary>
	void FireAndWait()
	{
		Click("FaSheT");
		Run(1);
	}

	/// <summary>
	/// Each Click runs one 0.1 s frame, so the target turns only about 6 degrees at level 1's 60
	/// degrees a second, which is inside Scene.Frame's 10-degree window: the second pin hits the
	/// first.
	/// </summary>
	void LoseRound()
	{
		Click("FaSheT");
		Click("FaSheT");
		Run(0.5f);
	}

	[Fact]
	public void Launch_FirstRunGets50StaminaShowsTheStartScreenAndSaves()
	{
		Main main = Launch();
		Assert.Equal("50", main.HP_show.text);
		Assert.True(Shown(UIName.UIStart));
		Assert.False(Shown(UIName.UITime) || Shown(UIName.UIShop) || Shown(UIName.UIOver) || Shown(UIName.UIWin));
		// Screens loaded by UIMgr must end up under the canvas, because Scene.Screen only lists
		// children of my_parent.
		Assert.Same(main.my_parent, Main.UIMgr.GetByUIName(UIName.UIWin).myObject.transform.parent);
		Assert.True(CmBillingAndroid.Instance.Initialized);
		Assert.Equal(new[] { "0", "50", "0" }, new[] { Saved("Guanshu.txt"), Saved("Manuml.txt"), Saved("Award.txt") });
	}

	[Fact]
	public void StartButton_Costs10AndSetsUpTheLevel()
	{
		Main main = Launch();
		Click("StartButton");
		Assert.Equal("40", main.HP_show.text);
		Assert.False(Shown(UIName.UIStart));
		// Level numbers count from 0: a first run saves 0, and that level's target is Yuan1.
		Assert.Equal("Yuan1", main.YuanWeiZhi.GetChild(0).name);
		Assert.Equal("5", main.JianshuT.text);
		Assert.Equal("40", Saved("Manuml.txt"));
	}

	[Fact]
	public void FaSheT_FiresAPinThatSticksToTheTarget()
	{
		Main main = Launch();
		Click("StartButton");
		Click("FaSheT");
		Assert.Equal(1, main.YuanWeiZhi.GetChild(0).childCount);
		Assert.Equal("4", main.JianshuT.text);
		Assert.Contains("sound: Fashe", output.ToString());
	}

	[Fact]
	public void Target_TurnsAtTheLevelSpeedAndReverses()
	{
		Main main = Launch();
		Click("StartButton");
		float start = main.YuanWeiZhi.localEulerAngles.z;
		Run(1);
		// One second of ten 0.1 s frames gives the level-1 speed of 60 degrees.
		Assert.Equal(60, main.YuanWeiZhi.localEulerAngles.z - start, 2);
		Run(9);
		// Without a reversal in 5 to 9 seconds it would have turned 600 degrees.
		Assert.True(main.YuanWeiZhi.localEulerAngles.z - start < 540);
	}

	[Fact]
	public void LastPin_WinsAndNextLevelStartsForFree()
	{
		Main main = Launch();
		Click("StartButton");
		for (int i = 0; i < 5; i++)
		{
			FireAndWait();
		}
		Assert.True(Shown(UIName.UIWin));
		Assert.Contains("sound: Guo", output.ToString());
		Assert.Equal(0, main.YuanWeiZhi.childCount);
		Click("NextLevelButton");
		Assert.False(Shown(UIName.UIWin));
		Assert.Equal("40", main.HP_show.text);
		// Level 1 has 5 pins and level 2 has 8; the stamina stays at 40 because a next level costs
		// nothing.
		Assert.Equal("8", main.JianshuT.text);
		Assert.Equal("1", Saved("Guanshu.txt"));
	}

	[Fact]
	public void PinOnPin_LosesThenRetryCosts10AndReturnShowsTheStart()
	{
		Main main = Launch();
		Click("StartButton");
		LoseRound();
		Assert.True(Shown(UIName.UIOver));
		Assert.Contains("sound: Over", output.ToString());
		Assert.Equal(0, main.YuanWeiZhi.childCount);
		Click("ToTryButton");
		Assert.False(Shown(UIName.UIOver));
		// The retry takes another 10: 40 after the start, 30 after the retry.
		Assert.Equal("30", main.HP_show.text);
		Assert.Equal("Yuan1", main.YuanWeiZhi.GetChild(0).name);
		LoseRound();
		Click("ReturnButton");
		Assert.False(Shown(UIName.UIOver));
		Assert.True(Shown(UIName.UIStart));
	}

	[Fact]
	public void WaitScreen_CountsDownAndCloses_StaminaRefillsEvery1800Seconds()
	{
		Write("Manuml.txt", "0");
		Main main = Launch();
		Click("StartButton");
		Assert.True(Shown(UIName.UITime));
		Click("CloseTimeButton");
		Assert.False(Shown(UIName.UITime));
		Click("StartButton");
		Run(100, 1);
		// The 100 one-second frames leave 1700 of the 1800 seconds, shown as 28 minutes 20
		// seconds; the next 1701 pass the mark.
		Assert.Equal("28分20秒", GameObject.Find("Time").GetComponent<UnityEngine.UI.Text>().text);
		Run(1701, 1);
		Assert.Equal("10", main.HP_show.text);
		Assert.Equal("10", Saved("Manuml.txt"));
		Assert.False(Shown(UIName.UITime));
	}

	[Fact]
	public void Launch_LoadsTheSaveAndRefillsForTimeAway()
	{
		// The example in Main.Awake: 4000 s away plus 200 carried gives +20 and carries 600.
		Write("Manuml.txt", "20");
		Write("Award.txt", "200");
		Write("Time.txt", System.DateTime.Now.AddSeconds(-4000).ToString());
		Write("Guanshu.txt", "2");
		Main main = Launch();
		Assert.Equal("40", main.HP_show.text);
		Assert.InRange(float.Parse(Saved("Award.txt")), 600, 601);
		Click("StartButton");
		Assert.Equal("10", main.JianshuT.text);
		// Saved level 2 gives 10 pins, and the start takes 10 of the 40 loaded.
		Assert.Equal(new[] { "2", "30" }, new[] { Saved("Guanshu.txt"), Saved("Manuml.txt") });
		Assert.InRange(System.DateTime.Parse(Saved("Time.txt")), System.DateTime.Now.AddSeconds(-5), System.DateTime.Now);
	}

	[Fact]
	public void Shop_SwitchesPagesBillsAndCloses()
	{
		Launch();
		Click("ShopButton");
		Assert.True(Shown(UIName.UIShop));
		UIShopUIHandler shop = Main.UIMgr.GetByUIName(UIName.UIShop).myObject.GetComponent<UIShopUIHandler>();
		Click("Close1");
		Click("Close2");
		Assert.True(shop.Page1.activeSelf);
		Assert.False(shop.Page2.activeSelf);
		Click("Close1");
		Assert.False(shop.Page1.activeSelf);
		Assert.True(shop.Page2.activeSelf);
		Click("Button5");
		Assert.Equal("未能成功购买，请重试！", Main.message);
		Assert.Equal(50, Main.HP);
		Run(3.1f);
		Assert.Equal(" ", Main.message);
		Click("CloseShopButton");
		Assert.False(Shown(UIName.UIShop));
	}

	[Fact]
	public void ExitButton_SavesAndLeavesThroughTheBillingPlugIn()
	{
		Launch();
		File.Delete(Path.Combine(save, "Manuml.txt"));
		Click("ExitButton");
		Assert.True(CmBillingAndroid.Instance.Exited);
		Assert.Equal("50", Saved("Manuml.txt"));
	}

	[Fact]
	public void Onfile_MissingEmptyOrNonNumericFilesLoadAsFresh()
	{
		Onfile file = new Onfile();
		Write("empty.txt", "");
		Write("word.txt", "ten");
		foreach (string name in new[] { "missing.txt", "empty.txt", "word.txt" })
		{
			Assert.Equal(0, file.LoadNum(save, name));
			Assert.Equal(-1, file.LoadManuml(save, name));
			Assert.InRange(file.loadFile(save, name), System.DateTime.Now.AddSeconds(-5), System.DateTime.Now);
		}
	}

	[Fact]
	public void Launch_OfflineRefillIsCappedAt50AndUnreadableFilesStartFresh()
	{
		Write("Manuml.txt", "many");
		Write("Guanshu.txt", "last");
		Write("Time.txt", System.DateTime.Now.AddSeconds(-36100).ToString());
		Main main = Launch();
		// The unreadable stamina loads as a first run's 50, and 36100 s away is 20 periods of
		// 1800, capped at +50, for 100; the 100 s left over is what Award.txt must hold.
		Assert.Equal("100", main.HP_show.text);
		Assert.InRange(float.Parse(Saved("Award.txt")), 100, 101);
		Assert.Equal("0", Saved("Guanshu.txt"));
	}

	[Fact]
	public void Play_NoRefillAt1800SecondsWithFullStamina()
	{
		Main main = Launch();
		Run(1801, 1);
		Assert.Equal("50", main.HP_show.text);
	}

	[Fact]
	public void Retry_WithUnder10StaminaShowsTheWaitScreenAndCostsNothing()
	{
		Write("Manuml.txt", "10");
		Main main = Launch();
		Click("StartButton");
		LoseRound();
		Click("ToTryButton");
		Assert.True(Shown(UIName.UITime));
		Assert.True(Shown(UIName.UIOver));
		// The start took all 10, and at 0 the retry opens the wait screen over the over screen
		// without taking anything.
		Assert.Equal("0", main.HP_show.text);
		Assert.Equal(0, main.YuanWeiZhi.childCount);
	}

	[Fact]
	public void NextLevel_StopsAtTheFifth()
	{
		Write("Guanshu.txt", "4");
		Main main = Launch();
		main.NextLevelGame();
		scene.Frame(0.1f);
		// Saved level 4 is the fifth level, with 20 pins; asking for the next one leaves the save
		// at 4.
		Assert.Equal("20", main.JianshuT.text);
		Assert.Equal("4", Saved("Guanshu.txt"));
	}

	[Fact]
	public void FaSheT_FiresNothingOutsideARoundOrWithNoPinsLeft()
	{
		Main main = Launch();
		Click("StartButton");
		LoseRound();
		Click("FaSheT");
		Assert.Equal(0, main.JianWeiZhi.childCount);
		Click("ToTryButton");
		for (int i = 0; i < 6; i++)
		{
			// Invoking onClick directly runs no frame, so no pin reaches the target and every
			// fired pin stays under JianWeiZhi; the sixth finds none of level 1's 5 left.
			main.FaSheT.onClick.Invoke();
		}
		Assert.Equal(5, main.JianWeiZhi.childCount);
	}

	[Fact]
	public void Billing_PaidAddsTheDiamondsClosesTheShopAndSaves_CancelledSaysSo()
	{
		Main main = Launch();
		Click("ShopButton");
		// The stub answers "index|3"; "3" is taken as cancelled and "1" below as paid.
		CmBillingAndroid.Instance.Answer = "3";
		Click("Button1");
		Assert.Equal("您已取消购买！", Main.message);
		Assert.True(Shown(UIName.UIShop));
		CmBillingAndroid.Instance.Answer = "1";
		Click("Button1");
		Assert.Equal("您已成功购买210颗钻石！", Main.message);
		Assert.False(Shown(UIName.UIShop));
		// 50 at launch plus the 210 diamonds of Button1.
		Assert.Equal("260", main.HP_show.text);
		Assert.Equal("260", Saved("Manuml.txt"));
	}

	[Fact]
	public void Back_ClosesAnOpenShopOnlyThenLeaves()
	{
		Launch();
		Click("ShopButton");
		// Each Frame clears its keys at the end, so each Escape is seen once: the first only
		// closes the shop, and the second leaves.
		scene.Frame(0.1f, KeyCode.Escape);
		Assert.False(Shown(UIName.UIShop));
		Assert.False(CmBillingAndroid.Instance.Exited);
		scene.Frame(0.1f, KeyCode.Escape);
		Assert.True(CmBillingAndroid.Instance.Exited);
	}
}
