// Stand-in for NGUI, the UI plugin: its widgets keep their text and colours, and its tweens do not
// animate: they finish at once.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
}

public class UI2DSprite : MonoBehaviour
{
	public Color color;
}

public class UIButton : MonoBehaviour
{
	public Color defaultColor;

	/// <summary>Shows the default colour on the button's sprite.</summary>
	public void UpdateColor(bool shouldBeEnabled, bool immediate)
	{
		UI2DSprite sprite = GetComponent<UI2DSprite>();
		if (sprite != null) sprite.color = defaultColor;
	}
}

public class UITweener : MonoBehaviour
{
	public void PlayForward() { Debug.Log("UITweener.PlayForward: " + gameObject.name); }
}

public class UIPlayTween : MonoBehaviour
{
	public GameObject tweenTarget;
	/// <summary>The target is deactivated when its tweens finish.</summary>
	public bool disableWhenFinished;

	public void Play(bool forward)
	{
		Debug.Log("UIPlayTween.Play: " + gameObject.name);
		if (disableWhenFinished && tweenTarget != null) tweenTarget.SetActive(false);
	}
}

/// <summary>Gets NGUI's "OnClick" message of its object and hands it to onClick.</summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public VoidDelegate onClick;

	public static UIEventListener Get(GameObject go)
	{
		return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
	}

	private void OnClick()
	{
		if (onClick != null) onClick(gameObject);
	}
}
