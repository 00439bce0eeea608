/*
 * Spawns a list of effect particles as children of this object, one per stored entry, spreading
 * the work over frames. Start waits while the mesh combiner is over its per-frame budget, and
 * until each effect's preload finishes, before instantiating that effect. Offsets and scales are
 * multiplied by this object's x scale.
 */
using UnityEngine;
using System.Collections;

public class EPElementController : MonoBehaviour
{
    [System.Serializable]
    public class EPParticle
    {
        public int particleIndex;
        public Vector3 position;
        public Quaternion rotation;
        public float scale;

        public EPParticle(int _particleIndex, Vector3 _position, Quaternion _rotation, float _scale)
        {
            particleIndex = _particleIndex;
            position = _position;
            rotation = _rotation;
            scale = _scale;
        }
    }
	public EPParticle[] particleElements;

    /// <summary>
    /// Copies into an array one longer on each call, so adding n entries costs O(n²) copies;
    /// particleElements must be non-null.
    /// </summary>
    public void AddParticle(int _particleIndex, Vector3 _position, Quaternion _rotation, float _scale)
    {
        EPParticle[] _newParticleElements = new EPParticle[particleElements.Length + 1];
        for (int i = 0; i < particleElements.Length; i++)
        {
            _newParticleElements[i] = particleElements[i];
        }

        _newParticleElements[_newParticleElements.Length - 1] = new EPParticle(_particleIndex, _position, _rotation, _scale);
        particleElements = _newParticleElements;
    }

    IEnumerator Start()
    {
        // The count is read once, so entries added after Start begins are not spawned.
        int particleCount = particleElements.Length;
        for (int i = 0; i < particleCount; ++i)
        {
            while (Combiner.ms_CombineMeshesTime > Combiner.kMaximumCombinerTimePerFrame)
                yield return 0;
			AssetBundleRequest _effectPreloadRequest = EffectController.PreloadEffect( particleElements[i].particleIndex );
			if( _effectPreloadRequest != null ){
				while (!_effectPreloadRequest.isDone)
	                yield return 0;
			}
			
            // The offset is scaled by localScale.x only and is not rotated by this transform; the
            // stored rotation is used as the world rotation.
            GameObject _particleElement = EffectController.InstantiateEffect(particleElements[i].particleIndex, transform.position + particleElements[i].position * transform.localScale.x, particleElements[i].rotation);
            if (_particleElement)
            {
                // Scale 1 needs no call; other scales are multiplied by localScale.x, e.g. 0.5 on
                // an object scaled 2 gives 1.
                if (particleElements[i].scale != 1.0f)
                {
                    (_particleElement.GetComponent(typeof(EffectEmitterController)) as EffectEmitterController).SetParticleScale(particleElements[i].scale * transform.localScale.x);
                }

                _particleElement.transform.parent = transform;
            }
        }
    }
}
