/*
 * Plays a layered effect: the coroutine Start creates an optional animated model and one particle
 * object per entry in particles. It pauses a frame whenever the shared Combiner time budget is
 * spent, and adds its own measured time to that budget. Entries whose prefab is missing or refused
 * by priority are dropped. Update, left off until setup ends, moves each emitter along its script
 * keys and winds the effect down once maxTimer passes.
 */
using UnityEngine;
using System.Collections;

public class EffectEmitterController : MonoBehaviour
{
	public int priority = 0;
	public string effectName;
	public bool disableUpdate = false;
	public bool conformToScale = false;
	
	float timer;

	public float maxTimer = 1.0f; // if this is more than 0 the particle will self destruct after it has been active for the specified amount of time
	public float longestLifeTime = 0.0f; // this is used to determine how long to postpone self destruction after the max time have been hit. Usually this is set to the lifetime of the particle.

	public float TrailTimes  = 0.25f;

	[System.Serializable]
	public class EffectKey
	{
		public GameObject particlePrefab;
		public ParticleEmitterController particle;	
		public ScriptKey[] scriptKeys;
	}

	public GameObject nifObject;
    public EffectKey[] particles;
    public GameObject go;

	[System.Serializable]
	public class ScriptKey
	{
		public float time;
		public Vector3 translate;
		public int genType;
	}

	/// <summary>
	/// Sets the layer on the whole subtree, depth first, so every part of the created model renders
	/// on this object's layer.
	/// </summary>
	void SetChildLayer(Transform tr, int layer)
	{
		tr.gameObject.layer = layer;
		
		foreach(Transform child in tr)
		{
			SetChildLayer(child, layer);
		}
	}
	
	/// <summary>
	/// Only prefabs created after this call are resized, because Start reads conformToScale while
	/// it creates each entry.
	/// </summary>
	public void SetParticleScale(float fScale)
	{
		this.transform.localScale = Vector3.one * fScale;
		conformToScale = true;
	}
	
	IEnumerator Start()
	{
		enabled = false;
		timer = 0.0f;
		// The Combiner time is shared across objects, so waiting here spreads heavy creation
		// across frames instead of adding to a frame that is already over budget.
		while (Combiner.ms_CombineMeshesTime > Combiner.kMaximumCombinerTimePerFrame)			
		{	
			yield return 0;
		}

		float fTime = Time.realtimeSinceStartup;
		if (nifObject != null)
		{
			go = Instantiate(nifObject, transform.position, transform.rotation) as GameObject;
			go.animation.wrapMode = WrapMode.Loop;
			go.transform.parent = transform;
			go.transform.localScale = Vector3.one;
			
			SetChildLayer(go.transform, gameObject.layer);
		}
		fTime = Time.realtimeSinceStartup - fTime;
		Combiner.ms_CombineMeshesTime += fTime;

		// Entries are collected and removed only after the loop, because RemoveEffectKey replaces
		// the particles array being walked.
		ArrayList toRemove = new ArrayList();
		for (int i = 0; i < particles.Length; i++)
		{
			EffectKey effectKey = particles[i];
			
			while (Combiner.ms_CombineMeshesTime > Combiner.kMaximumCombinerTimePerFrame)			
			{	
				yield return 0;
			}
			float fTime1 = Time.realtimeSinceStartup;
			if (effectKey.particlePrefab != null && EffectController.AllowParticleEffect(priority))
			{
				GameObject go2 = Instantiate(effectKey.particlePrefab, transform.position, transform.rotation) as GameObject;
				go2.transform.parent = transform;
				go2.transform.localScale = transform.localScale;
				ParticleRenderer pr = go2.GetComponent(typeof(ParticleRenderer)) as ParticleRenderer;
				effectKey.particle = go2.GetComponent(typeof(ParticleEmitterController)) as ParticleEmitterController;
				if (effectKey.particle) 
				{
					// Each entry needs at least one script key. The first key's genType decides
					// whether emission starts on.
					effectKey.particle.emit = (effectKey.scriptKeys[0].genType != (int)ParticleEmitterController.EmitterType.GEN_POINT);
					
					if (maxTimer > 0 && pr && pr.uvAnimationCycles > 100)
					{
						Logger.LogError("This shouldnt happen. This effect is a static effect type. Meaning the effect is supposed to be constantly emitted in one place withut being moved. This is reserved to effects found inside maps, not effects that gets instantitated runtime by other means. Check particleImporter.cs:L573 for details");
					}

					if (conformToScale)
					{
						effectKey.particle.ConformToScale(transform.localScale.x);
					}
					effectKey.particle.SetupUVTiles();
					ParticleTrailController ptc = go2.GetComponent(typeof(ParticleTrailController)) as ParticleTrailController;
					if(ptc)
					{
						// The trail is as tall as the emitter's start size times this object's x
						// scale. It has one point per particle made in a generation, truncated to
						// an int.
						ptc.fHeight = transform.localScale.x * effectKey.particle.initialSize;
						ptc.trailLength = (int)effectKey.particle.numberPerGeneration;
						ptc.fTimes =  TrailTimes;
						ptc.Init();
					}
				}
				// The emitter starts at the first key's offset; Update moves it from there.
				go2.transform.localPosition = effectKey.scriptKeys[0].translate;
			}
			else
				toRemove.Add(effectKey);
			fTime1 = Time.realtimeSinceStartup - fTime1;
			Combiner.ms_CombineMeshesTime += fTime1;
		}
		int removeCount = toRemove.Count;
		for (int i = 0; i < removeCount; i++)
		{
			RemoveEffectKey((EffectKey)toRemove[i]);
		}

		for (int i = 0; i < particles.Length; i++)
		{
			EffectKey effectKey = particles[i];
			if (effectKey.particle)
				effectKey.particle.bTimer = true;
		}
		
		enabled = !disableUpdate;
	}
	
	/// <summary>
	/// Builds an array one shorter and shifts later entries down by the number skipped so far. For
	/// example, removing B from [A,B,C] puts A at 0, skips B (j becomes 1), and puts C at 2-1=1.
	/// </summary>
	void RemoveEffectKey(EffectKey ek)
	{
		int j = 0;
		EffectKey[] newParticles = new EffectKey[particles.Length-1];
		for (int i = 0; i < particles.Length; i++)
		{
			if (particles[i] != ek)
			{
				newParticles[i-j] = particles[i];
			}
			else
			{
				j++;
			}
		}
		particles = newParticles;
	}
	
	void Update()
	{
		timer += Time.deltaTime;

		// With a positive maxTimer, emission stops and the model goes once maxTimer passes, but
		// the object stays for longestLifeTime more so live particles can fade. For example,
		// maxTimer 1 and longestLifeTime 2 stop emission at 1s and destroy at 3s.
		if (timer > maxTimer && maxTimer > 0)
		{
			for (int i = 0; i < particles.Length; i++)
			{
				if (particles[i].particle) particles[i].particle.emit = false;
			}
			// if there is a nif object instantitated then remove it
			if (go != null) Destroy(go);

			// only destroy after longestLifeTime number of seconds have passed
			if (timer > maxTimer + longestLifeTime)
				Destroy(gameObject);
			return;
		}

		// A negative maxTimer loops: its absolute value is the period and the timer wraps each
		// cycle. A maxTimer of zero gives no period and the emitters hold their first key.
		float newMaxTime = maxTimer;
		if (newMaxTime < 0)
			newMaxTime *= -1;


		if (timer > newMaxTime)
		{
			timer -= newMaxTime;
		}
		for (int i = 0; i < particles.Length; i++)
		{
			// find out position..
			int foundPos = 0;
			ScriptKey s1 = particles[i].scriptKeys[0];
			for (int n = 0; n < particles[i].scriptKeys.Length-1; n++)
			{
				// A key's time is a fraction of the period. For example, with period 2, key times
				// 0, 0.5, 1 and timer 1.5, both of the first two keys lie before 1.5, so foundPos
				// is 2.
				if (newMaxTime > 0 && particles[i].scriptKeys[n].time*newMaxTime < timer)
				{
					s1 = particles[i].scriptKeys[n+1];
					foundPos = n+1;
				}
			}

			if (foundPos != 0)
			{
				ScriptKey s = particles[i].scriptKeys[foundPos-1];
				float fDiff1 = s.time;
				float fDiff2 = s1.time;
				// fPos is the fraction of the way through the current segment. In that example it
				// is (0.75-0.5)/(1-0.5)=0.5, so the emitter sits halfway between keys 1 and 2.
				float fPos = (timer/newMaxTime - fDiff1)/(fDiff2 - fDiff1);

				if (particles[i].particle) 
				{
					particles[i].particle.emit = (s.genType != (int)ParticleEmitterController.EmitterType.GEN_POINT);
					particles[i].particle.transform.localPosition = s.translate + (s1.translate - s.translate)*fPos;
				}
			}
			else
			{
				// foundPos stays 0 before the first key's time, or when the period is 0, so the
				// emitter holds the first key's offset.
				if (s1 != null && particles[i].particle)
				{
					particles[i].particle.transform.localPosition = s1.translate;
					particles[i].particle.emit = (s1.genType != (int)ParticleEmitterController.EmitterType.GEN_POINT);
				}
			}
		}
	}
}
