/*
 * Procedurally animates a character model from three static values, velocity, bOnGround and
 * bCasting, which another script writes each frame. Update first runs a jump timer, then turns the
 * model toward its horizontal movement and swings the tail and both arms on a sine wave. The
 * statics belong to the class, so every instance reads the same values.
 */
using UnityEngine;

public class GenieAnimScript : MonoBehaviour {

	// genie references
	public Transform model;
	public Transform[] leftArm;
	public Transform[] rightArm;
	public Transform[] tail;

	// animation info
	private Vector3[] leftArmPositions;
	private Vector3[] rightArmPositions;
	private Vector3[] tailPositions;
	private float gaitPhase;

	// jump timer to implement squash n stretch
	private bool bWasOnGround;
	private float jumpTimer;

	// public properties
	public static Vector3 velocity { get; set; }
	public static bool bOnGround { get; set; }
	public static bool bCasting { get; set; }

	// Use this for initialization
	void Awake () {
		// save initial animation positions, which will be modified during animation
		leftArmPositions = new Vector3[leftArm.Length];
		rightArmPositions = new Vector3[rightArm.Length];
		tailPositions = new Vector3[tail.Length];

		for (int i = 0; i < leftArm.Length; i++) {
			leftArmPositions[i] = leftArm[i].position;
		}
		for (int i = 0; i < rightArm.Length; i++) {
			rightArmPositions[i] = rightArm[i].position;
		}
		for (int i = 0; i < tail.Length; i++) {
			tailPositions[i] = tail[i].position;
		}

		bWasOnGround = true;
	}
	
	// Update is called once per frame
	void Update () {

		// check starting jump
		if (!bOnGround && bWasOnGround) {
			// Set only on the frame bOnGround goes from true to false, then counted down to zero;
			// at 60 fps, 0.8 s lasts 48 frames.
			jumpTimer = 0.8f;
		}
		else if (jumpTimer > 0.0f) {
			jumpTimer -= Time.deltaTime;
			if (jumpTimer < 0.0f) {
				jumpTimer = 0.0f;
			}
		}

		// update orientation
		UpdateModelRotation();

		// update animation
		UpdateModelAnimation();

		// trigger jump animation
		bWasOnGround = bOnGround;

	}

	public void UpdateModelRotation() {

		// face model in direction of movement
		if (velocity.x > 0) {
			Vector3 euler = model.localEulerAngles;
			// localEulerAngles gives z in 0 to 360, so angles over 180 are made negative to turn
			// by the short way; for example 350 becomes -10.
			if (euler.z > 180) {
				euler.z = euler.z - 360;
			}
			else if (euler.z < -180) {
				euler.z = euler.z + 360;
			}
			if (euler.z < 90) {
				// Turns at 360 degrees per second and clamps at 90, so going from -90 to 90 takes
				// half a second.
				euler.z = euler.z + 360.0f * Time.deltaTime;
				if (euler.z > 90) {
					euler.z = 90;
				}
			}
			// Yaw grows with speed, so velocity.x of 3 gives 6 degrees.
			euler.y = velocity.x * 2;
			model.localEulerAngles = euler;
		}
		else if (velocity.x < 0) {
			Vector3 euler = model.localEulerAngles;
			if (euler.z > 180) {
				euler.z = euler.z - 360;
			}
			else if (euler.z < -180) {
				euler.z = euler.z + 360;
			}
			// Mirror of the branch above, turning toward -90.
			if (euler.z > -90) {
				euler.z = euler.z - 360.0f * Time.deltaTime;
				if (euler.z < -90) {
					euler.z = -90;
				}
			}
			euler.y = velocity.x * 2;
			model.localEulerAngles = euler;
		}

	}

	public void UpdateModelAnimation() {

		float move = Mathf.Abs(velocity.x);

		// increase phase
		gaitPhase += Time.deltaTime * (bCasting ? 2 : 0.7f);
		// Phase stays in -1..1 and wraps by 2, a whole sine period, so the sway stays smooth; at
		// 0.7 per second one cycle takes about 2.9 s.
		if (gaitPhase > 1.0f) {
			gaitPhase -= 2.0f;
		}

		// animate model gait
		float anim = Mathf.Sin(gaitPhase * Mathf.PI);

		if (bCasting) {

		}
		else {

			foreach (Transform segment in tail) {
				// anim adds up to ±5 degrees of sway and each unit of speed adds 3, so speed 2 at
				// the peak gives 11 degrees.
				segment.localEulerAngles = new Vector3(anim * 5 + move * 3, 0.0f, 0.0f);
			}

			foreach (Transform leg in leftArm) {
				leg.localEulerAngles = new Vector3(anim * 5 + move * 3, 0.0f, 0.0f);
			}

			foreach (Transform leg in rightArm) {
				leg.localEulerAngles = new Vector3(anim * 5 + move * 3, 0.0f, 0.0f);
			}
		}

	}

}
