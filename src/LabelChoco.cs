using UnityEngine;
using PelbeLor.Library.Unity;

public class LabelChoco : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		// Rewritten every frame so the label follows currency changes; 12 shows "x12".
		GetComponent<UILabel>().text = "x" + TMonoSingleton<UserManager>.Instance.Choco.ToString();
	}
}
