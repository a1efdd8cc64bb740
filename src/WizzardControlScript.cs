using UnityEngine;

public class WizzardControlScript : MonoBehaviour {

	private int LAYER_ENV;

	// Use this for initialization
	void Start () {
		// GetMask yields a bit mask, restricting the ground ray to Environment objects.
		LAYER_ENV = LayerMask.GetMask(new string[] { "Environment" });
	}
	
	// Update is called once per frame
	void Update () {

		Rigidbody body = GetComponent<Rigidbody>();

		// move
		float move = Input.GetAxis("Horizontal");

		// jump
		float jump = Input.GetButtonDown("Jump") ? 10 : 0;

		// check grounded
		bool bGrounded = Physics.Raycast(transform.position, Vector3.down, 0.7f, LAYER_ENV);

		// limit aerial controls
		if (!bGrounded) {
			// In the air input drops to 20%. Force is move*100/(1+speed): 100 at rest, 20 at speed
			// 4.
			move *= 0.2f;
			jump = 0.0f;
		}
		else {
			if (jump > 1.0f) {
				// GetButtonDown is true only on the press frame, so one impulse per press.
				body.AddForce(new Vector3(0.0f, jump, 0.0f), ForceMode.Impulse);
			}
		}

		// allow air control; scaled so the frames of one physics step add up to one step's force
		GetComponent<Rigidbody>().AddForce(new Vector3(move * 100 / (1 + GetComponent<Rigidbody>().velocity.magnitude), 0, 0) * Time.deltaTime / Time.fixedDeltaTime);

		// give velocity info to animation
		WizzardAnimScript.bOnGround = bGrounded;
		WizzardAnimScript.velocity = GetComponent<Rigidbody>().velocity;

	}

}
