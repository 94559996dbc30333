/*
 * Wraps one UI panel: the constructor loads the prefab "UI/" plus the name from Resources,
 * instantiates it inactive, and attaches the component type named by the name plus "UIHandler";
 * Isable shows or hides it.
 */
using UnityEngine;

public class UIScence 
{
	public GameObject myObject;
	private string _Name;
	public UIScence(string name)
	{
		Name=name;
		Object tempUIObject=Resources.Load("UI/"+name);
		// If no prefab is found, myObject stays null and nothing is instantiated.
		if(tempUIObject!=null)
		{

			myObject=Object.Instantiate(tempUIObject)as GameObject;
			myObject.SetActive(false);
			myObject.name=name; //赋值场景UI类名
			myObject.AddComponent(System.Type.GetType(name+"UIHandler")); //添加对应场景UI类名 脚本
		}
	
	}



	public bool Isable
	{
		get
		{
			return myObject.activeInHierarchy;
		}
		set
		{
			myObject.SetActive(value);
		}
	}

	public string Name
	{
		get
		{
			return _Name;
		}
		set
		{
			_Name=value;
		}
	}
}
