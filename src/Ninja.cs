/*
 * Player character run as a state machine driven by jump input, trigger contacts and physics
 * velocity. Each fixed step it slides sideways, advances its state, and records its position and
 * any animation change into a rolling history. Dying reports floor, combo, chocolate and follower
 * count to GameManager, then resets those counters. Followers replay the history with a delay set
 * by their line.
 */
using UnityEngine;
using System.Collections.Generic;
using PelbeLor.Library.Algorithm;
using PelbeLor.Library.Unity;

public class Ninja : MonoBehaviour {
	public enum State : int
	{
		kInvalid = 0,
		kAppear,
		kIdle,
		kDoJump,
		kJumping,
		kFall,
		kDying,
		kDie,
	};

	State m_state = State.kInvalid;
	public State CurrentState 
	{
		get { return m_state; }
	}

	private Animator m_animator;
	private int m_jumpCount;
	/// <summary>
	/// Height captured on entering Idle. Dropping below it while idle means the ninja has walked
	/// off a wall and starts falling.
	/// </summary>
	private float m_posY;
	private GameObject m_dust;
	private int m_floor;
	private int m_comboBonus;
	private int m_choco;

	private AudioSource m_jumpSound;
	private AudioSource m_doubleJumpSound;
	private AudioSource m_DyingSound;
	private AudioSource m_hitSound;
	private AudioSource m_floorSound;

	public GameObject m_explosion;
	/// <summary>
	/// Set whenever an animation is played and cleared after each fixed step, so the history
	/// carries an animation name only on the step where it changed.
	/// </summary>
	public string m_lastAnimationChange = string.Empty;

	public GameObject Follower;

	/// プレイヤーのアクション情報
	private List<NinjaAction> m_actions;

	// プレイヤーについてくる追従キャラたち
	private List<FollowerNinja> m_followers;

	public int FollowerCount { get { return m_followers.Count; } }

	// Use this for initialization
	void Awake ()
	{
		TouchUtility.SetCallback ("BtJump", OnBtJumpCallback);
		m_dust = transform.Find ("Dust").gameObject;

		m_animator = GetComponent<Animator> ();
		m_jumpCount = 0;
		m_choco = 0;
		m_floor = 1;
		m_lastAnimationChange = string.Empty;


		m_actions = new List<NinjaAction> ();

		TMonoSingleton<UserManager>.Instance.ChangeNinja (TMonoSingleton<UserManager>.Instance.CurrentNinja);

		ChangeState (State.kIdle);

		m_jumpSound = transform.FindChild ("JumpSound").gameObject.audio;
		m_doubleJumpSound = transform.FindChild ("DoubleJumpSound").gameObject.audio;
		m_DyingSound = transform.FindChild ("DyingSound").gameObject.audio;
		m_hitSound = transform.FindChild ("HitSound").gameObject.audio;
		m_floorSound = transform.FindChild ("FloorSound").gameObject.audio;

		m_followers = new List<FollowerNinja> ();
	}

	// Update is called once per frame
	void Update () 
	{
		if( m_state == State.kIdle )
		{
			if( m_posY > transform.position.y )
			{
				ChangeState(State.kFall);
			}
		}
	}
	
	public void Dying() 
	{
		ChangeState (State.kDying);
	}
	
	public void OnBtJumpCallback( TouchPhase phase, Vector3 pos ) 
	{
		// Jumping is allowed while already jumping, so each press in the air is another jump that
		// counts toward the combo.
		if( m_state == State.kJumping || m_state == State.kIdle )
		{
			ChangeState( State.kJumping );
		}
	}

	void FixedUpdate() 
	{
		if (m_state != State.kDying && m_state != State.kAppear) {
			Vector3 pos = transform.position;
			// Horizontal wrap: x grows by 0.09 each fixed step and jumps from 3.2 or more back to
			// -3.2. Dying and Appear freeze it.
			if (3.2f <= pos.x) {
					pos.x = -3.2f;
			} else {
					pos.x += 0.09f;
			}
			transform.position = pos;
		}
		
		FixedUpdateState ();
		NinjaAction na = new NinjaAction();
		na.position = transform.position;
		na.animation = m_lastAnimationChange;
		m_lastAnimationChange = string.Empty;
		m_actions.Add (na);
		if (200 < m_actions.Count)
		{
			m_actions.RemoveAt(0);
		}

		// 子のリストを回す
		foreach (FollowerNinja f in m_followers)
		{
			// 何件前の行動をとるかはラインで決まるので、それに沿ったアクションインデックスを格納
			f.ApplyAction( m_actions[m_actions.Count-f.Line*7] );
		}
	}

	public void EarnedChoco(int amount) {
		m_choco += amount;
	}
	
	void OnTriggerEnter2D( Collider2D col ) {
		if ("Deadline" == col.tag) {
			ChangeState (State.kDying);
		} else if ("ScoreZone" == col.tag) {
			col.gameObject.SetActive (false);
			
			m_floor ++;
			
			GameObject.Find("CurrentFloor").GetComponent<GUIText>().text = (m_floor).ToString() + "F";
		} else if ("Floor" == col.tag) {
			
			if (m_state == State.kDying) {

				m_floorSound.Play ();

				Explosion ();
				ChangeState (State.kIdle);
				// Setting the height to -10 keeps the idle check in Update from treating this
				// landing as a fall.
				m_posY = -10f;
				
				TMonoSingleton<GameManager>.Instance.Ready ();
				
				// みんな爆発するんだよ！
				foreach (FollowerNinja f in m_followers)
				{
					Destroy(f.gameObject);
				}
				m_followers.Clear();
			}

		}
	}
	
	void ChangeState( State state ) {
		switch (m_state) {
		case State.kIdle:
			// Jump counts build up through Jumping and landing, and the total is banked when Idle
			// is next left. For example, two presses before landing leave m_jumpCount at 2, so the
			// next jump adds 2 to m_comboBonus, resets the count to 0 and then counts 1.
			if( 1 < m_jumpCount )
			{//２連続以上でジャンプした場合はコンボ回数分ボーナス
				m_comboBonus += m_jumpCount;
			}
			m_jumpCount = 0;
			m_dust.SetActive (false);
			break;
		case State.kDoJump:
			break;
		case State.kJumping:
			break;		
		case State.kDying:
			break;
		default:
			break;
		}
		
		m_state = state;
		switch (m_state) {
		case State.kIdle:
			m_posY = transform.position.y;
			m_animator.Play("Ninja_Idle");
			m_lastAnimationChange = "Ninja_Idle";
			m_dust.SetActive (true);
			break;
		case State.kDoJump:
			break;
		case State.kJumping:
			// The first jump of a sequence plays the normal sound and later presses play the
			// double-jump sound. Every press sets upward velocity to 12.1.
			++m_jumpCount;
			if (m_jumpCount <= 1) {
				m_jumpSound.Play ();
			} else {
				m_doubleJumpSound.Play ();
			}
			rigidbody2D.velocity = new Vector2 (0, 12.1f);
			m_animator.Play("Ninja_DoJump");
			m_lastAnimationChange = "Ninja_DoJump";
			break;
		case State.kFall:
			break;			
		case State.kDying:

			if (m_floor == 1) {
				rigidbody2D.velocity = new Vector2 (0, 5f);
			}
			m_hitSound.Play ();
			m_DyingSound.Play ();
			Explosion ();
			m_animator.Play ("Ninja_Dying");
			m_lastAnimationChange = "Ninja_Dying";

			// Counters are reported before being reset. The follower objects stay until the floor
			// contact while dying destroys them.
			TMonoSingleton<GameManager>.Instance.GameOver (m_floor, m_comboBonus, m_choco, m_followers.Count);
			m_floor = 1; 
			m_comboBonus = 0;
			m_jumpCount = 0;
			m_choco =0;
			break;
		default:
			break;
		}
	}
	
	void FixedUpdateState() {
		switch (m_state) {
		case State.kAppear:
			break;
		case State.kIdle:
			break;				
		case State.kDoJump:
			ChangeState(State.kJumping);
			break;			
		case State.kJumping:	
			if (rigidbody2D.velocity.y == 0) {
				ChangeState( State.kIdle );
			}
			break;
		case State.kFall:
			
			// A fall ends in death once vertical velocity reaches zero, with an upward bounce of
			// 5.
			if( rigidbody2D.velocity.y == 0 ) {
				rigidbody2D.velocity = new Vector2( 0, 5 );
				ChangeState( State.kDying );
			}
			break;	
		case State.kDying:
			break;
		default:
			break;
		}
	}



	public void Explosion() 
	{
		Instantiate ( m_explosion, transform.position, transform.rotation);
	}

	public void AddFollower()
	{
		GameObject clone = Instantiate (Follower, transform.position, transform.rotation) as GameObject;

		FollowerNinja follower = clone.GetComponent<FollowerNinja> ();

		// 並び順を指定
		follower.Line = m_followers.Count + 1;

		// 膝着きキャラと自分以外のキャラのリストを作っておく
		List<int> ninjaList = new List<int> ();
		ninjaList.AddRange (TMonoSingleton<UserManager>.Instance.NinjaList);

		// 忍者を重複させないように、すでに連れているキャラは省く
		foreach (FollowerNinja f in m_followers)
		{
			// Remove deletes one matching entry, so each follower's id and then the current
			// ninja's id are taken out before the random pick from the rest.
			ninjaList.Remove(f.NinjaId);
		}
		ninjaList.Remove (TMonoSingleton<UserManager>.Instance.CurrentNinja);
		follower.NinjaId = ninjaList[Random.Range(0, ninjaList.Count)];

		// エフェクトをつける
		GameObject explosionfollower = Instantiate (m_explosion) as GameObject;
		explosionfollower.transform.parent = follower.transform;
		explosionfollower.transform.localPosition = new Vector3(0, 0);

		// 追従キャラリストに保管しておく
		m_followers.Add (follower);
	}
}
