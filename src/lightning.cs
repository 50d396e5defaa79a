/*
 * Draws a lightning bolt with particles, from this object to one target or, past the first tier,
 * to two targets. StartLightning picks random targets under the object named "tier" plus the next
 * tier number, then emits the particles. Where a target has its own lightning component, it passes
 * that target the next tier and starts it, so the bolt chains downward. While go is set, Update
 * places each particle along its segment, jittered by Perlin noise. StopLightning clears the bolt
 * and walks the same chain.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class lightning : MonoBehaviour  {
	
	private	Transform tar1;
	
	private	Transform tar2;
	
	private	Transform tar;
	
	private	float x;
	
	public	int zigs = 100;
	
	public	float speed = 1f;
	
	public	float scale = 1f;
	
	private	object noise;
	
	private	float oneOverZigs;
	
	private	int tier = 0;
	
	private	bool go = false;
	
	/// <summary>
	/// Turns automatic emission off so particles come from StartLightning's Emit calls; oneOverZigs
	/// turns a particle index into a fraction along a segment.
	/// </summary>
	public void Start() {
		oneOverZigs = 1f / UnityBuiltins.parseFloat(zigs);
		particleEmitter.emit = false;
	}
	
	public void Update() {
		if (Boo.Lang.Runtime.RuntimeServices.ToBool(go)) {
			// The Perlin generator is created on the first active frame and reused after that.
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(noise, null)) {
				noise = new Perlin();
			}
			UnityEngine.Particle[] particles;
			particles = particleEmitter.particles;
			float t1;
			// Three rates give the x, y and z noise samples separate time offsets, so the axes
			// wander independently.
			t1 = Time.time * speed * 0.1365143f;
			float t2;
			t2 = Time.time * speed * 1.21688f;
			float t3;
			t3 = Time.time * speed * 2.5564f;
			int i;
			i = 0;
			while (i < particles.Length) {
				// Particles below zigs form the segment to tar1 and the rest form the segment to
				// tar2; on each segment x counts up from 0 at this object.
				if (i < zigs) {
					tar = tar1;
					x = UnityBuiltins.parseFloat(i);
				}
				else {
					tar = tar2;
					x = UnityBuiltins.parseFloat(i) - zigs;
				}
				Vector3 distancePos;
				distancePos = Vector3.Lerp(transform.position, tar.position, oneOverZigs * x);
				Vector3 sinPos;
				sinPos = new Vector3(Boo.Lang.Runtime.RuntimeServices.UnboxSingle(Boo.Lang.Runtime.RuntimeServices.Invoke(noise, "Noise", new object[]{t1 + distancePos.x, t1 + distancePos.y, t1 + distancePos.z})), Boo.Lang.Runtime.RuntimeServices.UnboxSingle(Boo.Lang.Runtime.RuntimeServices.Invoke(noise, "Noise", new object[]{t2 + distancePos.x, t2 + distancePos.y, t2 + distancePos.z})), Boo.Lang.Runtime.RuntimeServices.UnboxSingle(Boo.Lang.Runtime.RuntimeServices.Invoke(noise, "Noise", new object[]{t3 + distancePos.x, t3 + distancePos.y, t3 + distancePos.z})));
				// The factor 4x(zigs-x)/zigs² pins both ends of the bolt. With zigs 100 it is 0 at
				// x=0, 1 at x=50, and 0.0396 at x=99, so the noise is strongest mid-bolt.
				distancePos += sinPos * scale * ((x * x - x * zigs) * -1 * 4 * (oneOverZigs * oneOverZigs));
				particles[RuntimeServices.NormalizeArrayIndex(particles, i)].position = distancePos;
				particles[RuntimeServices.NormalizeArrayIndex(particles, i)].color = Color.white;
				particles[RuntimeServices.NormalizeArrayIndex(particles, i)].energy = 1;
				i = i + 1;
			}
			// The fetched particle array is a copy, so the edits only show once it is assigned
			// back.
			particleEmitter.particles = particles;
		}
	}
	
	/// <summary>
	/// go makes repeated calls do nothing while a bolt is live. Int Range excludes its upper bound,
	/// so the pick runs from index 1 to Length-1 and leaves out index 0.
	/// </summary>
	public void StartLightning() {
		if (!(Boo.Lang.Runtime.RuntimeServices.ToBool(go))) {
			object sections;
			sections = GameObject.Find("tier" + (checked(tier + 1).ToString())).GetComponentsInChildren(typeof(Transform));
			tar1 = (Transform)RuntimeServices.Coerce(Boo.Lang.Runtime.RuntimeServices.GetSlice(sections, "", new object[]{UnityEngine.Random.Range(1, Boo.Lang.Runtime.RuntimeServices.UnboxInt32(Boo.Lang.Runtime.RuntimeServices.GetProperty(sections, "Length")))}), typeof(Transform));
			go = true;
			if (Boo.Lang.Runtime.RuntimeServices.ToBool(tar1.gameObject.GetComponent(typeof(lightning)))) {
				tar1.gameObject.particleEmitter.minSize = particleEmitter.minSize;
				tar1.gameObject.particleEmitter.maxSize = particleEmitter.maxSize;
				Boo.Lang.Runtime.RuntimeServices.SetProperty(tar1.gameObject.GetComponent(typeof(lightning)), "tier", checked(tier + 1));
				Boo.Lang.Runtime.RuntimeServices.Invoke(tar1.gameObject.GetComponent(typeof(lightning)), "StartLightning", new object[0]);
			}
			// Past tier 0 a second target is chosen and twice zigs particles are emitted, which
			// forks the bolt; tier 0 emits zigs particles for a single segment.
			if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(tier, 0) == false)) {
				tar2 = (Transform)RuntimeServices.Coerce(Boo.Lang.Runtime.RuntimeServices.GetSlice(sections, "", new object[]{UnityEngine.Random.Range(1, Boo.Lang.Runtime.RuntimeServices.UnboxInt32(Boo.Lang.Runtime.RuntimeServices.GetProperty(sections, "Length")))}), typeof(Transform));
				if (Boo.Lang.Runtime.RuntimeServices.ToBool(tar2.gameObject.GetComponent(typeof(lightning)))) {
					tar2.gameObject.particleEmitter.minSize = particleEmitter.minSize;
					tar2.gameObject.particleEmitter.maxSize = particleEmitter.maxSize;
					Boo.Lang.Runtime.RuntimeServices.SetProperty(tar2.gameObject.GetComponent(typeof(lightning)), "tier", checked(tier + 1));
					Boo.Lang.Runtime.RuntimeServices.Invoke(tar2.gameObject.GetComponent(typeof(lightning)), "StartLightning", new object[0]);
				}
				particleEmitter.Emit(checked(zigs * 2));
			}
			else {
				particleEmitter.Emit(zigs);
			}
		}
	}
	
	/// <summary>
	/// tar2 is only assigned past tier 0, and the tier test comes first in the &amp;&amp; so tar2
	/// is not read at tier 0.
	/// </summary>
	public void StopLightning() {
		if (Boo.Lang.Runtime.RuntimeServices.ToBool(go)) {
			go = false;
			particleEmitter.ClearParticles();
			if (Boo.Lang.Runtime.RuntimeServices.ToBool(tar1.gameObject.GetComponent(typeof(lightning)))) {
				Boo.Lang.Runtime.RuntimeServices.Invoke(tar1.gameObject.GetComponent(typeof(lightning)), "StopLightning", new object[0]);
			}
			if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(tier, 0) == false) && Boo.Lang.Runtime.RuntimeServices.ToBool(tar2.gameObject.GetComponent(typeof(lightning)))) {
				Boo.Lang.Runtime.RuntimeServices.Invoke(tar2.gameObject.GetComponent(typeof(lightning)), "StopLightning", new object[0]);
			}
		}
	}
	
	public void Main() {
	}
}
