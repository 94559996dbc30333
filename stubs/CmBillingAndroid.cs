// Stand-in for China Mobile's billing plug-in (CmBillingAndroid): no payment can be made here.
// DoBilling answers as the plug-in does, by calling the callback on the named object, and the
// answer is always 2 (not paid) unless a test sets Answer itself.
using UnityEngine;

public class CmBillingAndroid
{
	public static readonly CmBillingAndroid Instance = new CmBillingAndroid();
	public bool Initialized;
	public bool Exited;
	public string Answer = "2";

	public void InitializeApp()
	{
		Initialized = true;
	}

	public void DoBilling(bool useSms, bool isRepeated, string index, string param, string objectName, string callback)
	{
		GameObject.Find(objectName).SendMessage(callback, index + "|" + Answer);
	}

	/// <summary>
	/// Records that the game asked to leave; the host stops.
	/// </summary>
	public void ExitWithUI()
	{
		Exited = true;
	}
}
