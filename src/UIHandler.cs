/*
 * Base for panel scripts; GetbyName searches this object and all its descendants, inactive ones
 * included, and returns the first match or null.
 */
using UnityEngine;

public class UIHandler : MonoBehaviour {
	protected GameObject GetbyName(string name)
	{
		Transform[]childrenTransforms = this.GetComponentsInChildren<Transform>(true);  
		foreach(Transform child in childrenTransforms)
		{
			if(child.name == name)
			{
				return child.gameObject;
			}
		}  
		return null;
	}
}
