using UnityEngine;

public class Cloud : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Reset ();
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 pos = transform.position;
		// Moves a fixed amount per frame, so drift speed depends on frame rate.
		pos.x -= m_speed;
		transform.position = pos;
	}

	private float m_speed = 0.01f;

	public void Reset()
	{
		// Each cloud gets its own speed in [0.001, 0.01).
		m_speed = Random.Range (0.001f, 0.01f);
	}
}
