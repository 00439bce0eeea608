/*
 * Spawns a batch of generated actors in a grid, each looping a random animation, and draws an
 * immediate-mode panel for editing the last one. Start builds each actor with two
 * ActorGenerator.Generate calls, first from null and then from the returned object. OnGUI changes
 * the generator's part indices, sex, shape and height. Any part or sex button destroys the current
 * actor and rebuilds it with the same two-call sequence. Only the object in the actor field is
 * edited; the other actors from Start stay as they were.
 */
using UnityEngine;

[RequireComponent (typeof(ActorGenerator))]
public class ActorTestGUI : MonoBehaviour {
	/// <summary>
	/// Holds only the most recently generated actor; OnGUI reads and replaces this one.
	/// </summary>
	GameObject actor;
	ActorGenerator generator;
	XdtTableScript tables;
	
	Vector2 scrollPos;
	/// <summary>
	/// Number of actors spawned in Start, laid out three per row.
	/// </summary>
	int numActors = 20;
	
	// Use this for initialization
	void Start () {
		generator = GetComponent(typeof(ActorGenerator)) as ActorGenerator;
		tables = generator.tables;
		
		for(int index=0;index<numActors;++index) {
			// generate naked
			actor = generator.Generate(null);
			actor.animation.wrapMode = WrapMode.Loop;
			
			// combine afterwards
			actor = generator.Generate(actor);
			
			// index%3 gives an x offset of -1, 0 or 1, and index/3 moves each row of three back
			// along -z. For example, index 7 gets x offset 0 and z offset -2.
			actor.transform.position = actor.transform.position +Vector3.right*(-1+index%3)-Vector3.forward*(index/3);
			// play random animation
			int idx = Random.Range(0,actor.animation.GetClipCount());
			// Starts the default clip, so something still plays if the loop below selects no clip.
			actor.animation.Play();
			int nCount = 0;
			foreach(AnimationState state in actor.animation) {
				if(nCount==idx) {
					// Clips with "upper" in their name are skipped by moving the target to the
					// next state. If the last state is skipped this way, only the default clip
					// keeps playing.
					if(state.name.Contains("upper"))
						idx++;
					else
						actor.animation.Play(state.name);
				}
				nCount++;
			}
		}
	}
	
	/// <summary>
	/// Runs on every GUI event. Button handlers only set reload, so the actor is rebuilt at most
	/// once per call, after all controls are drawn.
	/// </summary>
	void  OnGUI (){
		bool reload = false;
		Rect rect = new Rect(10,10,100,20); 
		if(GUI.Button(rect,"Face +")) {
			generator.face++;
			// Going up wraps past the table end to 2. For example, with Length 6, a press at 5
			// gives 2.
			if(generator.face >= tables.m_pFaceItemTable.m_pItemMeshData.Length) {
				generator.face = 2;
			}		
			reload = true;
		}                  
		rect = new Rect(10,40,100,20); 
		if(GUI.Button(rect,"Face -")) {
			generator.face--;
			if(generator.face < 2) {
				// Going down below 2 wraps to Length-2, not Length-1. For example, with Length 6,
				// a press at 2 gives 4.
				generator.face = tables.m_pFaceItemTable.m_pItemMeshData.Length-2;
			}		
			reload = true;
		}
		rect = new Rect(10,70,100,20); 
		if(GUI.Button(rect,"Head +")) {
			generator.head++;
			if(generator.head >= tables.m_pHeadItemTable.m_pItemMeshData.Length) {
				generator.head = 2;
			}		
			reload = true;
		}
		rect = new Rect(10,100,100,20); 
		if(GUI.Button(rect,"Head -")) {
			generator.head--;
			if(generator.head < 2) {
				generator.head = tables.m_pHeadItemTable.m_pItemMeshData.Length-2;
			}		
			reload = true;
		}
		rect = new Rect(10,130,100,20); 
		if(GUI.Button(rect,"Shirt +")) {
			generator.shirt++;
			if(generator.shirt >= tables.m_pShirtsItemTable.m_pItemMeshData.Length) {
				generator.shirt = 2;
			}		
			reload = true;
		}
		rect = new Rect(10,160,100,20); 
		if(GUI.Button(rect,"Shirt -")) {
			generator.shirt--;
			if(generator.shirt < 2) {
				generator.shirt = tables.m_pShirtsItemTable.m_pItemMeshData.Length-2;
			}		
			reload = true;
		}
		rect = new Rect(10,190,100,20); 
		if(GUI.Button(rect,"Pants +")) {
			generator.pants++;
			if(generator.pants >= tables.m_pPantsItemTable.m_pItemMeshData.Length) {
				generator.pants = 2;
			}		
			reload = true;
		}
		rect = new Rect(10,220,100,20); 
		if(GUI.Button(rect,"Pants -")) {
			generator.pants--;
			if(generator.pants < 2) {
				generator.pants = tables.m_pPantsItemTable.m_pItemMeshData.Length-2;
			}		
			reload = true;
		}	
		rect = new Rect(10,250,100,20); 
		if(GUI.Button(rect,"Shoes +")) {
			generator.shoes++;
			if(generator.shoes >= tables.m_pShoesItemTable.m_pItemMeshData.Length) {
				generator.shoes = 2;
			}		
			reload = true;
		}
		rect = new Rect(10,280,100,20); 
		if(GUI.Button(rect,"Shoes -")) {
			generator.shoes--;
			if(generator.shoes < 2) {
				generator.shoes = tables.m_pShoesItemTable.m_pItemMeshData.Length-2;
			}		
			reload = true;
		}
		rect = new Rect(10,310,100,20); 
		if(GUI.Button(rect,"Girl")) {
			generator.sex = ActorGenerator.Sex.Female;		
			reload = true;
		}
		rect = new Rect(10,330,100,20); 
		if(GUI.Button(rect,"Boy")) {
			generator.sex = ActorGenerator.Sex.Male;		
			reload = true;
		}
		
		// Fetched on every call because the actor may have been rebuilt since the last frame.
		ActorSkinCombiner sk = actor.GetComponent(typeof(ActorSkinCombiner)) as ActorSkinCombiner;
		rect = new Rect(10,360,100,20); 
		sk.shape = GUI.HorizontalSlider(rect, sk.shape, 0.0f, 1.0f);
		rect = new Rect(10,390,100,20); 
		// Min and max are swapped, so the left end of this slider gives 1 and the right end gives
		// 0.
		sk.height = GUI.HorizontalSlider(rect, sk.height, 1.0f, 0.0f);
		// Copying the slider values into the generator lets a rebuilt actor keep the current shape
		// and height.
		generator.shape = sk.shape;
		generator.height = sk.height;
		
		if(actor.animation) {
			int index = 0;
			// The content area is 2500 pixels tall with 20-pixel buttons, which leaves room for
			// about 125 clip buttons.
			scrollPos = GUI.BeginScrollView(new Rect(Screen.width-200,10,180,400),scrollPos,new Rect(0,0,160,2500));
			foreach(AnimationState state in actor.animation) {
				rect = new Rect(0,(index++)*20,160,20); 
				if(GUI.Button(rect,state.name)) {
					actor.animation.Play(state.name);
				}   
			}
			GUI.EndScrollView();
		}
		if(reload) {
			Destroy(actor);
			actor = generator.Generate(null);
			actor.animation.wrapMode = WrapMode.Loop;
			// combine afterwards
			actor = generator.Generate(actor);
		}
	}
}
