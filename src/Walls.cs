/*
 * Builds the starting stack: every 0.15 seconds it instantiates one wall until DefaultWallNum
 * exist, placing wall n at height -2 + 2n with floor n + 1.
 */
using UnityEngine;

public class Walls : MonoBehaviour {
	private const float m_kWallDelayTime = 0.15f;
	public GameObject Wall;

	public int DefaultWallNum = 10;

	float m_updateTime;
	int m_wallNum;
	Wall m_beforeWall;

	// Use this for initialization
	void Start () {

	}

	void OnEnable () {
		m_updateTime = m_kWallDelayTime;
		m_wallNum = 0;
		m_beforeWall = null;
	}

	void OnDisable () {

	}

	// Update is called once per frame
	void Update () 
	{
		if( m_wallNum < DefaultWallNum ) {
			if( m_updateTime >= m_kWallDelayTime ) {
				GameObject wall = Instantiate( Wall ) as GameObject;
				Vector3 pos = wall.transform.position;
				pos.y = -2 +  2 * m_wallNum;
				wall.transform.position = pos;
				wall.transform.parent = transform;
				Wall w = wall.GetComponent<Wall>();
				w.Initialize(m_wallNum+1);

				if (null == m_beforeWall) 
				{
					w.Reposition(w.transform.position);
				}
				else
				{
					// Each wall's x comes from the previous wall's x through Reposition, so
					// successive gaps are offset from one another. The first wall uses its own
					// position.
					w.Reposition(new Vector3(m_beforeWall.transform.position.x, w.transform.position.y));
				}
				m_beforeWall = w;
				++m_wallNum;
				m_updateTime = 0;
			} else {
				m_updateTime += Time.deltaTime;
			}
		}
		
	}
}
