/*
 * One climbable wall that spawns a floor-dependent item as a child named Item. When the Ninja
 * rises more than 8 units above it, the wall moves above the highest wall, advances its floor by
 * the wall count and repositions its gap. Walls creates each one and calls Initialize, then
 * Reposition.
 */
using UnityEngine;
using PelbeLor.Library.Unity;

public class Wall : MonoBehaviour {
	private Ninja m_ninja;
	private Wall[] m_walls;
	private GameObject m_guide;
	private int m_floor;


	// Use this for initialization
	void Start () {
		m_ninja = GameObject.Find("Ninja").GetComponent<Ninja>();
		DropItem ();
	}
	
	// Update is called once per frame
	void Update () {
		if( m_ninja.transform.position.y - transform.position.y > 8 ) {
			Transform trans = transform.FindChild("Item");
			
			if( null != trans ) {
				Destroy( trans.gameObject );
			}
			
			Respawn();
		}
	}
	
	void OnDisable()
	{
		Destroy (gameObject);
	}
	
	public void Initialize( int floor )
	{
		m_guide = transform.FindChild ("Guide").gameObject;
		m_guide.SetActive (false);
		SetFloor (floor);
	}
	
	public void SetFloor( int floor )
	{
		m_floor = floor;
		
		if (m_floor == 1) {
			m_guide.SetActive(true);
		} else {
			m_guide.SetActive(false);
		}
	}
	
	public void Reposition( Vector3 origin ) 
	{
		
		Vector3 pos = origin;
		// The wall shifts left of the origin by 0.1 to 2.5 and wraps back right by 4 if x falls
		// below -2. For example, origin 0 with a shift of 2.3 gives -2.3, then 1.7. Floor 1 is
		// pinned at x 1.
		pos.x = pos.x - Random.Range (0.1f, 2.5f);
		
		if( pos.x < -2.0f )
		{
			pos.x += 4;
		}
		if( m_floor == 1)
		{
			pos.x = 1;
		}
		transform.position = pos;

		// 段数が多くなると余剰幅を小さくするように調整
		float w = 4.9f;
		// Half-gap width shrinks with floor: floor 15 gives 4.8 + 5/10 × 0.1 = 4.85, and floor 100
		// gives 4.5.
		if( 10 > m_floor ) {
			w = 4.9f;
		} else if( 20 > m_floor ) {
			w = 4.8f + (20.0f - m_floor) / 10.0f * 0.1f;
		} else if( 30 > m_floor ) {
			w = 4.7f + (30.0f - m_floor) / 20.0f * 0.1f;
		} else if( 40 > m_floor ) {
			w = 4.6f + (50.0f - m_floor) / 30.0f * 0.1f;
		} else {
			w = 4.5f + (100.0f - m_floor) / 50.0f * 0.1f;
		}
		
		transform.Find("Cloud_Left").localPosition = new Vector3(-w, 0);
		transform.Find("Cloud_Right").localPosition = new Vector3(w, 0);
	}
	
	public void Respawn() 
	{
		

		Vector2 lastWall = transform.position;
		
		if(m_walls == null)
		{
			m_walls = GameObject.FindObjectsOfType<Wall> ();
		}
		foreach (Wall w in m_walls) {
			if( lastWall.y < w.transform.position.y )
			{
				lastWall = w.transform.position;
			}
		}
		
		// m_walls is cached on the first respawn. With ten walls, for example, floor 1 becomes
		// floor 11 and the wall sits 2 above the highest one.
		SetFloor (m_floor + m_walls.Length);
		
		lastWall.y += 2f;
		
		transform.position = lastWall;
		Reposition (lastWall);
		
		transform.Find ("ScoreZone").gameObject.SetActive(true);
		
		DropItem ();
	}
	
	public void DropItem()
	{
		GameObject gameitem = GameLevelManager.Instance.DropItem(m_floor);
		if (null == gameitem) {
			return;		
		}
		GameObject child =  Instantiate (gameitem) as GameObject;
		child.transform.parent = transform;
		child.name = "Item";
		
	}
}
