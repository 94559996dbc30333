/*
 * Panel names; each is also a Resources prefab name and, with "UIHandler" appended, the name of
 * its script type.
 */
using UnityEngine;

public class UIName
{

	public const string UITime="UITime";

	public const string UIShop="UIShop";
	
	public const string UIOver="UIOver";
	
	public const string UIWin="UIWin";

	public const string UIStart="UIStart";
}
