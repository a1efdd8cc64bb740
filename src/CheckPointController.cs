/*
 * A checkpoint stays usable until Use is called once, which shrinks it and turns on its
 * RandomRotator.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckPointController : MonoBehaviour
{
    private bool isActive;

    // Start is called before the first frame update
    private void Start()
    {
        isActive = true;
    }

    public bool IsActive()
    {
        return isActive;
    }

    public void Use()
    {
        isActive = false;
        transform.localScale = new Vector3(.4f, .4f, .4f);
        gameObject.GetComponent<RandomRotator>().enabled = true;
    }
}
