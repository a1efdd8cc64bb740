using UnityEngine;

/// <summary>
/// Killing surface. With follow set, it tracks the focused character's x so it stays beneath them.
/// </summary>
public class DestroyByFall : MonoBehaviour
{
    public static PlayerController player;
    public bool follow;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if(follow)
            transform.position = new Vector2(player.transform.position.x, transform.position.y);
    }

    /// <summary>
    /// Any Player-tagged object touching it dies through its own Kill override.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D other)
    {
        if(other.gameObject.tag == "Player")
        {
            other.gameObject.GetComponent<PlayerController>().Kill();
        }
    }

    public static void SetFollowTarget(PlayerController target)
    {
        player = target;
    }
}
