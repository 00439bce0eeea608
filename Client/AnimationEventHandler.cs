/*
 * Receives Unity animation events by method name on a character and turns them into sounds,
 * particle effects and face-texture swaps. The owner can hook behaviour through the public
 * delegates: stand and nano checks, end-of-animation and attack-sound callbacks, and an
 * effect-priority override. Sounds and effects are loaded in coroutines and then spawned as
 * separate GameObjects. currentEffect and currentVO track the latest effect and voice object.
 */
using UnityEngine;
using System.Collections;

public class AnimationEventHandler : MonoBehaviour {
	public delegate void delEndAnimation(AnimationEvent aniEvent);
	public delegate bool CheckCurrentAnimation();
	public delegate void delPlayCharacterEffectPriority(int id, Transform pRoot, Quaternion q);
	
	public delEndAnimation pEndAnimation = null;
	public delEndAnimation pAttackSound = null;
	
	public CheckCurrentAnimation pIsStand = null;
	public CheckCurrentAnimation pIsNano = null;
	
	Texture oldFaceTexture = null;
	Material faceMaterial = null;
	
	GameObject currentEffect = null;
	public GameObject currentVO = null;
	
	public delPlayCharacterEffectPriority pPlayCharacterEffectPriority = null;
	
	
	/// <summary>
	/// Sets the layer on tr and, recursively, on all of its descendants.
	/// </summary>
	void SetChildLayer(Transform tr, int layer) {
		tr.gameObject.layer = layer;
		foreach (Transform child in tr)
			SetChildLayer(child, layer);
	}
	
	/// <summary>
	/// Does a depth-first, case-insensitive name search and returns the first match in pre-order,
	/// or null.
	/// </summary>
	Transform FindObjectByName(Transform pRoot, string name) {
		if (string.Compare(pRoot.name, name, true) == 0)
			return pRoot;
		
		for (int i = 0; i < pRoot.GetChildCount(); i++) {
			Transform t = FindObjectByName(pRoot.GetChild(i), name);
			if (t != null)
				return t;
		}
		return null;
	}
	
	public void DeleteCurrentObject() {
		if (currentEffect)
			Destroy(currentEffect);
	}
	
	/// <summary>
	/// Waits for the effect preload request, if one exists, then instantiates the effect at pRoot's
	/// pose.
	/// </summary>
	IEnumerator EffectLoad(int id, Transform pRoot, Quaternion q) {
		AssetBundleRequest req = EffectController.PreloadEffect(id);
		if(req != null)
			while(!req.isDone)
				yield return 0;
		
		GameObject effect = EffectController.InstantiateEffect(id,
		                                                       pRoot.position,
		                                                       pRoot.rotation);
		// Stops before parenting if the handler or the root was destroyed while waiting.
		if(gameObject == null || pRoot == null)
			yield break;
		if (effect) {
			// Only an existing effect with the same name is destroyed. An effect with a different
			// name stays alive but is no longer tracked.
			if (currentEffect != null && currentEffect.name == effect.name)
				Destroy(currentEffect);
			
			currentEffect = effect;
			currentEffect.transform.parent = pRoot;
			currentEffect.transform.localRotation = q;
			// Gives the effect the character's layer, so it is included wherever that layer is
			// rendered.
			SetChildLayer(currentEffect.transform, gameObject.layer);
		}
	}
	
	/// <summary>
	/// Loads an AudioClip through AssetLoader and plays it once on a new GameObject placed at the
	/// character. The object is tagged "SFXSound" and registered with SoundUtil.
	/// </summary>
	IEnumerator SFXLoad(string name) {
		AssetLoader.ResultHolder holder = new AssetLoader.ResultHolder();
		yield return AssetLoader.RequestLoad(name, typeof(AudioClip), holder);
		if (holder.result == null) {
			Logger.Log("Load Fail : " + name);
			yield break;
		}
		
		GameObject clone = new GameObject("SFXSound " + name);
		clone.AddComponent(typeof(AudioSource));
		clone.tag = "SFXSound";
		clone.audio.playOnAwake = false;
		clone.audio.loop = false;
		SoundShotManager manager = clone.AddComponent(typeof(SoundShotManager)) as SoundShotManager;
		//3D 위치에서 발생하는 소리
		clone.transform.position = transform.position;
		clone.audio.volume = cnOption.soundOption.GetSFXVolume();
		// 200m 떨어지면 1/20 로 줄어든다
		clone.audio.rolloffFactor = 0.1f;		
		clone.audio.clip = holder.result as AudioClip;
		clone.audio.Play();
		manager.bPlay = true;
		SoundUtil.IncSndCount(clone);
	}
	
	/// <summary>
	/// Waits for the rest of the current voice clip before loading the next one. For example, with
	/// a clip length of 3.0 and a time of 1.2, it waits 1.8 seconds. It then records the new clip
	/// as currentVO.
	/// </summary>
	IEnumerator VOLoad(string name) {
		if (currentVO && currentVO.audio.isPlaying)
			yield return new WaitForSeconds(currentVO.audio.clip.length - currentVO.audio.time);
		
		AssetLoader.ResultHolder holder = new AssetLoader.ResultHolder();
		yield return AssetLoader.RequestLoad(name, typeof(AudioClip), holder);
		if (holder.result == null) {
			Logger.Log("Load Fail : " + name);
			yield break;
		}
		
		GameObject clone = new GameObject("VOSound " + name);
		clone.AddComponent(typeof(AudioSource));
		clone.tag = "VoiceSound";
		clone.audio.playOnAwake = false;
		clone.audio.loop = false;
		SoundShotManager manager = clone.AddComponent(typeof(SoundShotManager)) as SoundShotManager;
		//3D 위치에서 발생하는 소리
		clone.transform.position = transform.position;
		clone.audio.volume = cnOption.soundOption.GetVOVolume();
		// 200m 떨어지면 1/20 로 줄어든다
		clone.audio.rolloffFactor = 0.1f;		
		clone.audio.clip = holder.result as AudioClip;
		clone.audio.Play();
		manager.bPlay = true;
		SoundUtil.IncSndCount(clone);
		
		currentVO = clone;
	}
	
	void PlayCharacterEffect(int id, string fileName, string root) {
		Transform pRoot = null;
		Quaternion q = Quaternion.identity;
		
		// A bone is used only if it is found; then the effect is turned 90 degrees about X.
		// Otherwise the effect uses the character's own transform with no rotation.
		if (root != null) {
			pRoot = FindObjectByName(transform, root);
			if(pRoot!=null) {
				q = Quaternion.Euler(90,0,0);
			}
		}
		
		if(pRoot == null)
			pRoot = transform;

		// The priority delegate, when set, replaces the built-in load coroutine.
		if(pPlayCharacterEffectPriority!=null)
			pPlayCharacterEffectPriority(id,pRoot,q);
		else
			StartCoroutine(EffectLoad(id, pRoot, q));
	}
	
	void PlaySound (string sound) {
		// 카메라 3D 위치에서 일정거리 내에서만 들리도록 한다.
		if (!SoundUtil.IsPlayable(transform.position))
			return;
		
		// Emotoin 처리 부분
		if (pIsStand != null && pIsStand()) {
			if (!sound.Contains("_SFX_Dance"))
				return;
		}
		
		// RAND:(index)-(index)
		while (sound.Contains("(RAND:")) {
			// 랜덤 인덱스 생성 부분
			int strIndex = sound.IndexOf("(RAND:");
			// Example: "Hit_(RAND:1-3)_A" gives ss1 "Hit_", ss3 "1-3" and ss2 "_A", and becomes
			// "Hit_1", "Hit_2" or "Hit_3". The loop repeats for each token. It stops early if a
			// ")" or "-" is missing.
			string ss1 = sound.Substring(0, strIndex);
			string ss2 = sound.Substring(strIndex);
			
			strIndex = ss2.IndexOf(")");
			if (strIndex == -1)
				break;
			
			// "0-2"
			string ss3 = ss2.Substring(6, strIndex - 6);
			ss2 = ss2.Substring(strIndex + 1);
			
			// "0", "2"
			strIndex = ss3.IndexOf("-");
			if (strIndex == -1)
				break;
			int rs = System.Convert.ToInt32(ss3.Substring(0, strIndex));
			int re = System.Convert.ToInt32(ss3.Substring(strIndex + 1));
			// re + 1 makes the upper index inclusive, because the integer Random.Range excludes
			// its maximum.
			sound = ss1 + Random.Range(rs, re + 1) + ss2;
		}

		// Only a nano character that has a parent sends "_Nan" sounds through the voice path,
		// which queues behind the current voice.
		if (pIsNano != null && pIsNano() && transform.parent != null) {
			if (sound.Contains("_Nan"))
				StartCoroutine(VOLoad("Sound/" + sound));
			else
				StartCoroutine(SFXLoad("Sound/" + sound));
		} else {
			StartCoroutine(SFXLoad("Sound/" + sound));
		}
	}
	
	/// <summary>
	/// Returns the first material whose texture name contains "face" and whose material name
	/// contains "main". When no match is found nothing is cached, so the search runs again on the
	/// next call.
	/// </summary>
	Material GetFaceMaterial() {
		// Cache faceMaterial
		if (faceMaterial != null)
			return faceMaterial;
		
		// Cache faceMaterial
		if (renderer) {
			foreach (Material m in renderer.materials) {
				if (m.mainTexture != null && m.mainTexture.name.Contains("face") && m.name.Contains("main")) {
					faceMaterial = m;
					return m;
				}
			}
		}
		return null;
	}
	
	void sound (AnimationEvent evt) {
		PlaySound(evt.data);
	}
	
	void attacksound (AnimationEvent evt) {
		if (pAttackSound != null)
			pAttackSound(evt);
	}
	
	void effect (AnimationEvent evt) {
		// deprecate
		return;
	}
	
	void particle(AnimationEvent evt) {
		// evt.data must be a plain integer effect id; Convert.ToInt32 throws otherwise. The effect
		// attaches to the character root.
		int id = System.Convert.ToInt32(evt.data);
		PlayCharacterEffect(id, null, null);
	}
	
	void tag_e(AnimationEvent evt) {
		return;
	}
	
	/// <summary>
	/// evt.data takes the form "id:bone", for example "12:Head". Without a ":", IndexOf returns -1
	/// and Substring throws.
	/// </summary>
	void tag_p(AnimationEvent evt) {
		// ParticleSet Index 와 이펙트를 붙이고자 하는 뼈대를 확인 이름으로 파악 한다.
		int strIndex = evt.data.IndexOf(":");
		string ss1 = evt.data.Substring(0, strIndex);
		int id = System.Convert.ToInt32(ss1);
		
		string ss2 = evt.data.Substring(strIndex + 1);
		PlayCharacterEffect(id, null, ss2);
	}
	
	void emote_face_on (AnimationEvent evt) {
		Material m = GetFaceMaterial();
		if (m) {
			// Only the first "on" stores the texture, so repeated "on" events still restore the
			// original.
			if (oldFaceTexture == null)
				oldFaceTexture = m.mainTexture;
			m.mainTexture = AssetLoader.Load("Texture/" + evt.data, typeof(Texture)) as Texture;
		}
	}

	void emote_face_off (AnimationEvent evt) {
		Material m = GetFaceMaterial();
		// Does nothing unless an "on" event has stored a texture first; the stored texture is
		// cleared after it is restored.
		if (m && oldFaceTexture) {
			m.mainTexture = oldFaceTexture;
			oldFaceTexture = null;
		}
	}
	
	void end (AnimationEvent evt) {
		if (pEndAnimation != null)
			pEndAnimation(evt);
	}
}
