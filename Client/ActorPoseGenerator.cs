/*
 * Runs an on-screen tool for viewing actors. In Avatar mode, buttons change the ActorGenerator's
 * part indices, sex and weapon, and sliders change the body shape and height. In NPC mode, a
 * button steps through the NPC table and shows that model instead. Every OnGUI pass also draws the
 * mode toggle, sliders that scrub and resample the current clip, and a scrolling list of the
 * actor's clips. The generator, which must be on the same object, supplies the tables and builds
 * avatars, and currentWeapon is the shared index into both the weapon and NPC tables.
 */
using UnityEngine;
using MySql.Data;
using MySql.Data.MySqlClient;


[RequireComponent(typeof(ActorGenerator))]
public class ActorPoseGenerator : MonoBehaviour
{
	public enum CreaterMode{Avatar, NPC}
	public CreaterMode currentMode = CreaterMode.Avatar;
	public GameObject actor;
	
	private ActorGenerator generator;
	private XdtTableScript tables;
	private Vector2 scrollPos = new Vector2();
	/// <summary>
	/// Clip that the scrub sliders act on; the clip list buttons change it.
	/// </summary>
	private string currentAnimation = "run";
		
	private Transform backRifle;
	
	private float animatonState;
	
	private float animatonSpeed = 0.5f;
	
	private GameObject currentInstanceWeapon;
	
	/// <summary>
	/// Avatar mode uses this as the weapon table index and NPC mode as the NPC table index, so
	/// switching modes continues from wherever the other mode left it.
	/// </summary>
	public int currentWeapon = 2;
	
	void Start()
	{
		generator = (ActorGenerator)GetComponent(typeof(ActorGenerator));
		tables = generator.tables;		
		
		// The body is built and placed at the camera with looping playback, then passed back to
		// Generate, which re-dresses that same actor without making a new one.
		actor = generator.Generate(null);
		actor.transform.position = Camera.main.transform.position;
		actor.animation.wrapMode = WrapMode.Loop;
		
		actor = generator.Generate(actor);
	}
	
	/// <summary>
	/// Sets the main texture on the first renderer down each branch: a transform with a renderer
	/// stops the descent, otherwise each child is searched recursively.
	/// </summary>
	void SetTextureInRenderer(Transform t, Texture tx)
	{
		if(t.renderer)
		{
			t.renderer.material.SetTexture("_MainTex", tx);
		}
		else
		{
			foreach(Transform child in t)
				SetTextureInRenderer(child, tx);
		} 
	}
			
	void OnGUI()
	{
		Rect NextModeButtonRect = new Rect(250, 10, 100, 20);
		if(GUI.Button(NextModeButtonRect, "Next Mode"))
		{
			if(currentMode == CreaterMode.Avatar)
				currentMode = CreaterMode.NPC;
			else
				currentMode = CreaterMode.Avatar;
		}

		if(currentMode == CreaterMode.Avatar)
			AvaterOnGUI();
		else
			NPCOnGUI();
		

		// The sum of both sliders is taken before they are drawn and compared after, so moving
		// either one triggers a resample; e.g. time 0.2 plus speed 0.5 gives 0.7, and dragging
		// speed to 0.6 gives 0.8, so the clip replays from 0.2 at speed 0.6 and is sampled at
		// once.
		float temp = animatonState + animatonSpeed;
		
		Rect animStateRect = new Rect(120, 30, 100, 20);
		animatonState = GUI.HorizontalSlider(animStateRect, animatonState, 0, 1);
		
		Rect animSpeedRect = new Rect(250, 30, 100, 20);
		animatonSpeed = GUI.HorizontalSlider(animSpeedRect, animatonSpeed, 0, 1);
		
		if(temp != (animatonState + animatonSpeed))
		{
			actor.animation.Play(currentAnimation);
			actor.animation[currentAnimation].normalizedTime = animatonState;
			actor.animation[currentAnimation].enabled = true;
			actor.animation[currentAnimation].speed = animatonSpeed;
			actor.animation.Sample();
		}
			
		if( actor.animation )
		{
			int i = 0;
			Rect scrollRect = new Rect(Screen.width - 200, 10, 180, 400);
			// At 20 pixels per button, the 2500-pixel inner area holds 125 clip buttons inside the
			// 400-pixel scroll view.
			Rect innerScrollRect = new Rect(0, 0, 160, 2500);
			scrollPos = GUI.BeginScrollView(scrollRect, scrollPos, innerScrollRect);
			
			foreach(AnimationState animState in actor.animation)
			{
				Rect animButtonRect = new Rect(0, i++ * 20, 160, 20);
				if(GUI.Button(animButtonRect, animState.name))
				{
					currentAnimation = animState.name;
					actor.animation.Play(animState.name);
				}
			}
	
			GUI.EndScrollView();
		}
	}
	
	/// <summary>
	/// New Character swaps the NPC for an avatar built from the generator's current settings. Next
	/// NPC advances the index until a model loads, textures it and replaces the actor with a clone.
	/// </summary>
	void NPCOnGUI()
	{
		Rect NewCharButtonRect = new Rect(120, 50, 100, 20);
		if(GUI.Button(NewCharButtonRect, "New Character"))
		{
			if(actor)
				Destroy(actor);
			actor = generator.Generate(null);
			actor.transform.position = Camera.main.transform.position;
		}
		
		Rect rect = new Rect(120, 10, 100, 20);
		if(!GUI.Button(rect, "Next NPC"))
			return;
		
		GameObject clothModel = null;
		while(clothModel == null)
		{
			currentWeapon++;
			// Reaching the table end resets the index to 0 and returns without spawning. Because
			// the increment comes first, the next press starts at 1.
			if(currentWeapon == generator.tables.m_pNpcTable.m_pNpcMeshData.Length)
			{
				currentWeapon = 0;
				return;
			}
			
			clothModel = (GameObject)AssetLoader.Load("mob/" + generator.tables.m_pNpcTable.m_pNpcMeshData[currentWeapon].m_pstrMMeshModelString + ".kfm", typeof(GameObject));
			Texture texture = (Texture)AssetLoader.Load("Texture/" + generator.tables.m_pNpcTable.m_pNpcMeshData[currentWeapon].m_pstrMTextureString + ".dds", typeof(Texture));
			if(texture && clothModel)
			{
				SetTextureInRenderer(clothModel.transform, texture);
			}
		}
		
		if(actor)
			Destroy(actor);
		
		actor = (GameObject)(Instantiate(clothModel, Vector3.zero, Quaternion.identity));
		actor.transform.position = Camera.main.transform.position;
	}
	
	/// <summary>
	/// Part and sex buttons only set bChanged, so the actor is re-dressed once at the end of the
	/// pass; the weapon and New Character buttons act immediately.
	/// </summary>
	void AvaterOnGUI()
	{
		bool bChanged = false;
		
		Rect hairRect = new Rect(120, 10, 100, 20);
		if(GUI.Button(hairRect, "Next Weapon"))
		{
			GameObject clothModel = null;
			// Here the index wraps to 0 and the search continues, so the loop ends only once some
			// weapon model loads.
			while(clothModel == null)
			{
				currentWeapon++;
				if(currentWeapon >= generator.tables.m_pWeaponItemTable.m_pItemMeshData.Length)
				{
					currentWeapon = 0;
				}

				clothModel = (GameObject)AssetLoader.Load("wear/" + generator.tables.m_pWeaponItemTable.m_pItemMeshData[currentWeapon].m_pstrMMeshModelString + ".nif", typeof(GameObject));
				Texture texture = (Texture)AssetLoader.Load("Texture/" + generator.tables.m_pWeaponItemTable.m_pItemMeshData[currentWeapon].m_pstrMTextureString + ".dds", typeof(Texture));
				if(texture && clothModel)
				{
					SetTextureInRenderer(clothModel.transform, texture);
				}
			}
			
			if(clothModel)
			{
				
				if(currentInstanceWeapon)
				{
					Destroy(currentInstanceWeapon);
				}
				
				// The weapon is spawned at the actor's pose. If the hand path below exists, it is
				// parented there, moved to that position and turned 90 degrees about local X;
				// otherwise it stays unparented where it spawned.
				currentInstanceWeapon = (GameObject)(Instantiate(clothModel, actor.transform.position, actor.transform.rotation));
				
				backRifle = (Transform)actor.transform.Find(@"Bip01/Bip01 NonAccum/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand/Bip01 Rweapon01");		

				if(backRifle)
				{
					currentInstanceWeapon.transform.parent = backRifle;
					currentInstanceWeapon.transform.position = currentInstanceWeapon.transform.parent.position;
					currentInstanceWeapon.transform.localRotation = Quaternion.Euler(90.0f, 0, 0);
				}
			}
		}
		
		Rect NewCharButtonRect = new Rect(120, 50, 100, 20);
		if(GUI.Button(NewCharButtonRect, "New Character"))
		{
			backRifle = null;
			currentInstanceWeapon = null;
			// Uses the generator's current parts and sex, so the new actor keeps the choices made
			// so far.
			actor = generator.Generate(null);
			actor.transform.position = Camera.main.transform.position;		
		}
				
		Rect faceUpRect = new Rect(10, 10, 100, 20);
		// Part indices cycle from 2 upward: + wraps to 2 after the last row, and - below 2 jumps
		// to Length - 2. With 10 rows, + runs 2 to 9 then back to 2, and - from 2 goes to 8.
		if(GUI.Button(faceUpRect, "Face +"))
		{
			generator.face++;
			if(generator.face >= tables.m_pFaceItemTable.m_pItemMeshData.Length)
				generator.face = 2;
			bChanged = true;
		}
		
		Rect faceDownRect = new Rect(10, 40, 100, 20);
		if(GUI.Button(faceDownRect, "Face -"))
		{
			generator.face--;
			if(generator.face < 2)
				generator.face = tables.m_pFaceItemTable.m_pItemMeshData.Length - 2;
			bChanged = true;
		}
		
		Rect headUpRect = new Rect(10, 70, 100, 20);
		if(GUI.Button(headUpRect, "Head +"))
		{
			generator.head++;
			if(generator.head >= tables.m_pHeadItemTable.m_pItemMeshData.Length)
				generator.head = 2;
			bChanged = true;
		}
		
		Rect headDownRect = new Rect(10, 100, 100, 20);
		if(GUI.Button(headDownRect, "Head -"))
		{
			generator.head--;
			if(generator.head < 2)
				generator.head = tables.m_pHeadItemTable.m_pItemMeshData.Length - 2;
			bChanged = true;
		}
		
		Rect shirtUpRect = new Rect(10, 130, 100, 20);
		if(GUI.Button(shirtUpRect, "Shirt +"))
		{
			generator.shirt++;
			if(generator.shirt >= tables.m_pShirtsItemTable.m_pItemMeshData.Length)
				generator.shirt = 2;
			bChanged = true;
		}

		Rect shirtDownRect = new Rect(10, 160, 100, 20);
		if(GUI.Button(shirtDownRect, "Shirt -"))
		{
			generator.shirt--;
			if(generator.shirt < 2)
				generator.shirt = tables.m_pShirtsItemTable.m_pItemMeshData.Length - 2;
			bChanged = true;
		}

		Rect pantsUpRect = new Rect(10, 190, 100, 20);
		if(GUI.Button(pantsUpRect, "Pants +"))
		{
			generator.pants++;
			if(generator.pants >= tables.m_pPantsItemTable.m_pItemMeshData.Length)
				generator.pants = 2;
			bChanged = true;
		}

		Rect pantsDownRect = new Rect(10, 220, 100, 20);
		if(GUI.Button(pantsDownRect, "Pants -"))
		{
			generator.pants--;
			if(generator.pants < 2)
				generator.pants = tables.m_pPantsItemTable.m_pItemMeshData.Length - 2;
			bChanged = true;
		}		
		
		Rect shoesUpRect = new Rect(10, 250, 100, 20);
		if(GUI.Button(shoesUpRect, "Shoes +"))
		{
			generator.shoes++;
			if(generator.shoes >= tables.m_pShoesItemTable.m_pItemMeshData.Length)
				generator.shoes = 2;
			bChanged = true;
		}
		
		Rect shoesDownRect = new Rect(10, 280, 100, 20);
		if(GUI.Button(shoesDownRect, "Shoes -"))
		{
			generator.shoes--;
			if(generator.shoes < 2)
				generator.shoes = tables.m_pShoesItemTable.m_pItemMeshData.Length - 2;
			bChanged = true;
		}
		
		Rect femaleSexButtonRect = new Rect(10, 310, 100, 20);
		if(GUI.Button(femaleSexButtonRect, "Girl"))
		{
			// Generate(null) builds and dresses a new body of this sex; bChanged then makes it run
			// again on that actor at the end of the pass.
			generator.sex = ActorGenerator.Sex.Female;
			if(actor)
				Destroy(actor);
			actor = generator.Generate(null);
			actor.transform.position = Camera.main.transform.position;
			bChanged = true;
		}
		
		Rect maleSexButtonRect = new Rect(10, 330, 100, 20);
		if(GUI.Button(maleSexButtonRect, "Boy"))
		{
			generator.sex = ActorGenerator.Sex.Male;
			if(actor)
				Destroy(actor);
			actor = generator.Generate(null);
			actor.transform.position = Camera.main.transform.position;
			bChanged = true;
		}
		
		// The sliders edit the skin directly and are copied back to the generator, because
		// Generate overwrites skin.shape and skin.height from the generator.
		ActorSkinCombiner skin = (ActorSkinCombiner)actor.GetComponent(typeof(ActorSkinCombiner));		
		
		Rect shapeRect = new Rect(10, 360, 100, 20);
		skin.shape = GUI.HorizontalSlider(shapeRect, skin.shape, 0, 1);
		
		Rect heightRect = new Rect(10, 390, 100, 20);
		// The range is given as 1 to 0, so dragging right lowers height, the reverse of the shape
		// slider.
		skin.height = GUI.HorizontalSlider(heightRect, skin.height, 1, 0);
		
		generator.shape = skin.shape;
		generator.height = skin.height;
		
		// Part or sex changes rebuild on the existing actor; a sex change first replaces the
		// body with a newly generated one.
		if(bChanged)
			actor = generator.Generate(actor);
	}
}
