// The start's scene: what a Unity scene and the engine's 2D physics would do for Main, with blank
// placeholders for the art.
using UnityEngine;
using UnityEngine.UI;

public class Scene
{
	public Main main;

	/// <summary>
	/// Builds the objects Main needs, wires its fields, and only then lets Awake and Start run.
	/// </summary>
	public static Scene Build(string savePath)
	{
		Engine.NewScene();
		Application.platform = RuntimePlatform.Android;
		Application.persistentDataPath = savePath;
		GameObject prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		GameObject canvas = new GameObject("Canvas");
		GameObject host = new GameObject("Main");
		host.SetActive(false);
		Main main = host.AddComponent<Main>();
		main.my_parent = canvas.transform;
		main.HP_show = Make(canvas, "HP_show").AddComponent<Text>();
		main.Daoju_show = Make(canvas, "Daoju_show").AddComponent<Text>();
		main.JianshuT = Make(canvas, "JianshuT").AddComponent<Text>();
		main.ShopButton = Make(canvas, "ShopButton").AddComponent<Button>();
		main.FaSheT = Make(canvas, "FaSheT").AddComponent<Button>();
		main.JianWeiZhi = Make(null, "JianWeiZhi").transform;
		main.YuanWeiZhi = Make(null, "YuanWeiZhi").transform;
		main.Yuans = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			main.Yuans[i] = Make(prefabs, "Yuan" + (i + 1));
			main.Yuans[i].tag = "Yuan";
		}
		main.Jian = Make(prefabs, "Jian");
		main.Jian.tag = "Jian";
		main.Jian.AddComponent<Rigidbody2D>();
		main.Jian.AddComponent<GiveZhen>();
		main.Guo_auc = new AudioClip { name = "Guo" };
		main.Over_auc = new AudioClip { name = "Over" };
		main.Fashe_auc = new AudioClip { name = "Fashe" };
		main.Over_Aus = host.AddComponent<AudioSource>();
		main.BJ_Aus = host.AddComponent<AudioSource>();
		host.SetActive(true);
		Scene scene = new Scene { main = main };
		scene.Frame(0);
		return scene;
	}

	static GameObject Make(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.SetParent(parent.transform);
		}
		return go;
	}

	/// <summary>
	/// The physics first, as in Unity: each flying pin hits a stuck pin when the target has turned to
	/// within 10 degrees of where that pin stuck, else the target.
	/// </summary>
	public void Frame(float deltaTime, params KeyCode[] keys)
	{
		foreach (GiveZhen pin in main.JianWeiZhi.GetComponentsInChildren<GiveZhen>(false))
		{
			if (!pin.gameObject.rigidbody2D.isKinematic && main.YuanWeiZhi.childCount > 0)
			{
				Transform target = main.YuanWeiZhi.GetChild(0);
				float angle = main.YuanWeiZhi.localEulerAngles.z;
				GameObject other = target.gameObject;
				for (int i = 0; i < target.childCount; i++)
				{
					if (System.Math.Abs(((angle + target.GetChild(i).localEulerAngles.z) % 360 + 540) % 360 - 180) <= 10)
					{
						other = target.GetChild(i).gameObject;
					}
				}
				if (other == target.gameObject)
				{
					pin.transform.localEulerAngles = new Vector3(0, 0, -angle);
				}
				pin.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(other));
			}
		}
		Engine.Frame(deltaTime, keys);
	}

	/// <summary>
	/// Clicks the active button of that name, then runs one frame; false when there is none.
	/// </summary>
	public bool Click(string name)
	{
		GameObject go = GameObject.Find(name);
		Button button = go == null ? null : go.GetComponent<Button>();
		if (button == null)
		{
			return false;
		}
		button.onClick.Invoke();
		Frame(0.1f);
		return true;
	}

	public string Screen()
	{
		string shown = "";
		for (int i = 0; i < main.my_parent.childCount; i++)
		{
			GameObject screen = main.my_parent.GetChild(i).gameObject;
			if (screen.activeSelf && screen.GetComponent<UIHandler>() != null)
			{
				shown += screen.name + " ";
			}
		}
		string s = "screens: " + shown + "| stamina " + main.HP_show.text + " | message " + main.Daoju_show.text + " | pins " + main.JianshuT.text;
		GameObject time = GameObject.Find("Time");
		return time == null ? s : s + " | next +10 in " + time.GetComponent<Text>().text;
	}
}
