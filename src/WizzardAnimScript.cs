/*
 * Animates a wizard model's hat, head, body and robe end from static velocity, ground and casting
 * values that another script writes each frame. Update starts a short jump timer when the ground
 * flag drops, turns the model toward its horizontal movement, then poses the parts. Offsets are
 * added to the rest positions saved in Awake. The gait phase speeds up with ground speed, and the
 * jump timer drives a squash-and-stretch stretch.
 */
using UnityEngine;

public class WizzardAnimScript : MonoBehaviour {

	// wizzard references
	public Transform hat;
	public Transform head;
	public Transform body;
	public Transform robeend;
	public Transform model;

	// animation info
	private float gaitPhase;
	private Vector3 hatPos;
	private Vector3 headPos;
	private Vector3 bodyPos;
	private Vector3 robeEndPos;

	// jump timer to implement squash n stretch
	private bool bWasOnGround;
	private float jumpTimer;

	// public properties
	public static Vector3 velocity { get; set; }
	public static bool bOnGround { get; set; }
	public static bool bCasting { get; set; }

	// Use this for initialization
	void Awake () {
		// Rest positions are the base for each frame's offsets, so the offsets never add up over
		// time.
		hatPos = hat.transform.localPosition;
		headPos = head.transform.localPosition;
		bodyPos = body.transform.localPosition;
		robeEndPos = robeend.transform.localPosition;
		bWasOnGround = true;
	}
	
	// Update is called once per frame
	void Update () {

		// check starting jump
		if (!bOnGround && bWasOnGround) {
			// The offsets below scale with this value, so at take-off the robe end moves -0.2 and
			// the body +0.2 along local z.
			jumpTimer = 0.4f;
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
			// Brings z into -180..180 so the turn toward 90 takes the short way.
			if (euler.z > 180) {
				euler.z = euler.z - 360;
			}
			else if (euler.z < -180) {
				euler.z = euler.z + 360;
			}
			if (euler.z < 90) {
				euler.z = euler.z + 360.0f * Time.deltaTime;
				if (euler.z > 90) {
					euler.z = 90;
				}
			}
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
			if (euler.z > -90) {
				euler.z = euler.z - 360.0f * Time.deltaTime;
				if (euler.z < -90) {
					euler.z = -90;
				}
			}
			model.localEulerAngles = euler;
		}

	}

	public void UpdateModelAnimation() {

		float move = Mathf.Abs(velocity.x);

		// animation based on velocity
		if (move > 0.1f && bOnGround) {
			// At velocity.x 2 the phase gains 4 per second, so one cycle of length 2 takes 0.5 s.
			gaitPhase += Time.deltaTime * move * 2;
		}
		else {
			gaitPhase += Time.deltaTime * (bCasting ? 2 : 0.2f);
		}
		if (gaitPhase > 1.0f) {
			gaitPhase -= 2.0f;
		}
		// A parabola equal to 1 at phase 0 and 0 at ±1, so it stays continuous when the phase
		// wraps.
		float anim = 1.0f - gaitPhase * gaitPhase;

		if (bCasting) {

			// reset robe / body positions from jump
			robeend.transform.localPosition = robeEndPos;
			// As anim goes from 0 to 1, the body bobs between -0.15 and 0.05 on z.
			body.transform.localPosition = bodyPos + new Vector3(0.0f, 0.0f, anim * 0.2f - 0.15f);

			// All four parts share one lean of -3 to -7 degrees.
			robeend.localEulerAngles = new Vector3(-3 + anim * -4, 0.0f, 0.0f);
			body.localEulerAngles = new Vector3(-3 + anim * -4, 0.0f, 0.0f);
			head.localEulerAngles = new Vector3(-3 + anim * -4, 0.0f, 0.0f);
			hat.localEulerAngles = new Vector3(-3 + anim * -4, 0.0f, 0.0f);

		}
		else {

			// squash & stretch jump effect
			robeend.transform.localPosition = robeEndPos + new Vector3(0.0f, 0.0f, -jumpTimer * 0.5f);
			// The body rises and the robe end drops by half the timer, stretching the figure. The
			// gait lowers the body by up to 0.1.
			body.transform.localPosition = bodyPos + new Vector3(0.0f, 0.0f, jumpTimer * 0.5f + anim * -0.1f);

			robeend.localEulerAngles = new Vector3(move * 2, 0.0f, 0.0f);
			body.localEulerAngles = new Vector3(move * 1.5f, 0.0f, 0.0f);
			head.localEulerAngles = new Vector3(move * -2, 0.0f, 0.0f);
			// Speed tips the hat back, and anim adds up to -6 degrees more.
			hat.localEulerAngles = new Vector3((move + 3.0f * anim) * -2, 0.0f, 0.0f);

		}
		
	}

}
