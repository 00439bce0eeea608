/*
 * Builds a dressed actor from five part indices that select rows in the item tables loaded at
 * Awake, so Awake must run before Generate. Generate creates a male or female body only when no
 * actor is passed, adding a shadow child if shadowSize is positive. It then refills the actor's
 * ActorSkinCombiner through five AddClothingItem calls that share a running slot index, and
 * finally asks the combiner to rebuild.
 */
using UnityEngine;


public class ActorGenerator : MonoBehaviour
{	
	public enum Sex{
		Male,
		Female
	}
	
	public XdtTableScript tables;

	public Sex sex;
	/// <summary>
	/// Each index selects a row in the matching item table; the pose tool cycles these indices from
	/// 2 upward.
	/// </summary>
	public int face = 2;
	public int head = 2;
	public int shirt = 2;
	public int pants = 2;
	public int shoes = 2;
	/// <summary>
	/// Becomes the shadow caster's scale, but only for newly created bodies and only when above
	/// zero.
	/// </summary>
	public float shadowSize = 1.0f;
	public float shape = 0.5f;
	public float height = 0.5f;

	void Awake()
	{		
		tables = (XdtTableScript)AssetLoader.Load("xdtdatas.asset", typeof(XdtTableScript));
	}
	
	/// <summary>
	/// Fills slot index of the three parallel arrays with the male or female mesh and texture names
	/// for this row, then advances index so the five calls fill slots 0 to 4. The mesh falls back
	/// to a _type01 name and the primary texture to an _a name when the first load yields nothing;
	/// the secondary texture has no fallback.
	/// </summary>
	void AddClothingItem(ActorSkinCombiner actorSkin, MeshNameElement cloth, ref int index)
	{
		switch( sex )
		{
		case Sex.Male:
			actorSkin.clothes[index] = (GameObject)AssetLoader.Load("wear/" + cloth.m_pstrMMeshModelString + ".nif", typeof(GameObject));
			if(!actorSkin.clothes[index])
				actorSkin.clothes[index] = (GameObject)AssetLoader.Load("wear/" + cloth.m_pstrMMeshModelString + "_type01.nif", typeof(GameObject));
			actorSkin.primaryTextures[index] = (Texture)AssetLoader.Load("Texture/" + cloth.m_pstrMTextureString + ".dds", typeof(Texture));
			if(!actorSkin.primaryTextures[index])
				actorSkin.primaryTextures[index] = (Texture)AssetLoader.Load("Texture/" + cloth.m_pstrMTextureString + "_a.dds", typeof(Texture));
			actorSkin.secondaryTextures[index] = (Texture)AssetLoader.Load("Texture/" + cloth.m_pstrMTextureString2 + ".dds", typeof(Texture));						
			break;			
		case Sex.Female:		
			actorSkin.clothes[index] = (GameObject)AssetLoader.Load("wear/" + cloth.m_pstrFMeshModelString + ".nif", typeof(GameObject));
			if(!actorSkin.clothes[index])
				actorSkin.clothes[index] = (GameObject)AssetLoader.Load("wear/" + cloth.m_pstrFMeshModelString + "_type01.nif", typeof(GameObject));
			actorSkin.primaryTextures[index] = (Texture)AssetLoader.Load("Texture/" + cloth.m_pstrFTextureString + ".dds", typeof(Texture));
			if(!actorSkin.primaryTextures[index])
				actorSkin.primaryTextures[index] = (Texture)AssetLoader.Load("Texture/" + cloth.m_pstrFTextureString + "_a.dds", typeof(Texture));
			actorSkin.secondaryTextures[index] = (Texture)AssetLoader.Load("Texture/" + cloth.m_pstrFTextureString2 + ".dds", typeof(Texture));						
			break;
		}
		index++;
	}
	
	public GameObject Generate(GameObject actor)
	{	
		// A new body is made only when none was given; passing an existing actor re-dresses it in
		// place and keeps its shadow.
		if( !actor )
		{
			switch(sex)
			{
			case Sex.Male:
				actor = (GameObject)Instantiate( AssetLoader.Load("Actor/m.kfm", typeof(GameObject)) );
				break;
			case Sex.Female:
				actor = (GameObject)Instantiate( AssetLoader.Load("Actor/w.kfm", typeof(GameObject)) );
				break;
			}
			
			if(shadowSize > 0.0f)
			{
				GameObject shadow = new GameObject("shadow");
				shadow.transform.parent = actor.transform;
				ActorShadowCaster shadowScript = (ActorShadowCaster)shadow.AddComponent(typeof(ActorShadowCaster));
				shadowScript.scale = shadowSize;
			}
		}
		
		if( !actor )
			return null;
		
		// Height and shape are copied onto the combiner before the rebuild so that it uses the
		// generator's current values.
		ActorSkinCombiner actorSkin = (ActorSkinCombiner)actor.GetComponent(typeof(ActorSkinCombiner));
		
		actorSkin.height = height;
		actorSkin.shape = shape;
				
		// Arrays are reallocated on every call; size 5 matches the five calls below, in the order
		// face, head, shirt, pants, shoes.
		actorSkin.clothes = new GameObject[5];
		actorSkin.primaryTextures = new Texture[5];
		actorSkin.secondaryTextures = new Texture[5];
		
		int index = 0;
		AddClothingItem(actorSkin, tables.m_pFaceItemTable.m_pItemMeshData[face], ref index);
		AddClothingItem(actorSkin, tables.m_pHeadItemTable.m_pItemMeshData[head], ref index);
		AddClothingItem(actorSkin, tables.m_pShirtsItemTable.m_pItemMeshData[shirt], ref index);
		AddClothingItem(actorSkin, tables.m_pPantsItemTable.m_pItemMeshData[pants], ref index);
		AddClothingItem(actorSkin, tables.m_pShoesItemTable.m_pItemMeshData[shoes], ref index);
		
		actorSkin.Generate();

		return actor;
	}
}
