/*
 * Places one child particle system per rune color in a ring of radius 2 above this object, spins
 * the group at 200 degrees per second and pulls the ring inward. When the ring collapses, emission
 * stops, and a burst and a ring effect appear at the center, tinted with a color derived from the
 * rune colors. The object is destroyed six seconds later. Start also writes that color to
 * GenieDeathParticleController.baseColor, so that static field holds it only after Start has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class SummoningParticleController : MonoBehaviour
{
	public ParticleSystem baseParticles;
	public ParticleSystem subParticlePrefab;
	public ParticleSystem ringParticlePrefab;
	public ParticleSystem burstParticlePrefab;
	public Color[] runeColors;
	Color finalColor;
	float deathTimer;
	public List<Transform> particleXforms;

	// Use this for initialization
	void Start ()
	{
		deathTimer = -1;

		particleXforms = new List<Transform>();
		Vector3 pos = transform.position + new Vector3(0,1,0);
		float angle = 0;
		float deltaAngle = 360f/runeColors.Length;
		// The channels are summed here and divided by the count below, giving the average rune
		// color.
		Vector3 averageColor = Vector3.zero;
		foreach(Color col in runeColors)
		{
			ParticleSystem ps = Instantiate(subParticlePrefab);
			ps.transform.position = pos + Quaternion.Euler(0, angle, 0) * Vector3.forward * 2;
			ps.startColor = col;
			ps.transform.SetParent(transform);
			particleXforms.Add(ps.transform);
			angle += deltaAngle;
			averageColor.x += col.r;
			averageColor.y += col.g;
			averageColor.z += col.b;
		}
		averageColor *= 1f/runeColors.Length;

		// find highest color val:
		float highestColorVal = 0;
		// Each averaged channel is squared, then all channels are divided by the largest so the
		// strongest becomes 1. Red (1,0,0) and yellow (1,1,0) average to (1,0.5,0), which squares
		// to (1,0.25,0); squaring widens the gap between channels.
		finalColor.r = averageColor.x*averageColor.x;
		if (highestColorVal < finalColor.r)
			highestColorVal = finalColor.r;
		finalColor.g = averageColor.y*averageColor.y;
		if (highestColorVal < finalColor.g)
			highestColorVal = finalColor.g;
		finalColor.b = averageColor.z*averageColor.z;
		if (highestColorVal < finalColor.b)
			highestColorVal = finalColor.b;
		finalColor.a = 1;
		finalColor.r *= 1f/highestColorVal;
		finalColor.g *= 1f/highestColorVal;
		finalColor.b *= 1f/highestColorVal;
		baseParticles.startColor = finalColor;

		GenieDeathParticleController.baseColor = finalColor;

	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.Rotate (new Vector3 (0, 200 * Time.deltaTime, 0));

		// check distance, cause explosion.
		float distance = 0;
		foreach(var ps in particleXforms)
		{
			// With no vertical term, the ring only contracts, by a factor of (1 - 0.9*dt) per
			// frame. Distance keeps only the last child's magnitude for the check below.
			ps.localPosition = ps.localPosition*(1-0.9f*Time.deltaTime);
			distance = ps.localPosition.magnitude;
		}
		// The deathTimer < 0 guard makes the explosion spawn once. Later frames only count the
		// timer down.
		if (distance < 0.3f && deathTimer < 0)
		{
			foreach(var ps in GetComponentsInChildren<ParticleSystem>())
				ps.enableEmission = false;
			
			// explosion:
			var bs = Instantiate (burstParticlePrefab);
			var ringp = Instantiate (ringParticlePrefab);
			Vector3 pos = transform.position;
			ringp.transform.position = pos;
			bs.transform.position = pos;
			bs.startColor = finalColor;
			ringp.startColor = finalColor;

			// Parented this way, the burst and the ring spin with this object and are destroyed
			// along with it when the timer ends.
			bs.transform.SetParent(this.transform);
			ringp.transform.SetParent(this.transform);

			deathTimer = 6;
		}
		if (deathTimer > 0)
		{
			deathTimer -= Time.deltaTime;
			if (deathTimer <= 0)
			{
				Destroy (gameObject);
			}
		}
	}
}
