/*
 * Plays a death burst. Every delay seconds, up to three times, it spawns a ring of eight child
 * copies of rockmanPrefab in the shared baseColor. Each frame it moves every copy outward, and it
 * destroys the whole object once the timer passes three seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class GenieDeathParticleController : MonoBehaviour
{
    public ParticleSystem rockmanPrefab;
    public float pewSpeed;
    public float delay;
    public static Color baseColor;

    private float timer;
    private int spawnCount;
    private List<ParticleSystem> rockmanPews;


    // Start is called before the first frame update
    void Start()
    {
        // Starting at 0.1 instead of 0 brings the first ring 0.1 s sooner.
        timer = 0.1f;
        rockmanPews = new List<ParticleSystem>();
        spawnCount = 0;
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if (timer > delay && spawnCount < 3)
        {
            timer -= delay;
            for(int i = 0; i < 8; i++)
            {
                ParticleSystem ps = Instantiate(rockmanPrefab);
                ps.transform.SetParent(transform);
                ps.transform.localPosition = Vector3.zero;
                ps.startColor = baseColor;
                rockmanPews.Add(ps);
            }
            spawnCount++;
        }

        int count = rockmanPews.Count;
        for(int i=0;i<count;i++)
        {
            // Each copy takes one of eight 45° spokes from i%8, turned a further 45° for every
            // ring spawned so far. Since spawnCount is shared, all rings turn when a new one
            // appears.
            Vector3 pewVect = Quaternion.Euler(0,0,(45*spawnCount)+((360.0f/8)*(i%8))) * Vector3.up * pewSpeed * Time.deltaTime;
            rockmanPews[i].transform.position = rockmanPews[i].transform.position + pewVect;
            // Emission stops once timer passes 0.5. Because timer drops by delay at each spawn,
            // this can happen between rings.
            if (timer > 0.5f)
                rockmanPews[i].enableEmission = false;
        }
        if(timer > 3.0f)
        {
            Destroy(gameObject);
        }
    }
}
