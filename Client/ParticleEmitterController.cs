using UnityEngine;

public partial class ParticleEmitterController : MonoBehaviour
{
	public enum BillboardType
	{
		/// <summary>
		/// Normal Billboard Type
		/// </summary>
		NORMAL_BB = 0,
		/// <summary>
		/// Minimal Spherical Billboard Type <CT> YZ_BB </CT> 
		/// </summary>
		YZ_BB = 1,
		/// <summary>
		/// Minimal Spherical Billboard Type <CT> XZ_BB </CT> 
		/// </summary>
		XZ_BB = 2,
		/// <summary>
		/// Minimal Spherical Billboard Type <CT> XY_BB </CT> 
		/// </summary>
		XY_BB = 3,
		/// <summary>
		/// Minimal Spherical Billboard Type <CT> X_BB </CT> 
		/// </summary>
		X_BB = 4,
		/// <summary>
		/// Minimal Spherical Billboard Type <CT> Y_BB </CT> 
		/// </summary>
		Y_BB = 5,
		/// <summary>
		/// Minimal Spherical Billboard Type <CT> Z_BB </CT> 
		/// </summary>
		Z_BB = 6,
		/// <summary>
		/// Minimal Cylindrical Billboard Type <CT> YZ_BB2 </CT> 
		/// </summary>
		YZ_BB2 = 7,
		/// <summary>
		/// Minimal Cylindrical Billboard Type <CT> XZ_BB2 </CT> 
		/// </summary>
		XZ_BB2 = 8,
		/// <summary>
		/// Minimal Cylindrical Billboard Type <CT> XY_BB2 </CT> 
		/// </summary>
		XY_BB2 = 9,
		/// <summary>
		/// Minimal Cylindrical Billboard Type <CT> X_BB2 </CT> 
		/// </summary>
		X_BB2 = 10,
		/// <summary>
		/// Minimal Cylindrical Billboard Type <CT> Y_BB2 </CT> 
		/// </summary>
		Y_BB2 = 11,
		/// <summary>
		/// Minimal Cylindrical Billboard Type <CT> Z_BB2 </CT> 
		/// </summary>
		Z_BB2 = 12
	}
	
	/// <summary>
	/// Direct3D Blend Mode.  Used for Src / Dest Blend
	/// from D3DBLEND_* values in d3d8types.h
	/// </summary>
	/// <remarks>source blend factor. (Citation: from d3d9types.h)</remarks>
	public enum D3DBLEND
	{
		/// <summary>Blend factor is (0, 0, 0, 0).</summary>
		Zero = 1,

		/// <summary>Blend factor is (1, 1, 1, 1).</summary>
		One = 2,

		/// <summary>Blend factor is (Rs, Gs, Bs, As), the source color.</summary>
		Srccolor = 3,

		/// <summary>Blend factor is (1-Rs, 1-Gs, 1-Bs, 1-As), 1-SrcColor.</summary>
		Invsrccolor = 4,

		/// <summary>Blend factor is (As, As, As, As), the source alpha.</summary>
		Srcalpha = 5,

		/// <summary>Blend factor is (1-As, 1-As, 1-As, 1-As), 1-SrcAlpha.</summary>
		Invsrcalpha = 6,

		/// <summary>Blend factor is (Ad Ad Ad Ad), the destination alpha.</summary>
		Destalpha = 7,

		/// <summary>Blend factor is (1-Ad 1-Ad 1-Ad 1-Ad), 1-DestAlpha.</summary>
		Invdestalpha = 8,

		/// <summary>Blend factor is (Rd, Gd, Bd, Ad), the destination color.</summary>
		Destcolor = 9,

		/// <summary>Blend factor is (1-Rd, 1-Gd, 1-Bd, 1-Ad), 1-DestColor.</summary>
		Invdestcolor = 10,

		/// <summary>Blend factor is (f,f,f,1); f = min(As, 1-Ad), source alpha saturation.</summary>
		MaxSize = 11,
	};

	enum D3DBLENDOP
	{
		ADD = 1,
		SUBTRACT = 2,
		D3DBLENDOP_REVSUBTRACT = 3,
		MIN = 4,
		MAX = 5,
		D3DBLENDOP_FORCE_DWORD = 0x7fffffff 
	};
	
	public enum EmitterType
	{
		GEN_POINT = 0,
		GEN_INVPOINT = 1,
		GEN_PLANE = 2,
		GEN_XPLANEDONUT = 3,
		GEN_ZPLANEDONUT = 4,
		GEN_YPLANEDONUT = 5,
		GEN_INV_XPLANEDONUT = 6,
		GEN_INV_ZPLANEDONUT = 7,
		GEN_INV_YPLANEDONUT = 8,
		GEN_INV_XPLANEDONUT2 = 9,
		GEN_INV_ZPLANEDONUT2 = 10,
		GEN_INV_YPLANEDONUT2 = 11,
		GEN_TRAIL = 12
	};

	public int priority = 0;
	public string particleName;	
	[HideInInspector]	public Vector3 velocity;
	[HideInInspector]	public Vector3 position;

	public EmitterType m_iGenType = EmitterType.GEN_POINT;//emitter type
	public float numberPerGeneration	= 0.0f;		//number of particles to generate per gen cycle
	public float generationsPerSecond	= 0.0f;

	public float randomPosition	= 0.0f;

	public float randomAngle =0.0f;
	
	public float randomVelocity = 0.0f;

	public float randomTime = 0.0f;
	
	public float lifeTime = 0.0f;
	
	public Vector3 initVelocity;
	
	public Vector3 plane;	
	
	public float totalParticleCount = 0.0f;

	float timer = 2.0f;
	public float initialSize;
	public bool emit = true;
	//particle system support for UV tile animation
	public Rect[] textureKeys;

	public bool bTimer = false;
	/// <summary>
	/// Adds this emitter's count to the global particle total while enabled, and OnDisable takes
	/// the same amount back, so totalParticleCount must not change while enabled.
	/// </summary>
	void OnEnable()
	{
		EffectController.currentParticleCount += totalParticleCount;
	}
	
	void OnDisable()
	{
		EffectController.currentParticleCount -= totalParticleCount;
	}
	
	void Update()
	{
		if (!bTimer)
			return;

		// timer is a fraction of one generation; a burst fires once it would reach 1, e.g. 4
		// generations per second fire about every 0.25 s. Starting at 2 makes the first burst fire
		// on the first timed frame.
		if (timer + Time.deltaTime*generationsPerSecond < 1.0f)
		{
			timer += Time.deltaTime*generationsPerSecond;
			return;
		}
		timer = 0;
		
		if (emit && GetComponent(typeof(ParticleRenderer)) as ParticleRenderer)
		{
			//generate particles on fixed timeless span using random generators..
			EmitParticlesHandler();
		}
	}
	
	void EmitParticlesHandler()
	{
		// A fractional count rounds up, e.g. 2.5 emits 3 particles.
		for (int i = 0; i < numberPerGeneration; ++i) //gen numberPerGeneration amount of particles!
		{	
			//---------------------
			//configure particle
			//---------------------
			ConfigureParticleSettings();
			
			//--------------------
			//emit particle
			//--------------------
			if (particleEmitter)
				particleEmitter.Emit(transform.position + position, transform.TransformDirection(velocity), initialSize, lifeTime, Color.white);
		}
	}
	
	/// <summary>
	/// Sets the next particle's start position and velocity from the emitter type: a point, a
	/// plane of size plane, or a ring of radius plane.x around the named axis; the INV types fly
	/// toward the centre instead of away from it. The random* fields spread both.
	/// </summary>
	void ConfigureParticleSettings()
	{
		Vector3 offset = new Vector3(Random.Range(-randomPosition, randomPosition), Random.Range(-randomPosition, randomPosition), Random.Range(-randomPosition, randomPosition));
		Vector3 direction = initVelocity;
		switch (m_iGenType)
		{
		case EmitterType.GEN_PLANE:
			offset += new Vector3(Random.Range(-0.5f, 0.5f) * plane.x, Random.Range(-0.5f, 0.5f) * plane.y, Random.Range(-0.5f, 0.5f) * plane.z);
			break;
		case EmitterType.GEN_XPLANEDONUT:
		case EmitterType.GEN_INV_XPLANEDONUT:
		case EmitterType.GEN_INV_XPLANEDONUT2:
			offset += Quaternion.AngleAxis(Random.Range(0.0f, 360.0f), Vector3.right) * Vector3.up * plane.x;
			break;
		case EmitterType.GEN_YPLANEDONUT:
		case EmitterType.GEN_INV_YPLANEDONUT:
		case EmitterType.GEN_INV_YPLANEDONUT2:
			offset += Quaternion.AngleAxis(Random.Range(0.0f, 360.0f), Vector3.up) * Vector3.forward * plane.x;
			break;
		case EmitterType.GEN_ZPLANEDONUT:
		case EmitterType.GEN_INV_ZPLANEDONUT:
		case EmitterType.GEN_INV_ZPLANEDONUT2:
			offset += Quaternion.AngleAxis(Random.Range(0.0f, 360.0f), Vector3.forward) * Vector3.right * plane.x;
			break;
		}
		switch (m_iGenType)
		{
		case EmitterType.GEN_INVPOINT:
		case EmitterType.GEN_INV_XPLANEDONUT:
		case EmitterType.GEN_INV_YPLANEDONUT:
		case EmitterType.GEN_INV_ZPLANEDONUT:
		case EmitterType.GEN_INV_XPLANEDONUT2:
		case EmitterType.GEN_INV_YPLANEDONUT2:
		case EmitterType.GEN_INV_ZPLANEDONUT2:
			direction -= offset;
			break;
		}
		direction = Quaternion.Euler(Random.Range(-randomAngle, randomAngle), Random.Range(-randomAngle, randomAngle), Random.Range(-randomAngle, randomAngle)) * direction;
		position = offset;
		velocity = direction * (1.0f + Random.Range(-randomVelocity, randomVelocity));
	}

	/// <summary>
	/// With a non-empty width curve, both width and height curves are scaled and initialSize is
	/// left alone; otherwise only initialSize is scaled. Calling it twice scales twice.
	/// </summary>
	public void ConformToScale(float scale)
	{
		if (GetComponent(typeof(ParticleRenderer)) as ParticleRenderer && (GetComponent(typeof(ParticleRenderer)) as ParticleRenderer).widthCurve.length > 0)
		{
			Keyframe[] keys = (GetComponent(typeof(ParticleRenderer)) as ParticleRenderer).widthCurve.keys;
			for(int i = 0; i < keys.Length; i++)
			{
				keys[i].value *= scale;
			}
			
			(GetComponent(typeof(ParticleRenderer)) as ParticleRenderer).widthCurve = new AnimationCurve(keys);

			keys = (GetComponent(typeof(ParticleRenderer)) as ParticleRenderer).heightCurve.keys;
			for(int i = 0; i < keys.Length; i++)
			{
				keys[i].value *= scale;
			}
			
			(GetComponent(typeof(ParticleRenderer)) as ParticleRenderer).heightCurve = new AnimationCurve(keys);
		}
		else
		{
			initialSize *= scale;
		}
	}
	
	void Start()
	{
		if (renderer)
		{
			renderer.enabled = true;
		}
	}

	/// <summary>
	/// An empty textureKeys array keeps the renderer's own UV tiles.
	/// </summary>
	public void SetupUVTiles()
	{
		//initialize uv tile system
		if (textureKeys.Length != 0 && (GetComponent(typeof(ParticleRenderer)) as ParticleRenderer))
		{
			(GetComponent(typeof(ParticleRenderer)) as ParticleRenderer).uvTiles = textureKeys;
		}
	}
}
