/*
 * Spawns one child particle system per rune color in a ring of radius 2 below this object, then
 * each frame spins the group and draws the ring inward while it drifts up and then down. Once the
 * ring has collapsed, emission stops and the object destroys itself six seconds later.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelUpParticles : MonoBehaviour
{
	public ParticleSystem subParticlePrefab;
	public ParticleSystem burstParticlePrefab;
	public Color[] runeColors;
	float deathTimer;
	float vertVel;
	List<Transform> particleXforms;

	// Use this for initialization
	void Start ()
	{
		deathTimer = -1;
		vertVel = 10;

		particleXforms = new List<Transform>();
		Vector3 pos = transform.position + new Vector3(0,-1,0);
		float angle = 0;
		// The children are spaced evenly around the Y axis: with 4 colors, deltaAngle is 90, so
		// they sit at 0, 90, 180 and 270 degrees.
		float deltaAngle = 360f/runeColors.Length;
		foreach(Color col in runeColors)
		{
			ParticleSystem ps = Instantiate(subParticlePrefab);
			ps.transform.position = pos + Quaternion.Euler(0, angle, 0) * Vector3.forward * 2;
			ps.startColor = col;
			ps.transform.SetParent(transform);
			particleXforms.Add(ps.transform);
			angle += deltaAngle;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// vertVel starts at 10, drops by 10 per second and is clamped at -10 after two seconds, so
		// the ring rises and then sinks. The spin rate follows it, from 280 down to 80 degrees per
		// second.
		vertVel -= Time.deltaTime*10;
		if (vertVel < -10)
			vertVel = -10;
		transform.Rotate (new Vector3 (0, (180 + vertVel*10)*Time.deltaTime , 0));

		// check distance, stop emission.
		float distance = 0;
		foreach(var ps in particleXforms)
		{
			// Each frame scales every offset by (1 - 1.4*dt), which pulls it toward the parent,
			// and then adds the vertical drift.
			ps.localPosition = ps.localPosition*(1-1.4f*Time.deltaTime) + new Vector3(0,vertVel*Time.deltaTime,0);
			// Only the last child's magnitude survives the loop, so the check below uses that
			// child alone.
			distance = ps.localPosition.magnitude;
		}
		// The deathTimer < 0 guard makes this run once. The timer then gives existing particles
		// six seconds to fade before the object is destroyed.
		if (distance < 0.3f && deathTimer < 0)
		{
			foreach(var ps in GetComponentsInChildren<ParticleSystem>())
				ps.enableEmission = false;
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
