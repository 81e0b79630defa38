/*
 * Base for pickups: a hit from a trigger collider tagged Ninja plays the sound, lets the subclass
 * award its reward, then plays Disappear.
 */
using UnityEngine;

public abstract class GameItemObjectBase : MonoBehaviour, IGameItem
{
	protected Animator m_animator;

	// Use this for initialization
	void Start ()
	{
		m_animator = GetComponent<Animator> ();
	}
	
	void OnTriggerEnter2D(Collider2D col)
	{ 
		if ("Ninja" == col.tag)
		{
			get();
		}
	}

	protected void get()
	{
		audio.Play ();
		earn();
		disappear ();
	}

	protected void disappear()
	{
		m_animator.Play ("Disappear");
	}
	protected abstract void earn ();
}
