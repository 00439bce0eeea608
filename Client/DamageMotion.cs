/*
 * Plays a short shrink-and-recover pulse on a model when it is hit, and gives it a shadow object
 * sized to the model. SetModel stores the model and sizes the shadow, creating the shadow through
 * SetShadow. Damage saves the model's resting scale and restarts the timer. Update then scales the
 * model each frame until fMaxDamageTime passes, and finally restores the saved scale.
 */
using UnityEngine;

public class DamageMotion : MonoBehaviour
{
	private bool bDamage = false; 
	private float fDamageTime = 0f;
	public float fMaxDamageTime = 0.5f;
	private Vector3 vLastVector;
	private Transform Model;	
	private GameObject pshadow = null;
	
	public void SetModel(Transform tr)	
	{
		Model = tr;
		tr.gameObject.layer = gameObject.layer;
		AvatarUtil.SetChildLayer( tr, gameObject.layer );					
		Component[] elem = tr.GetComponentsInChildren(typeof(Renderer));
		float fmaxbounds = 2.0f;
		
		CharacterController controller = GetComponent(typeof(CharacterController)) as CharacterController;
		NpcMoveController nm = GetComponent(typeof(NpcMoveController)) as NpcMoveController;
		// The shadow size starts at 2.0 times the controller radius (radius 0.5 gives 1.0), and
		// any larger renderer extent replaces it.
		if(controller) fmaxbounds *= controller.radius;
		else if(nm)
		{
			if(nm.pTable.m_iHNpc==1)
				fmaxbounds *= nm.fRadius/2;
			else
				fmaxbounds *= nm.fRadius;
		}
			
		Renderer npcrender;
	
		foreach(Renderer rd in elem)
		{
			npcrender = (Renderer)rd;
			float bounds = npcrender.bounds.extents.magnitude;
			if(bounds>fmaxbounds)
				fmaxbounds = bounds;
		}	
		
		SetShadow();
		// pshadow is non-null here only because SetShadow has just run.
		ActorShadowCaster sc = (ActorShadowCaster)pshadow.GetComponent(typeof(ActorShadowCaster));
		sc.scale = fmaxbounds;
		
		if(nm) nm.pShadowCaster = sc;
	}

	public void SetShadow()
	{
		if(pshadow == null)
		{
			pshadow = new GameObject("shadow");
			pshadow.transform.parent = transform;
			pshadow.AddComponent(typeof(ActorShadowCaster));
		}
		
		ActiveShadow();
	}
	
	public void VisibleShadow(bool bFlag)
	{
		if(pshadow)
			pshadow.active = bFlag;		
	}
	
	public void SetVisible(bool bFlag)
	{						
		Logger.Log("hide npc");		
		
		if(pshadow)
		{
			if(!bFlag)
			{				
				pshadow.active = false;
			}				
			else
			{				
				ActiveShadow();
			}
		}
	}
	
	private void ActiveShadow()
	{
		if(pshadow)
		{			
			// Any other tag leaves the shadow's active state unchanged.
			if(gameObject.CompareTag("Player"))
			{				
				pshadow.active = cnOption.graphicOption.GetOwnPlayerShadow();				
			}
			if(gameObject.CompareTag("User"))
			{			
				pshadow.active = cnOption.graphicOption.GetPlayerShadows();			
			}
			if(gameObject.CompareTag("Npc"))
			{				
				pshadow.active = cnOption.graphicOption.GetNpcShadows();				
			}
		}
	}
	
	public void Damage(cnEvent myevent)
	{
		// The resting scale is saved only when a pulse starts, so a hit during a pulse does not
		// save an already shrunk scale.
		if(!bDamage)
		{
			bDamage = true;	
			vLastVector = Vector3.one;
			
			if(Model != null)
				vLastVector = Model.localScale;
		}
		
		fDamageTime = Time.time;
	}	
	
	void Update () 
	{
		if(!bDamage) return;
		float ftime = Time.time-fDamageTime;
		
		if(ftime>fMaxDamageTime)
		{
			bDamage = false;
			if(Model != null)
				Model.localScale = vLastVector;
			return;
		}
		
		if(Model != null)
		{			
			// Starts and ends at 1.0 and dips between them. At a quarter of fMaxDamageTime the
			// cosine is about -1, giving 0.9 + 0.025 = 0.925.
			float fScale = (Mathf.Cos(ftime*3.14f*4/fMaxDamageTime)+1)*((fMaxDamageTime-ftime)/fMaxDamageTime)*0.05f+0.9f+(ftime/fMaxDamageTime)*0.1f;	
			Model.localScale = vLastVector * fScale;
		}
	}
}
