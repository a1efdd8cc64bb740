/*
 * Runs the wizard's rune spell. Q, W and E push green, blue and red runes into slots that
 * SymbolManager displays. Tab casts only when every slot is filled and the wizard is grounded.
 * Casting freezes the wizard, plays a summoning effect in the rune colours and counts down
 * summonDuration while the camera zooms and pans. At zero, Spawn places the genie and TallyRunes
 * turns the runes into its stats, tint and special-move charges. Each powerup adds one slot after
 * its own upgradeDuration timer.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpellController : MonoBehaviour
{
    public int runeAmt;

    public PlayerMainController playerMover;
    public PlayerSummonController summonMover;
    public SymbolManager symbolManager;
    public Material genieMaterial;
    public WizzardRuneParticles runeEffect;
    public SummoningParticleController summonEffect;

    public float upgradeDuration;
    public float summonDuration;
    private List<float> upgradeTime;
    private float summonTime;
    Vector2 summonSpawnLoc;

    /// <summary>
    /// Rune codes per slot are 0 empty, 1 green, 2 blue and 3 red. Only the first runeAmt of the 12
    /// entries are used.
    /// </summary>
    private int[] runeList;
    // Start is called before the first frame update
    void Start()
    {
        runeList = new int[12];
        // SymbolManager is set up here before UpdateAmt and UpdateRune read runeAmt and these
        // slots back through the getters.
        symbolManager.Init();
        symbolManager.UpdateAmt();
        symbolManager.UpdateRune();
        upgradeTime = new List<float>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!playerMover.IsFrozen())
        {
            if (Input.GetKeyDown(KeyCode.Q))
            {
                AddRune(1);
                runeEffect.runeColor = Color.green;
                GameObject sys = Instantiate(runeEffect.gameObject);
                sys.transform.position = transform.position;
            }
            if (Input.GetKeyDown(KeyCode.W))
            {
                AddRune(2);
                runeEffect.runeColor = Color.blue;
                GameObject sys = Instantiate(runeEffect.gameObject);
                sys.transform.position = transform.position;
            }
            if(Input.GetKeyDown(KeyCode.E))
            {
                AddRune(3);
                runeEffect.runeColor = Color.red;
                GameObject sys = Instantiate(runeEffect.gameObject);
                sys.transform.position = transform.position;
            }
            if (Input.GetKeyDown(KeyCode.Tab))
            {
                CastSpell();
                Debug.Log("Cast");
            }
        }
    }

    private void FixedUpdate()
    {
        if(upgradeTime.Count > 0)
        {
            // Each timer runs on its own. RemoveAt(i--) steps back so the entry that moves into
            // slot i is still handled this pass.
            for(int i = 0; i < upgradeTime.Count; i++)
            {
                upgradeTime[i] -= Time.fixedDeltaTime;
                if(upgradeTime[i] <= 0)
                {
                    AddMaxRuneCount(1);
                    upgradeTime.RemoveAt(i--);
                }
            }
        }

        if(summonTime > 0)
        {
            // Over the cast, the zoom ratio falls from 1.0 to 0.8. The offset moves from (0, 1) to
            // one unit sideways in the facing direction at height 0.
            CameraController.SetZoom(0.8f + 0.2f * summonTime / summonDuration);
            CameraController.SetOffset(new Vector2((1 - summonTime / summonDuration) * playerMover.GetFaceDir(), summonTime / summonDuration));
            summonTime -= Time.fixedDeltaTime;
            // Spawn runs once, on the step where the timer crosses zero.
            if(summonTime <= 0)
            {
                Spawn();
            }
        }
    }

    private void CastSpell()
    {
        // The cast needs at least one slot, no empty slot and the wizard on the ground. Otherwise
        // Tab does nothing.
        if (runeAmt > 0 && CheckRunes() && playerMover.CheckGrounded())
        {
            Debug.Log(playerMover.transform.position.x + playerMover.summonPos.x * playerMover.GetFaceDir() + "|" + (playerMover.transform.position.y + playerMover.summonPos.y));
            // summonPos is mirrored on x by the facing direction: summonPos (2, 0) while facing
            // left puts the genie two units to the left.
            summonSpawnLoc = new Vector2(playerMover.transform.position.x + playerMover.summonPos.x * playerMover.GetFaceDir(), playerMover.transform.position.y + playerMover.summonPos.y);
            playerMover.SetPlayerFrozen(true);

            WizzardAnimScript.bCasting = true;
            
            // One colour per slot, in slot order, for the summoning effect.
            Color[] arr = new Color[runeAmt];
            int i;
            for (i = 0; i < runeAmt; i++)
            {
                if (runeList[i] == 1)
                {
                    arr[i] = new Color(.2f, .9f, .2f);
                }
                if (runeList[i] == 2)
                {
                    arr[i] = new Color(.2f, .2f, .9f);
                }
                if (runeList[i] == 3)
                {
                    arr[i] = new Color(.9f, .2f, .2f);
                }
            }
            summonEffect.runeColors = arr;
            SummoningParticleController sys = Instantiate(summonEffect);
            sys.transform.position = summonSpawnLoc;

            // Starting the timer hands off to FixedUpdate, which calls Spawn when it runs out.
            summonTime = summonDuration;
        }
    }
    private void Spawn()
    {
        // The genie appears at the spot saved when the cast began.
        summonMover.transform.position = summonSpawnLoc;
        summonMover.gameObject.SetActive(true);
        summonMover.GainFocus();
        TallyRunes();
    }

    private void TallyRunes()
    {
        // Counts each rune colour by its code. baseMax ends as the count of the most common
        // colour, at least 1 since a cast needs filled slots.
        int[] baseStats = new int[5];
        int baseMax = 0;
        int i;
        for (i = 0; i < runeAmt; i++)
        {
            baseStats[runeList[i]]++;
            if (baseStats[runeList[i]] > baseMax)
                baseMax = baseStats[runeList[i]];
        }

        summonMover.SetJump(baseStats[1]);
        summonMover.SetLift(baseStats[2]);
        summonMover.SetMove(baseStats[3]);
        // Channels are scaled so the most common colour gets 0.5: red from red runes, green from
        // green and blue from blue. Two green and one red give (0.25, 0.5, 0).
        float match = 1 / (float)baseMax;
        Color tint = new Color(0.5f * baseStats[3] * match, 0.5f * baseStats[1] * match, 0.5f * baseStats[2] * match);
        genieMaterial.SetColor("_EmissionColor", tint);
        // Takes the first Light found on the genie or its children.
        Light lit = summonMover.GetComponentsInChildren<Light>()[0];
        lit.color = tint;

        int count = summonMover.GetSpCommandAmt();
        for(int j = 0; j < count; j++)
        {
            PlayerSummonController.SpCommand command = summonMover.spCommandList[j];
            if(command.activated)
            {
                int comCntr = 0;
                int len = command.sequenceLength;
                // Counts every position where the command's sequence appears in the slots. Runes
                // 1,2,1,2 give two matches for {1,2}.
                for(int k = 0; k < runeAmt - len + 1; k++)
                {
                    for(int l = 0; l < len; l++)
                    {
                        if(command.commSequence[l] != runeList[k + l])
                        {
                            break;
                        }
                        // Reached only when every earlier element matched, so only full matches
                        // are counted.
                        if(l == len - 1)
                        {
                            comCntr++;
                        }
                    }
                }
                // The match count becomes the genie's charges for that special move.
                summonMover.spCommandCharges[j] = comCntr;
                Debug.Log(comCntr);
            }
        }
    }

    private bool CheckRunes()
    {
        for (int i = 0; i < runeAmt; i++)
        {
            if (runeList[i] == 0)
                return false;
        }
        return true;
    }

    private void AddRune(int inp)
    {
        // With no slots, the rune keys do nothing.
        if (runeAmt == 0)
            return;
        // Fills the first empty slot if there is one.
        for (int i = 0; i < runeAmt; i++)
        {
            if(runeList[i] == 0)
            {
                runeList[i] = inp;
                symbolManager.UpdateRune();
                return;
            }
        }
        // When all slots are full, the oldest rune drops off the front and the new one goes last:
        // 1,2,3 plus 1 gives 2,3,1.
        for (int i = 0; i < runeAmt-1; i++)
        {
            runeList[i] = runeList[i+1];
        }
        runeList[runeAmt-1] = inp;
        symbolManager.UpdateRune();
    }

    public void AddMaxRuneCount(int inp)
    {
        runeAmt += inp;
        // Tells SymbolManager to lay out icons for the new slot count.
        symbolManager.UpdateAmt();
    }

    public void ClearRunes()
    {
        // Only the used slots are reset.
        for (int i = 0; i < runeAmt; i++)
        {
            runeList[i] = 0;
        }
        symbolManager.UpdateRune();
    }

    public int GetRuneNo(int index)
    {
        return runeList[index];
    }

    public int GetMaxRuneCount()
    {
        return runeAmt;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag == "Powerup")
        {
            Destroy(other.gameObject);
            GameObject obj = Instantiate(playerMover.upgradeAnim);
            // The upgrade effect is parented to the wizard so it moves with the wizard.
            obj.transform.parent = playerMover.transform;
            obj.transform.position = playerMover.transform.position;
            // FixedUpdate grants one slot when this timer runs out.
            upgradeTime.Add(upgradeDuration);
        }
    }
}
