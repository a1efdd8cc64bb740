/*
 * Shows a rune icon by loading the sprite for rune code 0 to 3 from Resources into img. Any other
 * code leaves the current sprite.
 */
using UnityEngine;
using UnityEngine.UI;
public class RuneSprite : MonoBehaviour
{
    public Image img;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// The sprite is loaded on every call, and SymbolManager calls this for every icon whenever a
    /// rune changes.
    /// </summary>
    public void UpdateSprite(int no)
    {
        switch(no)
        {
            case 0://empty
                img.sprite = Resources.Load<Sprite>("Sprite/Rune0");
                break;
            case 1://green
                img.sprite = Resources.Load<Sprite>("Sprite/Rune1");
                break;
            case 2://blue
                img.sprite = Resources.Load<Sprite>("Sprite/Rune2");
                break;
            case 3://red
                img.sprite = Resources.Load<Sprite>("Sprite/Rune3");
                break;
        }
    }
}
