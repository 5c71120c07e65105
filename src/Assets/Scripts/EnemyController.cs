/*
 * Moves an enemy body each physics step according to its behaviour mode, and ends the player's run
 * on contact. Start caches the Rigidbody and the tagged player and builds two ping-pong curves
 * between the first two path points, so path needs at least two entries. Patrol samples those
 * curves from game time, Chase pushes the body toward the player by force, and other modes do
 * nothing. A collision with the player while the player's timeout flag is clear sets the
 * GameController's busted flag and deactivates the player.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour {

	public enum Behaviour
	{
		Patrol,
		Guard,
		Fixed,
		Chase, //aiming towards the player
		Attack
	}
	public bool active;
	public Behaviour behaviour;
	public Vector3 origin;
	public Vector3 target;
	public float speed = 2.0F;
	private Rigidbody rb;
	public Vector3[] path;
	public AnimationCurve anim = AnimationCurve.EaseInOut(0.0F,0.0F, 1.0F,1.0F);
	public AnimationCurve animX;
	public AnimationCurve animZ;
	public int waypoint = 1;
	public GameObject player;
	private GameObject gameController;

	// Use this for initialization
	void Start () {
		rb = GetComponent<Rigidbody>();
		origin = path[0];
		target = path[1];
		// With keys at t=0 and t=1 and PingPong wrapping, the value bounces between the two
		// points; e.g. origin.x 0, target.x 4, speed 2, Time.time 0.75 gives input 1.5, wrapped to
		// 0.5, which yields x 2.
		animX = new AnimationCurve(new Keyframe(0, origin.x), 
								   new Keyframe(1, target.x));
		animX.preWrapMode = WrapMode.PingPong;
		animX.postWrapMode = WrapMode.PingPong;
		animZ = new AnimationCurve(new Keyframe(0, origin.z), 
								   new Keyframe(1, target.z));
		animZ.preWrapMode = WrapMode.PingPong;
		animZ.postWrapMode = WrapMode.PingPong;
		player = GameObject.FindWithTag("Player");
 	}

	// Update is called once per frame
	void FixedUpdate () {
		if (active) {
			switch (behaviour) {
				case Behaviour.Patrol:
					updatePatrol();
					// Patrol sets position directly, so resetting rotation here keeps the body
					// upright whatever its contacts did.
					rb.transform.rotation = Quaternion.identity;
					break;
				case Behaviour.Chase:
					updateChase();
					break;
				case Behaviour.Attack:
					updateAttack();
					break;
			}
		}
	}

	void updatePatrol() {
		// Uses absolute Time.time, so the patrol phase does not restart when patrol begins; path y
		// values are ignored and height is pinned at 2.
		transform.position = new Vector3(animX.Evaluate(Time.time * speed), 2.0f, animZ.Evaluate(Time.time * speed));
	}

    void updateChase() {
		transform.LookAt(player.transform);
		// LookAt has just turned the local forward axis toward the player, so force accumulates
		// along that line each step instead of setting velocity.
		rb.AddRelativeForce(Vector3.forward * speed);
    }

    void updateAttack() {
    }

	void OnCollisionEnter(Collision collision) {
		// Matches by name, and the timeout check keeps a player who has already timed out from
		// being busted again.
		if (collision.gameObject.name == player.name && !player.GetComponent<PlayerController>().timeout) {
			Debug.Log("Player busted");
			gameController = GameObject.FindWithTag("GameController");
			gameController.GetComponent<GameController>().busted = true;
			player.GetComponent<PlayerController>().active = false;
		}
	}
}
