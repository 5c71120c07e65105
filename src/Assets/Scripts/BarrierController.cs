/*
 * Moves an object back and forth between origin and target while active. It builds one ping-pong
 * animation curve per axis in Start, and each physics step samples all three at the scaled time
 * since the level loaded.
 */
using UnityEngine;

public class BarrierController : MonoBehaviour{

	public float speed = 1.0F;
	public bool active;
	public AnimationCurve animX;
	public AnimationCurve animY;
	public AnimationCurve animZ;
	public Vector3 origin;
	public Vector3 target;

	void Start()
	{
		// Keyframes at times 0 and 1 with ping-pong wrapping send the value from origin to target
		// and back again. At speed 1 one leg takes a second, and at 1.5 s the curve is halfway
		// back.
		animX = new AnimationCurve(new Keyframe(0, origin.x), 
								   new Keyframe(1, target.x));
		animX.preWrapMode = WrapMode.PingPong;
		animX.postWrapMode = WrapMode.PingPong;
		animY = new AnimationCurve(new Keyframe(0, origin.y), 
								   new Keyframe(1, target.y));
		animY.preWrapMode = WrapMode.PingPong;
		animY.postWrapMode = WrapMode.PingPong;
		animZ = new AnimationCurve(new Keyframe(0, origin.z), 
								   new Keyframe(1, target.z));
		animZ.preWrapMode = WrapMode.PingPong;
		animZ.postWrapMode = WrapMode.PingPong;
	}

	void FixedUpdate() {
		if (active == true) {
			// Position is assigned outright, so while active the curves override any other
			// movement of this transform.
			transform.position = new Vector3(animX.Evaluate(Time.timeSinceLevelLoad * speed), 
										     animY.Evaluate(Time.timeSinceLevelLoad * speed), 
											 animZ.Evaluate(Time.timeSinceLevelLoad * speed));
		}
	}

}
