// The start: builds the scene, then takes one command a line (click NAME, wait SECONDS, back) and
// prints what the screen shows after each, until the input ends or the game leaves.
using System.IO;

string save = Path.GetFullPath(args.Length > 0 ? args[0] : "save");
Directory.CreateDirectory(save);
Scene scene = Scene.Build(save);
System.Console.WriteLine(scene.Screen());
string line;
while (!CmBillingAndroid.Instance.Exited && (line = System.Console.ReadLine()) != null)
{
	string[] word = line.Trim().Split(' ', 2);
	float seconds;
	if (word[0] == "click" && word.Length == 2)
	{
		if (!scene.Click(word[1]))
		{
			System.Console.WriteLine("no active button " + word[1]);
			continue;
		}
	}
	else if (word[0] == "wait" && word.Length == 2 && float.TryParse(word[1], out seconds))
	{
		for (int i = 0; i < System.Math.Round(seconds * 10); i++)
		{
			scene.Frame(0.1f);
		}
	}
	else if (word[0] == "back")
	{
		scene.Frame(0.1f, UnityEngine.KeyCode.Escape);
	}
	else
	{
		System.Console.WriteLine("unknown command: " + line);
		continue;
	}
	System.Console.WriteLine(scene.Screen());
}
