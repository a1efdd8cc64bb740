/*
 * Shows one rune icon per spell slot in a centred row. UpdateAmt reads the slot count from
 * SpellController, moves the existing icons and creates new ones from the rune prefab. UpdateRune
 * sets each icon's sprite from its slot's rune. Init must run before either.
 */
using UnityEngine;
using UnityEngine.UI;

public class SymbolManager : MonoBehaviour
{
	public SpellController spellController;
	public GameObject rune;

	private int curAmt;

	private Image[] runeSprites;

	// Start is called before the first frame update
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	public void Init()
	{
		// Sized to match the 12 rune slots in SpellController.
		runeSprites = new Image[12];
		curAmt = 0;
	}

	public void UpdateAmt()
	{
		int amt = spellController.GetMaxRuneCount();

		for (int i = 0; i < curAmt; i++)
		{
			runeSprites[i].rectTransform.anchoredPosition = new Vector3(GetOffset(i, amt), 0);
		}

		for (int i = curAmt; i < amt; i++)
		{
			runeSprites[i] = Instantiate(rune).GetComponent<Image>();
			runeSprites[i].transform.SetParent(transform, false);
			runeSprites[i].rectTransform.localScale = Vector3.one;
			runeSprites[i].rectTransform.anchoredPosition = new Vector3(GetOffset(i, amt), 0);
		}

		curAmt = amt;
	}

	private float GetOffset(int dex, int maxdex)
	{
		float index = dex + 1;
		float maxIndex = maxdex + 1;
		maxIndex /= 2.0f;
		// Icons sit 50 units apart, centred on zero: with 3 slots they get -50, 0 and 50.
		return 50 * (index - maxIndex);
	}

	public void UpdateRune()
	{
		for(int i=0;i<curAmt;i++)
		{
			RuneSprite controller = runeSprites[i].gameObject.GetComponent<RuneSprite>();
			controller.UpdateSprite(spellController.GetRuneNo(i));
		}
	}
}
