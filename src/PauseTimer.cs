/*
 * Shows a countdown of about three seconds on a child Label, then hides itself, resumes
 * SystemManager and re-enables touch.
 */
using UnityEngine;
using System.Collections;
using PelbeLor;
using PelbeLor.Library.Unity;

public class PauseTimer : MonoBehaviour
{
	public void StartTimer()
	{
		StartCoroutine (PauseCoroutine ());
	}
	
	IEnumerator PauseCoroutine()
	{	
		
		System.DateTime delayTime = System.DateTime.UtcNow.AddSeconds (2.9999f);
		int beforeSecond = 0;
		while (true) 
		{
			if ( delayTime < System.DateTime.UtcNow)
			{			
				gameObject.SetActive(false);		
				TMonoSingleton<SystemManager>.Instance.Resume();
				TMonoSingleton<TouchManager>.Instance.isTouchEnabled = true;
				break;
			}
			// Remaining whole seconds plus one, so 2.5 s left shows 3 and 0.4 s left shows 1.
			int currentSecond =(delayTime - System.DateTime.UtcNow ).Seconds + 1;
			if (beforeSecond != currentSecond)
			{
				GameObject label = transform.FindChild("Label").gameObject;
				label.GetComponent<UILabel>().text = currentSecond.ToString();
			}
			yield return null;
		}
	}
}
