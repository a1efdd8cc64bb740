/*
 * A lever the player toggles with Shift while touching it. TriggerLever flips status and sets the
 * remaining tween time, and FixedUpdate uses that time to slide each affected object between its
 * starting local position and that position plus its offset over duration seconds. It also eases
 * the lever's rotation toward the new state. offset needs at least as many entries as
 * affectedObjs.
 */
using UnityEngine;

public class LeverController : MonoBehaviour
{
    public int status;
    private float curstatus;
    public GameObject lever;
    public GameObject[] affectedObjs;
    private Vector3[] initPos;
    public Vector3[] offset;
    public float duration;
    private float curDuration;

    // Start is called before the first frame update
    void Start()
    {
        curstatus = status;
        curDuration = 0;
        initPos = new Vector3[affectedObjs.Length];
        for(int i = 0; i < affectedObjs.Length; i++)
        {
            initPos[i] = affectedObjs[i].transform.localPosition;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift))
        {
            GameObject[] playerObjs = GameObject.FindGameObjectsWithTag("Player");
            foreach(GameObject playerObj in playerObjs)
            {
                // The lever fires once however many players touch it.
                if(GetComponent<Collider2D>().IsTouching(playerObj.GetComponent<Collider2D>()))
                {
                    TriggerLever();
                    break;
                }
            }
        }
    }

    private void FixedUpdate()
    {
        if (curDuration > 0)
        {
            curDuration -= Time.fixedDeltaTime;
            if (curDuration < 0)
            {
                curDuration = 0;
            }
            for (int i = 0; i < affectedObjs.Length; i++)
            {
                // The position factor is bar when status is 0 and 1 - bar when status is 1, so it
                // runs from 1 down to 0 or from 0 up to 1. The clamp above makes the last step
                // land exactly on the end.
                float tween = 1 - 2 * (curDuration / duration);
                float bar = (curDuration / duration);
                affectedObjs[i].transform.localPosition = initPos[i] + offset[i] * (bar + tween * status);
            }
        }
        // curstatus moves a fifth of the way to status each step, and the lever turns by 90° times
        // that change, so a full switch adds up to about 90°.
        float newstatus = (curstatus * 4 + status) / 5;
        lever.transform.RotateAround(transform.position, Vector3.forward, (curstatus - newstatus) * 90);
        curstatus = newstatus;
    }

    public void TriggerLever()
    {
        status = 1 - status;
        if (curDuration == 0)
            curDuration = duration;
        else
        {
            // Reversing mid-move keeps the objects where they are. With duration 2 and 0.5 s left
            // at status 1, 1.5 s remain at status 0, and both formulas give 0.75 of the offset.
            curDuration = duration-curDuration;
        }
    }
}
