using UnityEngine;

public class GenieControlScript : MonoBehaviour {

	private int LAYER_ENV;

	// Use this for initialization
	void Start () {
		// GetMask returns a bit mask, so the ground ray only hits Environment objects.
		LAYER_ENV = LayerMask.GetMask(new string[] {"Environment"});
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
			// Airborne input drops to 20%. Horizontal force is move*100/(1+speed): 100 at rest, 20
			// at speed 4.
			move *= 0.2f;
			jump = 0.0f;
		}
		else {
			if (jump > 1.0f) {
				// GetButtonDown holds only on the press frame, giving one impulse per press.
				body.AddForce(new Vector3(0.0f, jump, 0.0f), ForceMode.Impulse);
			}
		}

		// allow air control; scaled so the frames of one physics step add up to one step's force
		GetComponent<Rigidbody>().AddForce(new Vector3(move * 100 / (1 + GetComponent<Rigidbody>().velocity.magnitude), 0, 0) * Time.deltaTime / Time.fixedDeltaTime);

		// give velocity info to animation
		GenieAnimScript.bOnGround = bGrounded;
		GenieAnimScript.velocity = GetComponent<Rigidbody>().velocity;

	}

}
