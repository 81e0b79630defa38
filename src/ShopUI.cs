using UnityEngine;

public class ShopUI : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		//closeボタンが押されたら
		UIEventListener.Get(transform.FindChild("BtBack").gameObject).onClick += OnButtonCloseClicked;
	}

	/// <summary>
	/// Closing the shop hands back to the game scene, which hides it and shows start.
	/// </summary>
	public void OnButtonCloseClicked(GameObject go)
	{
		FindObjectOfType<GameScene>().onShopClosed();
	}
}
