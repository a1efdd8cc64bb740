/*
 * The summoned genie, a second mover that starts hidden. It gets its jump and move speed from the
 * rune counts SpellController passes in. It can spend charges on extra air jumps and timed dashes,
 * and the spell code fills those charges in spCommandCharges per command. Both counters reset
 * whenever the genie is grounded. Kill, also bound to Tab, hides the genie and hands focus and
 * control back to the wizard.
 */
using UnityEngine;

public class PlayerSummonController : PlayerController
{
    public PlayerMainController player;
    public float baseJump;
    public float incJump;
    public float baseMove;
    public float incMove;
    public GameObject deathAnimation;
    public float extraJumpMult;
    public float dashDuration;
    public float dashSpeed;
    private float dashTimer;

    /// <summary>
    /// Slots 1 to 3 are written by SetJump, SetLift and SetMove.
    /// </summary>
    private int[] BaseStats;
    private int spCommandAmt;

    /// <summary>
    /// A rune pattern that earns charges for one special move each time it appears in the cast
    /// runes. The constructor sets activated to true.
    /// </summary>
    public struct SpCommand
    {
        public int sequenceLength;
        public int[] commSequence;
        public bool activated;

        public SpCommand(int length, int[] sequence)
        {
            sequenceLength = length;
            commSequence = sequence;
            activated = true;
        }
    }
    /// <summary>
    /// Entry 0 feeds extra jumps and entry 1 feeds dashes, through the matching spCommandCharges
    /// slot.
    /// </summary>
    public SpCommand[] spCommandList;
    public int[] spCommandCharges;

    bool jumptried;
    private int extraJumpCnt;
    private int dashCnt;
    // Start is called before the first frame update
    void Start()
    {
        jumptried = false;
        BaseStats = new int[5];
        spCommandAmt = 2;
        spCommandList = new SpCommand[spCommandAmt];
        spCommandCharges = new int[spCommandAmt];

        spCommandList[0] = new SpCommand(2, new int[] { 1, 2 });//gain jump with green and then blue
        spCommandList[1] = new SpCommand(2, new int[] { 2, 3 });//gain dash with blue and red

        // Hides itself once the command lists exist; SpellController's Spawn activates it later.
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.UpArrow))
        {
            // The jump request is stored and carried out in FixedUpdate, so a press between
            // physics steps still counts.
            jumptried = true;
        }
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            Kill();
        }
        if(Input.GetKeyDown(KeyCode.D))
        {
            Dash();
        }
        GenieAnimScript.bOnGround = CheckGrounded();
        GenieAnimScript.velocity = rigidBody.velocity;
        // Landing restores all extra jumps and dashes.
        if(GenieAnimScript.bOnGround)
        {
            extraJumpCnt = 0;
            dashCnt = 0;
        }
    }

    void FixedUpdate()
    {
        // While a dash lasts, velocity is a flat dashSpeed in the facing direction with no
        // gravity, and input is skipped.
        if(Time.time <= dashTimer)
        {
            rigidBody.velocity = new Vector2(dashSpeed * facedir, 0);
            return;
        }
        rigidBody.velocity = new Vector2(rigidBody.velocity.x, rigidBody.velocity.y - gravity);
        if (Input.GetKey(KeyCode.RightArrow))
        {
            SetHorizontalVelocity(moveSpeed);
        }
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            SetHorizontalVelocity(-moveSpeed);
        }

        if(jumptried)
        {
            jumptried = false;
            Jump(jumpSpeed);
        }

        if (rigidBody.velocity.x > 0)
        {
            facedir = 1;
        }
        if (rigidBody.velocity.x < 0)
        {
            facedir = -1;
        }
    }

    public void SetJump(int inp)
    {
        BaseStats[1] = inp;
        // For example, baseJump 5, incJump 2 and three green runes give a jump speed of 11.
        jumpSpeed = baseJump + inp * incJump;
    }
    public void SetLift(int inp)
    {
        // Records the blue rune count without changing any speed.
        BaseStats[2] = inp;
    }
    public void SetMove(int inp)
    {
        BaseStats[3] = inp;
        moveSpeed = baseMove + inp * incMove;
    }
    public void GainFocus()
    {
        CameraController.SetFollowTarget(this);
        DestroyByFall.SetFollowTarget(this);
        CameraController.SetOffset(new Vector2(0, 0.1f));
        CameraController.SetZoom(1.5f);
        WizzardAnimScript.bCasting = true;
    }

    /// <summary>
    /// In the air, each charge of command 0 allows one jump at extraJumpMult times the strength,
    /// until the next landing.
    /// </summary>
    public override void Jump(float strength)
    {
        if (CheckGrounded())
            SetVerticalVelocity(strength);
        else if(extraJumpCnt < spCommandCharges[0])
        {
            SetVerticalVelocity(extraJumpMult * strength);
            extraJumpCnt++;
        }
    }

    public void Dash()
    {
        // Each charge of command 1 allows one dash per landing. dashTimer holds the time the dash
        // ends.
        if(dashCnt < spCommandCharges[1])
        {
            dashTimer = Time.time + dashDuration;
            dashCnt++;
        }
    }

    public override void Kill()
    {
        // The death effect appears only if the genie was active, so calling Kill while hidden just
        // hands control back to the wizard.
        if (gameObject.activeSelf)
        {
            GameObject obj = Instantiate(deathAnimation);
            obj.transform.position = transform.position;
        }
        player.GainFocus();
        player.SetPlayerFrozen(false);
        // Clearing the runes means the next summon needs a full new set.
        player.gameObject.GetComponent<SpellController>().ClearRunes();
        gameObject.SetActive(false);
    }

    public int GetSpCommandAmt()
    {
        return spCommandAmt;
    }
}
