/*
 * Moves the camera each physics step toward its follow target plus an offset, and eases its depth
 * toward a target zoom. All of this state is static, so the characters change the target, offset
 * and zoom through the static setters. SetZoom looks up the main camera itself if Start has not
 * run yet.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public static Camera cam;
    public static PlayerController player;
    public float speed;
    public float speedupMult;

    private static Vector2 offset;

    /// <summary>
    /// Camera z at startup. SetZoom multiplies it, so -10 with a ratio of 1.5 gives a target of
    /// -15.
    /// </summary>
    private static float origZoom;
    private static float targZoom;

    // Start is called before the first frame update
    private void Start()
    {
        cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        origZoom = cam.transform.position.z;
        Debug.Log(origZoom);
    }

    private void FixedUpdate()
    {
        Vector3 targetpos;
        float newX, newY;
        targetpos = player.transform.position + (Vector3)offset;
        
        Vector2 distance = targetpos - transform.position;
        Vector2 norm = distance.normalized * speed * Time.fixedDeltaTime;
        // Snaps onto the target when one step at speed would pass it on either axis.
        if (Mathf.Abs(distance.x) < Mathf.Abs(norm.x) || Mathf.Abs(distance.y) < Mathf.Abs(norm.y))
        {
            newX = targetpos.x;
            newY = targetpos.y;
        }
        else if (distance.magnitude >= speedupMult * norm.magnitude)
        {
            newX = transform.position.x + distance.x / speedupMult;
            newY = transform.position.y + distance.y / speedupMult;
        }
        else
        {
            newX = transform.position.x + norm.x;
            newY = transform.position.y + norm.y;
        }

        // Depth moves an eighth of the remaining way to targZoom each step.
        transform.position = new Vector3(newX, newY, ((transform.position.z * 7 + targZoom)/8));
    }

    public static void SetOffset(Vector2 off)
    {
        offset = off;
    }

    public static void SetZoom(float zoomRatio)
    {
        if(cam == null)
        {
            cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
            origZoom = cam.transform.position.z;
        }
        targZoom = origZoom * zoomRatio;
    }

    public static void SetFollowTarget(PlayerController target)
    {
        player = target;
    }
}
