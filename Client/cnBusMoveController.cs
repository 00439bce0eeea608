/*
 * Moves one bus toward a target position at a set speed and builds its visible model. The
 * container or network events call Goto or ReceiveGoto to set kTargetPosition and fMoveSpeed, and
 * ForceUpdate, which the container calls for every bus, steps the transform toward that target by
 * at most speed times frame time. Goto also snaps a bus that lags its previous target by more than
 * one unit and carries a rider with it. SetupBus is a coroutine that attaches a model, either a
 * clone of the container's cached BusModel or one loaded with its textures, then stores a clone on
 * the container so later setups skip the load.
 */
using UnityEngine;
using System;
using System.Collections;

public class cnBusMoveController : MonoBehaviour
{
    public TransportationElement pTableData;
    public MeshNameElement pMeshName;
    public int iD;

    // 모델
    private Transform pModel;
    // 목적지
    public Vector3 kTargetPosition;
    /// <summary>
    /// Holds the step applied by the last ForceUpdate, returned by the GetMovement event.
    /// </summary>
    public Vector3 kMovement;
    // 속도
    private float GotoTime = 0;
    /// <summary>
    /// Starts at 6, so the first Goto with speed 12 always passes the early return even when the
    /// target is unchanged.
    /// </summary>
    float fMoveSpeed = 6f;
    public enum FuncType
    {
        Move,
        Goto,
        GetMovement,
        Max,
    }
    public delegate void ManagerFunc(cnEvent myevent);
	
	private ManagerFunc[] arrayCallFunc = new ManagerFunc[ (int)FuncType.Max ];
	
    void Awake()
    {
        arrayCallFunc[(int)FuncType.Move] = new ManagerFunc(ReceiveMove);
        arrayCallFunc[(int)FuncType.Goto] = new ManagerFunc(ReceiveGoto);
        arrayCallFunc[(int)FuncType.GetMovement] = new ManagerFunc(ReceiveGetMovement);
    }

    public void ReceiveEvent(cnEvent myevent)
    {
        // Uses ElementFuncNumber, an index separate from the container's FuncNumber, into this
        // class's own table.
        arrayCallFunc[myevent.ElementFuncNumber](myevent);
    }

    public void SetModel(Transform tr)
    {
        pModel = tr;
        AvatarUtil.SetChildTag(pModel, gameObject.tag);
        // The model must have an animation with a clip named "stand1", which is looped as the idle
        // pose.
        pModel.animation["stand1"].wrapMode = WrapMode.Loop;
        pModel.animation.Play("stand1");
        AppearEffect element = GetComponent(typeof(AppearEffect)) as AppearEffect;

        if (element)
        {
            element.Appear();
        }
    }

    public void Goto(Vector3 Target, float fSpeed)
    {
        Vector3 TargetAmount = Target - kTargetPosition;
        // Skips the call when both the target and the speed are unchanged within small tolerances.
        if (TargetAmount.magnitude < 0.1f && Mathf.Abs(fSpeed - fMoveSpeed) < 0.01f)
        {
            return;
        }
        // Measures how far the bus lags behind its previous target before that target is replaced.
        Vector3 moveAmount = kTargetPosition - gameObject.transform.position;
        if ( moveAmount.magnitude > 1f )
        {
            // Example: at (0,0,0) with old target (3,0,0), the lag is 3, so the bus jumps to
            // (3,0,0) before heading to the new target.
            gameObject.transform.position = kTargetPosition;
            Transform tr = UserContainer.GetPlayer();
            if (tr)
            {
				cnAvatarThirdPersonMove thirdpersonmove = tr.GetComponent(typeof(cnAvatarThirdPersonMove)) as cnAvatarThirdPersonMove;

				if(thirdpersonmove != null)
				{
					if(thirdpersonmove.enCol != null)
					{
						if(thirdpersonmove.enCol.currentBus != null)
						{
							// A rider on this bus is moved by the same lag so it stays in place
							// relative to the bus.
							if(iD == thirdpersonmove.enCol.currentBus.iD)
							{
                                GotoTime = Time.time;
                                tr.position += moveAmount;
								thirdpersonmove.enCol.busPosition = kTargetPosition;
							}
						}
					}
				}
            }
        }
        fMoveSpeed = fSpeed;
        kTargetPosition = Target;
    }
	
	// Use this for initialization
	void Start()
	{
	}
	
	void ReceiveMove(cnEvent myevent)
	{
		// Slot 1 holds the move packet; slot 0 carries the bus ID used by the container for
		// routing.
		sP_FE2CL_TRANSPORTATION_MOVE	sPacket = (sP_FE2CL_TRANSPORTATION_MOVE)myevent[ 1 ];

        Vector3 Target = Vector3.zero;

        CoordUtil.ServerToClient ( ref sPacket.iToX, ref sPacket.iToY, ref sPacket.iToZ, ref Target );
        float fSpeed = CoordUtil.Distance_SToC(sPacket.iSpeed);
		
		Goto(Target, fSpeed);
	}

    /// <summary>
    /// Unlike Goto, this always snaps to the current target and takes the new target and speed from
    /// the event, with no threshold check and no rider adjustment.
    /// </summary>
    void ReceiveGoto(cnEvent myevent)
    {
        //실제 위치 반영
        gameObject.transform.position = kTargetPosition;
        //목표좌표 변경
        kTargetPosition = (Vector3)myevent[0];
        //속도
        fMoveSpeed	= (float)myevent[1];
    }

    void ReceiveGetMovement(cnEvent myevent)
    {
        // Returns the last step through the event's first slot.
        myevent[0] = kMovement;
    }
    public void ForceUpdate()
    {
        // Example: at speed 12 and a 0.05 s frame the step is at most 0.6; with 0.4 left the step
        // is 0.4, so the bus never overshoots.
        kMovement = kTargetPosition - gameObject.transform.position;

        if (kMovement.magnitude >= 0.1f)
        {
            float max = kMovement.magnitude;
            kMovement.Normalize();
            kMovement *= Mathf.Min(fMoveSpeed * Time.deltaTime, max);
        }
        else
        {
            // Under 0.1 units from the target the bus stops without snapping onto it.
            kMovement = Vector3.zero;
        }
        gameObject.transform.position += kMovement;
    }

    public IEnumerator SetupBus( cnBusContainer container, MeshNameElement meshtable )
    {
        // A cached model from an earlier setup is cloned instead of loading assets again.
        if ( container.BusModel )
        {
            Transform BusBody = ( Transform )Instantiate( container.BusModel, transform.position, transform.rotation );
            BusBody.parent = transform;
            SetModel( BusBody );
        }
        else
        {
            if ( meshtable == null )
            {
                Logger.LogError( "Failed to load asset Mob/ because mesh table doesn't exist" );
            }
            else
            {
                AssetLoader.ResultHolder mesh = new AssetLoader.ResultHolder();
                // Each load waits for the previous one to finish; the results arrive through the
                // ResultHolder objects.
                yield return AssetLoader.RequestLoad( "Mob/" + meshtable.m_pstrMMeshModelString + ".kfm", typeof( Transform ), mesh );
                AssetLoader.ResultHolder Sub = new AssetLoader.ResultHolder();
                // The literal text "null" in a texture field means that texture is skipped.
                if ( !meshtable.m_pstrMTextureString2.Equals( "null" ) )
                {
                    yield return AssetLoader.RequestLoad( "texture/" + meshtable.m_pstrMTextureString2 + ".dds", typeof( Texture ), Sub );
                }
                AssetLoader.ResultHolder Main = new AssetLoader.ResultHolder();
                if ( !meshtable.m_pstrMTextureString.Equals( "null" ) )
                {
                    yield return AssetLoader.RequestLoad( "texture/" + meshtable.m_pstrMTextureString + ".dds", typeof( Texture ), Main );
                }
                UnityEngine.Object swap = mesh.result as Transform;

                if ( swap == null )
                {
                    Logger.LogError( "Failed to load asset Mob/" + meshtable.m_pstrMMeshModelString + ".kfm" );
                }
                else if ( this == null )
                {
                    // Unity's equality reports a destroyed bus as null, so a bus removed during
                    // the load gets no model.
                    Logger.Log( "container npc became null during load operation" + meshtable.m_pstrMMeshModelString + ".kfm" );
                }
                else
                {
                    Transform Body = ( Transform )Instantiate( swap, transform.position, transform.rotation );
                    Body.parent = transform;

                    Component[] sr = Body.GetComponentsInChildren( typeof( Renderer ) );

                    foreach ( Renderer rend in sr )
                    {
                        // Renderers are matched by material name: "sub" materials get the
                        // secondary texture and "main" ones the primary, each with its spec map.
                        if ( rend && rend.material.name.Contains( "sub" ) && !meshtable.m_pstrMTextureString2.Equals( "null" ) && rend && Sub.result != null )
                        {
                            rend.material.SetTexture( "_MainTex", Sub.result as Texture );
                            rend.material.SetTexture( "_SpecMap", UserContainer.GetSubSpec() );
                        }
                        if ( rend && rend.material.name.Contains( "main" ) && !meshtable.m_pstrMTextureString.Equals( "null" ) && rend && Main.result != null )
                        {
                            rend.material.SetTexture( "_MainTex", Main.result as Texture );
                            rend.material.SetTexture( "_SpecMap", UserContainer.GetMainSpec() );
                        }
                    }
                    
                    SetModel( Body );
                    // The clone is parked far from the scene and becomes the container's cached
                    // BusModel, used by later SetupBus calls.
                    container.BusModel = ( Transform )Instantiate( Body, new Vector3( -1000,-1000,-10000 ), Quaternion.identity );
                }
            }
        }
    }
}
