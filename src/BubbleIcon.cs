/*
 * Shows the Bubble child only while the user's Choco can buy some unowned ninja with id 1 to 40,
 * rechecking whenever Choco changes.
 */
using UnityEngine;
using PelbeLor.Library.Unity;

public class BubbleIcon : MonoBehaviour {
	GameObject m_bubble;
	/// <summary>
	/// Last Choco value scanned, so the loop runs only on a change.
	/// </summary>
	private int m_dirtyChoco = 0;
	
	// Use this for initialization
	void Start () {
		m_bubble=this.transform.FindChild("Bubble").gameObject;
		m_bubble.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {

		int choco=UserManager.Instance.Choco;
		if(choco!=m_dirtyChoco){
			m_dirtyChoco=choco;
			
			for(int i=1;i<=40;i++){
				if(!UserManager.Instance.IsHaveNinja(i) && UserManager.Instance.Choco>=GameLevelManager.Instance.GetNinjaPrice(i)){
					m_bubble.SetActive(true);
					// The first affordable unowned ninja is enough.
					return;	
				}
			}
			m_bubble.SetActive(false);
		}
	}
}
