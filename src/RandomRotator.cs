/*
 * Turns the object each frame by the Euler angles (x, y, z) times speed per second.
 */
using UnityEngine;

public class RandomRotator : MonoBehaviour
{

	public float speed, x, y, z;

	void Update()
	{
		transform.Rotate(new Vector3(x, y, z) * Time.deltaTime * speed);
	}

}
