/*
 * Freezes this body on collision: touching a Jian-tagged object sets SJ.isOver, and touching a
 * Yuan-tagged object parents it there, raising SJ.isGuo and flagging a win when SJ.Zhenshu is
 * zero.
 */
using UnityEngine;

public class GiveZhen : MonoBehaviour {
	private bool isStuck;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnCollisionEnter2D(Collision2D co)
	{
		if (co.gameObject.tag=="Jian") 
		{
			gameObject.rigidbody2D.isKinematic=true;
			gameObject.rigidbody2D.gravityScale=0;
			SJ.isOver=true;
			// isStuck is set only in the Yuan branch, so an object that has already stuck is not
			// destroyed by a later Jian contact.
			if (!isStuck) 
			{
				Destroy(this.gameObject);

			}
		}
		if (co.gameObject.tag=="Yuan") 
		{
			gameObject.transform.SetParent(co.transform); 
			gameObject.rigidbody2D.isKinematic=true;
			gameObject.rigidbody2D.gravityScale=0;
			if (!isStuck) 
			{
				SJ.isGuo=true;
				isStuck=true;
			}
			if (SJ.Zhenshu==0) 
			{
				SJ.isOver=true;
				SJ.isCG=true;
			}
		}

	}
}
