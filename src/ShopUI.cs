using UnityEngine;

public class ShopUI : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		//closeボタンが押されたら
		UIEventListener.Get(transform.FindChild("BtBack").gameObject).onClick += OnButtonCloseClicked;
	}

	/// <summary>
	/// Closing the shop quits the whole application.
	/// </summary>
	public void OnButtonCloseClicked(GameObject go)
	{
		Application.Quit();
	}
}
