/*
 * Fades a tutorial image in as the camera's follow target gets near it. The squared alpha rises
 * from 0 at maxDistance to 1 at minDistance and goes past 1 closer in.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialImageController : MonoBehaviour
{
    public Image img;

    public float maxDistance;
    public float minDistance;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Reads CameraController.player, so whichever character has focus drives the fade.
        Vector2 playerPosition = CameraController.player.transform.position;
        Vector2 relativePosition = playerPosition - (Vector2)transform.position;
        float distance = relativePosition.magnitude;
        if(distance < maxDistance)
        {
            // With minDistance 1, maxDistance 5 and a distance of 3, alpha is 0.5, shown as 0.25.
            float alpha = 1 - (distance - minDistance) / (maxDistance - minDistance);
            Debug.Log(alpha);
            img.color = new Color(1, 1, 1, alpha * alpha);
        }
        else
        {
            img.color = new Color(1, 1, 1, 0);
        }
    }
}
