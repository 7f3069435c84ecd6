/*
 * Makes a block fade in and out on a cycle once it is enabled. While hidden it is on the viewport
 * layer, and while shown it is back on its own layer. With needTicket it runs only while
 * ApplicationData.isInvisibleBlockEnable is set, and with stopOnInvisible it is disabled five
 * seconds after leaving view. The first cycle starts once startTime seconds of enabled time have
 * passed.
 */
using UnityEngine;
using System.Collections;

public class InvisibleBlock : MonoBehaviour 
{
	public  float showPeriod = 3.0f;
	public  float hidePeriod = 3.0f;
	public  float startTime;
	public  bool  needTicket = true;
	public  bool  stopOnInvisible = true;

	private float timeCount;
	private int   startLayer;
	private SpriteRenderer sp;
	private bool     isEnable;
	private bool     lastIsEnable;
	private bool     isAlreadyBegin;
	
//-----------------------------------------------------------------------------------------------------		
	void Start()
	{	
		startLayer = this.gameObject.layer;
		this.gameObject.layer = LayerMask.NameToLayer("viewport");
		sp = GetComponent<SpriteRenderer>();
		sp.color = new Color(1,1,1,0);
		if (stopOnInvisible) MakeDisable();
	}
	
	private void Update()
	{
		if (!ApplicationData.isInvisibleBlockEnable && needTicket)
		{
			if (isEnable) Invoke("MakeDisable", 5f);
		}
		else
		{
			// Only the global flag changing from off to on enables the block here.
			if (!lastIsEnable && ApplicationData.isInvisibleBlockEnable)
			{
				CancelInvoke("MakeDisable");
				MakeEnable();			
			}
		}
		lastIsEnable = ApplicationData.isInvisibleBlockEnable;

		// MakeDisable resets timeCount, so the startTime wait applies again after each disable.
		if (isEnable)
		{
			timeCount += Time.deltaTime;
			if (!isAlreadyBegin && timeCount > startTime)
			{
				isAlreadyBegin = true;
				StartCoroutine(MakeShow());
			}
		}
	}

	
	//-----------------------------------------------------------------------------------------------------
	private IEnumerator MakeShow()
	{
		this.gameObject.layer = startLayer;
		for (int loop = 0; loop < 10; loop++)
		{
			sp.color = new Color (1, 1, 1, sp.color.a + 0.1f);
			yield return new WaitForSeconds(0.1f);
		}
		sp.color = new Color (1, 1, 1, 1);
		// The fade in and the fade out each take about 1 s, so subtracting 2 makes the whole
		// visible span roughly showPeriod; for example, 3 gives 1 + 1 + 1 s.
		yield return new WaitForSeconds(showPeriod - 2.0f);
		StartCoroutine(MakeHide());
	}
	
	//-----------------------------------------------------------------------------------------------------
	private IEnumerator MakeHide()
	{
		for (int loop = 0; loop < 10; loop++)
		{
			yield return new WaitForSeconds(0.1f);
			sp.color = new Color (1, 1, 1, sp.color.a - 0.1f);
		}
		sp.color = new Color (1,1,1,0);
		this.gameObject.layer = LayerMask.NameToLayer("viewport");
		yield return new WaitForSeconds(hidePeriod);
		// The show/hide loop continues only while enabled; else it clears isAlreadyBegin so Update
		// restarts it later, and a block enabled again before this point keeps this one loop.
		if (isEnable) StartCoroutine(MakeShow());
		else isAlreadyBegin = false;
	}
	
	//-----------------------------------------------------------------------------------------------------
	private void MakeEnable()
	{
		isEnable = true;
	}
	
	private void MakeDisable()
	{
		isEnable 	   = false;
		timeCount      = 0;
	}

	private void OnBecameInvisible()
	{
		if (stopOnInvisible) Invoke("MakeDisable", 5f);
	}
	
	private void OnBecameVisible()
	{
		if (ApplicationData.isInvisibleBlockEnable || !needTicket)
		{
			CancelInvoke("MakeDisable");
			if (!isEnable) MakeEnable();
		}
	}
}
