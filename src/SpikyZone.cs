/*
 * Fills a zone with copies of a sample spike, spaced evenly along x on both sides of the sample.
 * Start rescales the sample, then walks outward, alternating rows of four spikes offset in z with
 * rows of two on the axis.
 */
using UnityEngine;

public class SpikyZone : MonoBehaviour {

	public GameObject sampleSpike;
	public float spikeSpacing;

	// Use this for initialization
	void Start () {
	
		// The copies are parented with worldPositionStays false and keep this local scale, so
		// dividing by the zone's x scale cancels its stretch.
		Vector3 localScale = sampleSpike.transform.localScale;
		localScale.x /= this.transform.localScale.x;
		sampleSpike.transform.localScale = localScale;

		// Zero or negative spacing would never move x past the bound, so the loop would not end.
		if (spikeSpacing < 0.01) {
			spikeSpacing = 0.25f;
		}
		float x = spikeSpacing;
		bool first = true;

		// With zone scale 1 and spacing 0.25, it runs for x = 0.25 and 0.5, placing four spikes
		// and then two.
		while (x <= this.transform.localScale.x / 2.0f) {
			if (first) {
				GameObject spike;
				spike = Instantiate(sampleSpike);
				spike.transform.SetParent(this.transform, false);
				// Position is set in world space after parenting, offset from the sample's world
				// position.
				spike.transform.position = sampleSpike.transform.position + new Vector3(x, 0.0f, spikeSpacing);
				spike = Instantiate(sampleSpike);
				spike.transform.SetParent(this.transform, false);
				spike.transform.position = sampleSpike.transform.position + new Vector3(-x, 0.0f, spikeSpacing);
				spike = Instantiate(sampleSpike);
				spike.transform.SetParent(this.transform, false);
				spike.transform.position = sampleSpike.transform.position + new Vector3(x, 0.0f, -spikeSpacing);
				spike = Instantiate(sampleSpike);
				spike.transform.SetParent(this.transform, false);
				spike.transform.position = sampleSpike.transform.position + new Vector3(-x, 0.0f, -spikeSpacing);
			}
			else {
				GameObject spike;
				spike = Instantiate(sampleSpike);
				spike.transform.SetParent(this.transform, false);
				spike.transform.position = sampleSpike.transform.position + new Vector3(x, 0.0f, 0.0f);
				spike = Instantiate(sampleSpike);
				spike.transform.SetParent(this.transform, false);
				spike.transform.position = sampleSpike.transform.position + new Vector3(-x, 0.0f, 0.0f);
			}

			x += spikeSpacing;
			first = !first;
		}
	}
}
