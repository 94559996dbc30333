/*
 * Sells diamond packs through an Android billing call and switches between two shop pages. Awake
 * fills a list of thirteen click handlers, and Start finds each named button and attaches the
 * handler at the same index, so ButtonsName and the Awake list must stay in the same order. A
 * purchase handler stores the pack size in BaoshiNum before it starts billing. The billing result
 * later arrives by method name at OnBillingResult, which reads that stored size, so a second
 * purchase started before the first result comes back would overwrite it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;
public class UIShopUIHandler : UIHandler {
    public GameObject Page1;
    public GameObject Page2;
    private int BaoshiNum;
    /// <summary>
    /// Each index here is paired with OnButtonClick[i] and ShopButtons[i]: Button0 to Button9 go to
    /// the first ten handlers, so Button4 gets the empty OnButtonClick5, and the last three names
    /// go to the page and close handlers.
    /// </summary>
    string[] ButtonsName = {"Button0","Button1","Button2","Button3","Button4"
						   ,"Button5","Button6","Button7","Button8","Button9","Close1","Close2","CloseShopButton"};
    Button[] ShopButtons = new Button[13];
    private List<UnityAction> OnButtonClick = new List<UnityAction>();
    void Awake()
    {
        OnButtonClick.Add(OnButtonClick1);
        OnButtonClick.Add(OnButtonClick2);
        OnButtonClick.Add(OnButtonClick3);
        OnButtonClick.Add(OnButtonClick4);
        OnButtonClick.Add(OnButtonClick5);
        OnButtonClick.Add(OnButtonClick6);
        OnButtonClick.Add(OnButtonClick7);
        OnButtonClick.Add(OnButtonClick8);
        OnButtonClick.Add(OnButtonClick9);
        OnButtonClick.Add(OnButtonClick10);
        OnButtonClick.Add(OnButtonClick11);
        OnButtonClick.Add(OnButtonClick12);
        OnButtonClick.Add(OnButtonClick13);
    }
    
    // Use this for initialization
	void Start () {
        for (int i=0; i<ButtonsName.Length; i++)
        {
            GameObject tem = GetbyName(ButtonsName[i]);
            if (tem != null)
            {
                ShopButtons[i] = tem.GetComponent<Button>();
            }
            ShopButtons[i].onClick.AddListener(OnButtonClick[i]);
        }
        this.Page1 = GetbyName("Page1");
        this.Page2 = GetbyName("Page2");
	}
    /// <summary>
    /// The second '|' separated field is the status: "1" credits the pack, "2" and "3" only set a
    /// message, and any other code does nothing.
    /// </summary>
    void OnBillingResult(string result)
    {
        string[] res = result.Split('|');
        if ("3" == res[1])
        {
            Main.message = "您已取消购买！";
        }
        else if ("1" == res[1])
        {
            Result();
        }
        else if ("2" == res[1])
        {
            Main.message = "未能成功购买，请重试！";
        }
    }
    private void Result()
    {
        // For example, Button1 stored 210, so an HP of 50 becomes 260.
        Main.HP = BaoshiNum + Main.HP;
        Main.message = "您已成功购买" + BaoshiNum + "颗钻石！";
        Main.UIMgr.HideUI(UIName.UIShop);
        Main.isJFCG = true;
    }
    //购买10钻
    private void OnButtonClick1()
    {
        BaoshiNum = 10;
        CmBillingAndroid.Instance.DoBilling(true, true, "001", string.Empty, gameObject.name, "OnBillingResult");
    }
    //购买210钻
    private void OnButtonClick2()
    {
        BaoshiNum = 210;
        CmBillingAndroid.Instance.DoBilling(true, true, "002", string.Empty, gameObject.name, "OnBillingResult");
    }
    //购买425钻
    private void OnButtonClick3()
    {
        BaoshiNum = 425;
        CmBillingAndroid.Instance.DoBilling(true, true, "003", string.Empty, gameObject.name, "OnBillingResult");
    }
    //购买650钻
    private void OnButtonClick4()
    {
        BaoshiNum = 650;
        CmBillingAndroid.Instance.DoBilling(true, true, "004", string.Empty, gameObject.name, "OnBillingResult");
    }
    private void OnButtonClick5()
    {
    }
    //购买1150钻
    private void OnButtonClick6()
    {
        BaoshiNum = 1150;
        // Product codes run on from "004" without a gap, even though the handler numbering skips
        // the empty OnButtonClick5.
        CmBillingAndroid.Instance.DoBilling(true, true, "005", string.Empty, gameObject.name, "OnBillingResult");
    }
    //购买1500钻
    private void OnButtonClick7()
    {
        BaoshiNum = 1500;
        CmBillingAndroid.Instance.DoBilling(true, true, "006", string.Empty, gameObject.name, "OnBillingResult");
    }
    //购买2000钻
    private void OnButtonClick8()
    {
        BaoshiNum = 2000;
        CmBillingAndroid.Instance.DoBilling(true, true, "007", string.Empty, gameObject.name, "OnBillingResult");
    }
    //购买2800钻
    private void OnButtonClick9()
    {
        BaoshiNum = 2800;
        CmBillingAndroid.Instance.DoBilling(true, true, "008", string.Empty, gameObject.name, "OnBillingResult");
    }
    //购买4500钻
    private void OnButtonClick10()
    {
        BaoshiNum = 4500;
        CmBillingAndroid.Instance.DoBilling(true, true, "009", string.Empty, gameObject.name, "OnBillingResult");
    }

    private void OnButtonClick11()
    {
        // Reached from Close1; it and Close2 swap which of the two pages is active.
        Page1.SetActive(false);
        Page2.SetActive(true);
    }
    private void OnButtonClick12()
    {
        Page1.SetActive(true);
        Page2.SetActive(false);
    }
    private void OnButtonClick13()
    {
        Main.UIMgr.HideUI(UIName.UIShop);
    }
}
