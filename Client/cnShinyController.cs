/*
 * Holds one shiny's ID and table rows, and builds its visual model. SetupShiny loads the model
 * hierarchy, then the optional sub and main textures, and instantiates the model as a child. It
 * applies the textures to matching materials and finally calls SetModel. SetModel copies this
 * object's tag to the model and plays AppearEffect when that component is present.
 */
using System;
using System.Collections;

using UnityEngine;

public class cnShinyController : MonoBehaviour
{
	public ShinyElement			pTableData;
	public MeshNameElement		pMeshName;
	public int					iD;

	Transform					pModel;

	public void	SetModel( Transform tr )
	{
		pModel	= tr;

		// The model carries the shiny's tag, so tag-based lookups treat it like the shiny itself.
		pModel.tag = this.gameObject.tag;

		AppearEffect	appear	= GetComponent( typeof( AppearEffect ) ) as AppearEffect;
		if ( appear )
			appear.Appear();
	}

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{

	}

	public IEnumerator SetupShiny( MeshNameElement meshtable )
	{
		if ( meshtable == null )
		{
			Logger.LogError( "Failed to load asset Mob/ " + "because mesh table doesn't exist" );
			yield break;
		}

		// =====================================
		// Hierachy 로드,
		// =====================================
		AssetLoader.ResultHolder kHolder = new AssetLoader.ResultHolder();
		// Yielding the request waits for the load; the loaded object is read from kHolder later.
		yield return AssetLoader.RequestLoad( "Mob/" + meshtable.m_pstrMMeshModelString + ".kfm", typeof( Transform ), kHolder );

		// =====================================
		// texture 가져오기
		// =====================================
		AssetLoader.ResultHolder kHolder_texSub = new AssetLoader.ResultHolder();
		// The literal string "null" marks a missing texture; skipping the load leaves the holder
		// result null, so the material pass ignores it.
		if ( !meshtable.m_pstrMTextureString2.Equals( "null" ) )
		{
			yield return AssetLoader.RequestLoad( "texture/" + meshtable.m_pstrMTextureString2 + ".dds", typeof( Texture ), kHolder_texSub );
		}
		AssetLoader.ResultHolder kHolder_texMain = new AssetLoader.ResultHolder();
		if ( !meshtable.m_pstrMTextureString.Equals( "null" ) )
		{
			yield return AssetLoader.RequestLoad( "texture/" + meshtable.m_pstrMTextureString + ".dds", typeof( Texture ), kHolder_texMain );
		}

		// 리소스 ===============================
		UnityEngine.Object resource = kHolder.result as Transform;
		// ======================================


		if ( resource == null )
		{
			Logger.LogError( "Failed to load asset Mob/" + meshtable.m_pstrMMeshModelString + ".kfm" );
			yield break;
		}

		// Unity's overloaded == reports a destroyed object, for example when the container deleted
		// this shiny while the loads were pending.
		if ( this == null )
		{
			Logger.Log( "container npc became null during load operation" + meshtable.m_pstrMMeshModelString + ".kfm" );
			yield break;
		}

		Transform objr = Instantiate( resource, transform.position, transform.rotation ) as Transform;
		// Parenting makes the model follow the shiny and get destroyed with it.
		objr.parent = transform;

		Component[]	renderers	= objr.GetComponentsInChildren( typeof( Renderer ) );

		Renderer	renderer;
		for ( int i = 0, end = renderers.Length; i < end; ++i )
		{
			renderer = (Renderer)renderers[i];

			// Reading renderer.material gives this renderer its own material copy; a material
			// whose name contains both "sub" and "main" ends up with the main texture, since that
			// branch runs second.
			if ( renderer && renderer.material.name.Contains( "sub" ) &&
                !meshtable.m_pstrMTextureString2.Equals("null") &&
                renderer &&                
                kHolder_texSub.result != null )
			{
				renderer.material.SetTexture( "_MainTex", kHolder_texSub.result as Texture );
				if ( renderer.material.HasProperty( "_SpecMap" ) )
				{
					renderer.material.SetTexture( "_SpecMap", UserContainer.GetSubSpec() );
				}
			}
			if ( renderer && renderer.material.name.Contains( "main" ) &&
                !meshtable.m_pstrMTextureString.Equals("null") &&
                renderer &&                
                kHolder_texMain.result != null )
			{
				renderer.material.SetTexture( "_MainTex", kHolder_texMain.result as Texture );
				if ( renderer.material.HasProperty( "_SpecMap" ) )
				{
					renderer.material.SetTexture( "_SpecMap", UserContainer.GetMainSpec() );
				}
			}
		}

		// This is reached only after a successful model load, so an appear effect never plays for
		// a shiny without a model.
		SetModel( objr );
	}
}
