/*
 * Assigning NinjaId loads that ninja's animator controller from Resources; ApplyAction then moves
 * the object and plays a named animation state.
 */
using UnityEngine;

public class FollowerNinja : MonoBehaviour {

	private int m_line = 0;
	public int Line
	{
		get { return m_line; }
		set { m_line = value; }
	}

	private int m_ninjaId;
	public int NinjaId
	{
		get { return m_ninjaId; }
		set { setNinja(value); }
	}

	private void setNinja(int ninjaId)
	{
		m_ninjaId = ninjaId;
		string strNinjaId = ninjaId.ToString();
		// Pads single-digit ids to two digits, so id 7 loads Animation/Ninja/07/Ninja_07.
		if (ninjaId < 10)
		{
			strNinjaId = "0" + strNinjaId;
		}
		string fileAnim = "Animation/Ninja/" + strNinjaId + "/Ninja_" + strNinjaId;
		Animator anim = GetComponent<Animator>();
		anim.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>(fileAnim);
	}

	public void ApplyAction(NinjaAction action)
	{
		transform.position = action.position;
		// An empty animation name only moves the ninja.
		if (string.Empty != action.animation){
			GetComponent<Animator>().Play(action.animation);
		}
	}
}
