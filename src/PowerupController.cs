using UnityEngine;

public class PowerupController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Destroys only this component; the GameObject remains.
    /// </summary>
    public void Use()
    {
        Destroy(this);
    }
}
