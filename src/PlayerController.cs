/*
 * Base 2D platformer mover. FixedUpdate subtracts gravity from the vertical velocity each step and
 * sets horizontal speed from the arrow keys, and Update jumps on the up arrow. CheckGrounded
 * linecasts to groundCheck against the Ground layer. Jump and Kill are virtual so the wizard and
 * summon can change them.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public Rigidbody2D rigidBody;
    public float moveSpeed;
    public float jumpSpeed;
    public float gravity;
	public Transform groundCheck;

    protected int facedir;//-1L, 1R

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            Jump(jumpSpeed);
        }
    }

    void FixedUpdate()
    {
        // Gravity is applied by hand as a fixed amount per physics step.
        rigidBody.velocity = new Vector2(rigidBody.velocity.x, rigidBody.velocity.y - gravity);
        if (Input.GetKey(KeyCode.RightArrow))
        {
            SetHorizontalVelocity(moveSpeed);
        }
        // Holding both arrows ends at -moveSpeed because left is set last. With neither key held,
        // horizontal velocity keeps its old value.
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            SetHorizontalVelocity(-moveSpeed);
        }

        // Zero horizontal velocity counts as facing left.
        facedir = rigidBody.velocity.x > 0 ? 1 : -1;
    }

    public bool CheckGrounded()
    {
		// Only colliders on the layer named Ground count as ground.
		int layerMask = 1 << LayerMask.NameToLayer("Ground");

		RaycastHit2D hit = Physics2D.Linecast(transform.position, groundCheck.position, layerMask);
		if (hit)
		{
			return true;
		}
		else
			return false;
    }

    public virtual void Jump(float strength)
    {
        if (CheckGrounded())
            SetVerticalVelocity(strength);
    }

    public void SetHorizontalVelocity(float amount)
    {
        rigidBody.velocity = new Vector2(amount, rigidBody.velocity.y);
    }

    public void SetVerticalVelocity(float amount)
    {
        rigidBody.velocity = new Vector2(rigidBody.velocity.x, amount);
    }

    public int GetFaceDir()
    {
        return facedir;
    }

    public virtual void Kill()
    {

    }
}
