/*
 * Keeps a list of named UI entries and shows or hides each one by name by setting its Isable flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIscenceManage
{
    List<UIScence> ListUIScence = new List<UIScence>();

    public void AddUI(string name, bool isable)
    {
        UIScence scence = new UIScence (name);
        if (scence != null)
        {
            ListUIScence.Add(scence);
            scence.Isable = isable;
        }
    }
    /// <summary>
    /// 通过名称获取对应的UI
    /// </summary>
    public UIScence GetByUIName(string name)
    {
        // Linear scan that returns the first match; AddUI does not check for duplicate names, so a
        // later entry with the same name is never found.
        foreach( UIScence scence in ListUIScence)
        {
            if( scence.Name == name)
            {
                return scence;
            }
        }
        return null;
    }
    /// <summary>
    /// 显示UI
    /// </summary>
    public void ShowUI(string name)
    {
        UIScence scence = GetByUIName(name);
        // An unknown name is ignored, both here and in HideUI.
        if( scence != null)
        {
            scence.Isable = true;
        }
    }
    /// <summary>
    /// 隐藏UI
    /// </summary>
    public void HideUI(string name)
    {
        UIScence scence = GetByUIName(name);
        if( scence != null)
        {
            scence.Isable = false;
        }
    }

}
