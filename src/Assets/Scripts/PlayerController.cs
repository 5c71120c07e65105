/*
 * Drives the player body with forces from keyboard axes or screen-quadrant mouse presses, pushes
 * it back toward the play area, and turns it into a free falling body when time runs out. Start
 * caches the end marker and Rigidbody and applies the GameController's trail and particle
 * settings, so both tagged objects must exist. While inactive it either drifts forward when flying
 * out or becomes active on the next step.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {

	public int speed;
	public bool active;
	public bool timeout;
	public bool flyingOut;
	Touch touch;
	float moveX;
	float moveY;
	float moveZ;
	private Rigidbody rb;
    private GameObject end;
	public int collectedCoins;
	// Use this for initialization
	void Start () {
		// A speed of 0 leaves the scene position as placed.
		if (speed != 0){
			transform.position = new Vector3(-8,2,0);
		}
        end = GameObject.FindGameObjectWithTag("End");
		rb = GetComponent<Rigidbody>();
		adjustQuality();
	}

	// Update is called once per frame
	void FixedUpdate () {
		if (active == true) {
			moveX = Input.GetAxis ("Vertical");
			moveY = 0.0f;
			moveZ = Input.GetAxis ("Horizontal");
			// A held mouse button overrides the axes: top right +x, bottom right moveZ 1, top left
			// moveZ -1, bottom left -x.
			if (Input.GetMouseButton(0)){
				if (Input.mousePosition.x > Screen.width / 2){
					if (Input.mousePosition.y > Screen.height / 2){
						moveX = 1.0f;
					} else {
						moveZ = 1.0f;
					}
				}
				else {
					if (Input.mousePosition.y > Screen.height / 2){
						moveZ = -1.0f;
					} else {
						moveX = -1.0f;
					}
				}
			}
			// Outside x 0 to end+2 or z -7 to 7 the input is replaced by a push back inward; moveZ
			// is negated below, so moveZ 1 above z 7 pushes toward -z.
			if (rb.transform.position.x < 0.0f) {
				moveX = 1.0f;
			} else if (rb.transform.position.x > end.transform.position.x + 2) {
				moveX = -1.0f;
			}
			if (rb.transform.position.z > 7.0f) {
				moveZ = 1.0f;
			} else if (rb.transform.position.z < -7.0f) {
				moveZ = -1.0f;
			}
		} else {
			if (flyingOut) {
				active = false;
				moveX = 1.0f;
			} else {
				active = true;
			}
		}
		if (timeout == false) {
			// Horizontal input maps to negative world z.
			Vector3 move = new Vector3 (moveX, moveY, -moveZ);
            rb.AddForce(move * speed);
			// While active the body is kept upright and pinned at height 2 after the force.
			if (active) {
				rb.transform.rotation = Quaternion.identity;
				rb.MovePosition(new Vector3(rb.position.x,2,rb.position.z));
			}

        }
	}

    /// <summary>
    /// Sets timeout, which stops all further forces in FixedUpdate, frees constraints and enables
    /// gravity so the body falls and tumbles, and zeroes the particle emission rate.
    /// </summary>
    public void TimeOut() {
		timeout = true;
		rb.constraints = RigidbodyConstraints.None;
		rb.useGravity = true;
		rb.freezeRotation = false;
		var emission = GetComponentInChildren<ParticleSystem>().emission;
		emission.rateOverTime = new ParticleSystem.MinMaxCurve(0.0f);
    }

	/// <summary>
	/// Applies the GameController's trails and particles flags to the child trail and particle
	/// emission.
	/// </summary>
	public void adjustQuality () {
		GameObject gameController = GameObject.FindWithTag ("GameController");
		GetComponentInChildren<TrailRenderer>().enabled = gameController.GetComponent<GameController>().trails;
		var emission = GetComponentInChildren<ParticleSystem>().emission;
		emission.enabled = gameController.GetComponent<GameController>().particles;
	}
}
