/*
 * The wizard character. It moves and jumps like the base class unless frozen, and respawns at the
 * last unused checkpoint it touched. GainFocus points the camera, the fall hazard and the wizard
 * animation at it. Freezing during a cast blocks input and turns on the cast particles. Kill also
 * ends the linked summon, leaves a death effect behind and respawns.
 */
using UnityEngine;

public class PlayerMainController : PlayerController
{
    // Start is called before the first frame update
    public Vector2 summonPos;
    public PlayerSummonController summon;
    public GameObject deathAnim;
    public GameObject castAnim;
    public GameObject upgradeAnim;

    /// <summary>
    /// Set in Start to the starting position, then replaced by each unused checkpoint touched.
    /// </summary>
    private Vector3 spawnPoint;
    private bool frozen;
    void Start()
    {
        spawnPoint = transform.position;
        frozen = false;
        facedir = 1;
        GainFocus();
    }

    public void Respawn()
    {
        transform.position = spawnPoint;
        // Velocity and rotation are cleared so no fall speed carries over to the spawn point.
        rigidBody.velocity = Vector2.zero;
        rigidBody.rotation = 0;
        frozen = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(!frozen)
        {
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.UpArrow))
            {
                Jump(jumpSpeed);
            }
        }
        // Ground state and velocity go to the animation script every frame, even while frozen.
        WizzardAnimScript.bOnGround = CheckGrounded();
        WizzardAnimScript.velocity = rigidBody.velocity;
    }


    /// <summary>
    /// Gravity still applies while frozen; only the arrow input is ignored.
    /// </summary>
    void FixedUpdate()
    {
        rigidBody.velocity = new Vector2(rigidBody.velocity.x, rigidBody.velocity.y - gravity);
        if (!frozen && Input.GetKey(KeyCode.RightArrow))
        {
            SetHorizontalVelocity(moveSpeed);
        }
        if (!frozen && Input.GetKey(KeyCode.LeftArrow))
        {
            SetHorizontalVelocity(-moveSpeed);
        }

        // Zero horizontal velocity keeps the last facing, unlike the base class.
        if (rigidBody.velocity.x > 0)
        {
            facedir = 1;
        }
        if (rigidBody.velocity.x < 0)
        {
            facedir = -1;
        }
    }

    public void SetPlayerFrozen(bool inp)
    {
        frozen = inp;
        if(inp)
        {
            // Cast particles emit 60 per second while frozen and none otherwise.
            castAnim.GetComponent<ParticleSystem>().emissionRate = 60;
        }
        else
        {
            castAnim.GetComponent<ParticleSystem>().emissionRate = 0;
        }
    }

    public bool IsFrozen()
    {
        return frozen;
    }

    public void GainFocus()
    {
        CameraController.SetFollowTarget(this);
        CameraController.SetOffset(new Vector2(0, 1));
        CameraController.SetZoom(1);
        DestroyByFall.SetFollowTarget(this);
        WizzardAnimScript.bCasting = false;
    }

    public override void Kill()
    {
        // The summon's Kill unfreezes this player, returns focus to it and clears the runes before
        // Respawn moves it.
        summon.Kill();
        GameObject obj = Instantiate(deathAnim);
        obj.transform.position = transform.position;
        Respawn();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "CheckPoint")
        {
            CheckPointController checker = other.gameObject.GetComponent<CheckPointController>();
            // Each checkpoint is taken only once. Later touches leave spawnPoint alone.
            if (checker.IsActive())
            {
                spawnPoint = checker.transform.position;
                checker.Use();
                Debug.Log("Triggered");
            }
        }
    }
}
