/*
 * Runs the character creation screen. It builds the style in sStyle and the outfit item ids in
 * iEquipSlot, shows one of two avatar objects, and keeps the CnGuiCharCreation labels and row
 * indices matched to both. Callers reach it through ReceiveEvent, which routes by function number
 * into a delegate table that Awake fills. InitCreationMode reads the save-name reply, then
 * RandomCharacter rolls every value and records the camera start values the zoom methods use.
 * Per-choice handlers turn a GUI row into a table value through synchronous TableManager events;
 * EnterGame sends the create request and ReceivePacket follows the replies through select, shard
 * and game entry.
 */
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// 캐릭터 생성 화면 
/// </summary>
public class CnCharCreationMode : MonoBehaviour
{
    /// <summary>
    /// Values index arrayCallFunc. The number a caller puts in ElementFuncNumber must be one of the
    /// entries below Max; Max itself only sizes the table.
    /// </summary>
    public enum FuncType
    {
        ReceivePacket,
        InitCreationMode,
        Max,
    };
	/// <summary>
	/// Signature shared by every entry in arrayCallFunc, so each handler receives the whole event
	/// and reads its own arguments from the event's slots.
	/// </summary>
	public delegate void ManagerFunc(cnEvent myevent);

    /// <summary>
    /// Set in Awake from a component on the same GameObject, replacing any inspector value.
    /// </summary>
    public CnGuiCharCreation guiCreation;
	/// <summary>
	/// Both avatar fields may be assigned in the inspector. InitCreationMode creates an empty child
	/// object with a cnAvatarStatus component for whichever one is still null. Only one is active
	/// at a time, chosen by sStyle.iGender.
	/// </summary>
	public  GameObject	avatarMale;
	public  GameObject	avatarFemale;
	
	/// <summary>
	/// Y position of each avatar's "Bip01 Head" bone, taken after the look is applied. ZoomIn
	/// raises the camera height toward it.
	/// </summary>
	float	fAvatarMaleHead;
	float	fAvatarFemaleHead;
	/// <summary>
	/// Camera height and distance captured at the end of RandomCharacter. ZoomIn and ZoomOut treat
	/// them as the resting view, so they read 0 until RandomCharacter has run.
	/// </summary>
	float	fCamHeight;
	float	fCamDistance;
	
	/// <summary>
	/// Style being built, which EnterGame sends whole. Gender 1 selects the male avatar and the M
	/// table columns; 2 selects the female ones.
	/// </summary>
	public	sPCStyle	sStyle;
	/// <summary>
	/// Slot number from the save-name reply. It is used only to fill the placeholder record that
	/// ExitCharacterCreation hands back.
	/// </summary>
	int		iSlotNumber;	
	
	/// <summary>
	/// Set from the third init argument. ExitCharacterCreation uses it to pick between its two ways
	/// of returning to character selection.
	/// </summary>
	bool	    bAppearanceFlag				= false;
	/// <summary>
	/// Bounds on the render camera distance. ZoomIn stops shrinking it once it is at or below 1.0;
	/// ZoomOut stops growing it once it is at or above 3.0.
	/// </summary>
	float		fZoomInLimit 				= 1.0f;
	float		fZoomOutLimit 				= 3.0f;
	/// <summary>
	/// Twelve item ids, the same count as the equipment array built in ExitCharacterCreation.
	/// RandomCharacter and GenderSelected write entries 1, 2 and 3 for shirt, pants and shoes. The
	/// per-item handlers and EnterGame reach the outfit through eItemType indices.
	/// </summary>
	int[]		iEquipSlot					= new int[12];
	
	/// <summary>
	/// One handler per FuncType value, filled in Awake. ReceiveEvent calls the entry at the event's
	/// function number.
	/// </summary>
	ManagerFunc[]   arrayCallFunc           = new ManagerFunc[(int)FuncType.Max];
    /// <summary>
    /// Mirrors the second init argument. It decides iNameCheck, 1 when true and 0 when false, both
    /// in InitCreationMode and in the exit record.
    /// </summary>
    bool bGeneratedName = true;
    /// <summary>
    /// Rotation rate in degrees per second for RotateLeft and RotateRight. The zoom methods declare
    /// a local with the same name that hides this field.
    /// </summary>
    public float fSpeed = 100.0f;

	void Start ()
	{
	}
	/// <summary>
	/// Awake runs before Start, so the dispatch table and guiCreation are set as soon as the
	/// component is loaded.
	/// </summary>
	void Awake ()
	{
		// The delegate slots follow the enum order: ReceivePacket at 0, InitCreationMode at 1.
		arrayCallFunc[(int)FuncType.ReceivePacket]	    = new ManagerFunc(ReceivePacket);
		
		arrayCallFunc[(int)FuncType.InitCreationMode]	= new ManagerFunc(InitCreationMode);
		
        // The GUI must sit on the same GameObject. Every method below uses guiCreation without a
        // null check.
        guiCreation = gameObject.GetComponent(typeof(CnGuiCharCreation)) as CnGuiCharCreation;
	}
	
	
    void Update()
    {

    }

	/// <summary>
	/// ElementFuncNumber must be 0 (ReceivePacket) or 1 (InitCreationMode). Any other value falls
	/// outside the filled part of arrayCallFunc.
	/// </summary>
	public void ReceiveEvent(cnEvent myevent)
	{
		// The handler runs synchronously, so whatever it writes back into the event is visible to
		// the sender once ReceiveEvent returns.
		arrayCallFunc[myevent.ElementFuncNumber](myevent);
	}
	
	/// <summary>
	/// Expects slot 0 to hold the save-name success reply, slot 1 a bool for a generated name, and
	/// slot 2 the appearance bool. Gender is reset to 1 on every entry. RandomCharacter then fills
	/// everything else before the GUI is enabled.
	/// </summary>
	void InitCreationMode(cnEvent myEvent)
	{
        // Runs before SetGender and RandomCharacter, which push values into the same GUI.
        guiCreation.LoadAssets();

		
		// AddComponent takes the type by name. The new objects are parented to this transform so
		// they sit under the creation screen's hierarchy.
		if(avatarMale == null)
		{
			avatarMale = new GameObject("avatarMale");
			avatarMale.transform.parent = transform;
			avatarMale.AddComponent("cnAvatarStatus");
		}
		if(avatarFemale == null)
		{
			avatarFemale = new GameObject("avatarFemale");
			avatarFemale.transform.parent = transform;
			avatarFemale.AddComponent("cnAvatarStatus");
		}
		
		// The same reply struct is cast four times. Uid, slot and both names all come from slot 0.
		sStyle.iPC_UID = ((sP_LS2CL_REP_SAVE_CHAR_NAME_SUCC)myEvent[0]).iPC_UID;
		iSlotNumber = ((sP_LS2CL_REP_SAVE_CHAR_NAME_SUCC)myEvent[0]).iSlotNum;
		sStyle.szFirstName = ((sP_LS2CL_REP_SAVE_CHAR_NAME_SUCC)myEvent[0]).szFirstName;
		sStyle.szLastName = ((sP_LS2CL_REP_SAVE_CHAR_NAME_SUCC)myEvent[0]).szLastName;
        // Slots 1 and 2 are unboxed straight to bool, so the sender must store real bools there.
        bGeneratedName = (bool)myEvent[1];
        bAppearanceFlag = (bool)myEvent[2];
		
		// Example: a reply whose slot 1 is true gives iNameCheck 1; false gives 0.
		if(bGeneratedName)
			sStyle.iNameCheck = 1;
		else
			sStyle.iNameCheck = 0;
		
		// 1 selects the male avatar and the M columns in RandomCharacter.
		sStyle.iGender = 1;
		
        // The GUI is told the gender before RandomCharacter, which sets it again and then fills
        // the per-gender rows.
        guiCreation.SetGender(sStyle.iGender);

        RandomCharacter();


        // Enabled only after RandomCharacter has filled every value the GUI shows.
        guiCreation.bGUIEnabled = true;

        // Looping music for the screen. The create-success path in ReceivePacket and
        // ExitCharacterCreation both call StopUIModeSound.
        SoundUtil.PlayLoopSound("CC Sound/CharacterCreation_Loop.mp3");

	}
	
	/// <summary>
	/// Rolls every appearance value for the current gender, mirrors each into the GUI, shows the
	/// matching avatar and records the camera and head values the zoom uses. Table lookups are
	/// synchronous TableManager events: slot 0 holds the table id, slot 1 a flag, slot 2 the key;
	/// after SendEvent, slot 0 holds the row. For face, hair and outfit the GUI keeps a row offset,
	/// while the style or slot gets that row's gender column.
	/// </summary>
	public void RandomCharacter()
	{
	    cnEvent myEvent;
		// The render camera component must exist among the children. SetAvatar and the camera
		// reads below depend on it.
		cnSimpleCharRenderCamera RenderCamera = gameObject.GetComponentInChildren(typeof(cnSimpleCharRenderCamera)) as cnSimpleCharRenderCamera;
		
		guiCreation.SetGender(sStyle.iGender);
		    	
		// Unity's integer Random.Range excludes its upper bound, so skin colour is 1..12 and hair
		// colour below is 1..18.
		sStyle.iSkinColor = (sbyte)Random.Range(1, 13);
        guiCreation.SetSkinColor(sStyle.iSkinColor);
		
		sStyle.iHairColor = (sbyte)Random.Range(1, 19);
        guiCreation.SetHairColor(sStyle.iHairColor);

		int iOffset = 0;
		// Only gender 1 takes the M columns; every other value takes the F columns for the rolls
		// here.
		if (sStyle.iGender == 1)
		{
			// Offsets run from 2 to iFaceMMax + 1. With iFaceMMax 5 the row is one of 2, 3, 4, 5
			// or 6, and Max + 1 is also the top row that GenderSelected clamps to.
			iOffset = Random.Range(2, guiCreation.iFaceMMax + 2);
			myEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
			myEvent[0] = (int)TableContainer.TableObject.CreationItemTable;
			myEvent[1] = 0;
			myEvent[2] = (int)iOffset;
			cnEvent.SendEvent(myEvent);
			// SendEvent has replaced slot 0 with the row found. m_iFaceM is the male face id in
			// that row.
			CreationItemElement ItemDB = (CreationItemElement)myEvent[0];
			sStyle.iFaceStyle = (sbyte)ItemDB.m_iFaceM;
		}
		else
		{
			// Female rows use the same 2 to Max + 1 range, bounded by iFaceFMax.
			iOffset = Random.Range(2, guiCreation.iFaceFMax + 2);
			myEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
			myEvent[0] = (int)TableContainer.TableObject.CreationItemTable;
			myEvent[1] = 0;
			myEvent[2] = (int)iOffset;
			cnEvent.SendEvent(myEvent);
			CreationItemElement ItemDB = (CreationItemElement)myEvent[0];
			sStyle.iFaceStyle = (sbyte)ItemDB.m_iFaceF;
		}	
		// The GUI receives the row offset, not the face id. Later selections therefore reach
		// FaceStyleSelected as row numbers.
		guiCreation.SetFaceStyle(iOffset);

		// A second lookup turns the face id into a display name. It uses flag 1 and FaceItemTable,
		// keyed by the id rather than the row.
		myEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
		myEvent[0] = (int)TableContainer.TableObject.FaceItemTable;
		myEvent[1] = 1;
		myEvent[2] = (int)sStyle.iFaceStyle;
		cnEvent.SendEvent(myEvent);
		StringTableElement StringDB = (StringTableElement)myEvent[0];
		guiCreation.strFaceText = StringDB.m_strName;
		

		// Same row-then-column lookup as face, bounded by the hair maxima.
		if (sStyle.iGender == 1)
		{
			iOffset = Random.Range(2, guiCreation.iHairMMax + 2);
			myEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
			myEvent[0] = (int)TableContainer.TableObject.CreationItemTable;
			myEvent[1] = 0;
			myEvent[2] = (int)iOffset;
			cnEvent.SendEvent(myEvent);
			CreationItemElement ItemDB = (CreationItemElement)myEvent[0];
			sStyle.iHairStyle = (sbyte)ItemDB.m_iHairM;
		}
		else
		{
			iOffset = Random.Range(2, guiCreation.iHairFMax + 2);
			myEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
			myEvent[0] = (int)TableContainer.TableObject.CreationItemTable;
			myEvent[1] = 0;
			myEvent[2] = (int)iOffset;
			cnEvent.SendEvent(myEvent);
			CreationItemElement ItemDB = (CreationItemElement)myEvent[0];
			sStyle.iHairStyle = (sbyte)ItemDB.m_iHairF;
		}
		// The GUI keeps the hair row; sStyle keeps the resolved hair id.
		guiCreation.SetHairStyle(iOffset);

		// Hair names come from HeadItemTable, keyed by the hair id.
		myEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
		myEvent[0] = (int)TableContainer.TableObject.HeadItemTable;
		myEvent[1] = 1;
		myEvent[2] = (int)sStyle.iHairStyle;
		cnEvent.SendEvent(myEvent);
		StringDB = (StringTableElement)myEvent[0];
		guiCreation.strHairText = StringDB.m_strName;
		

		// Eye colour is 1..5, build 0..2 and height 0..4. BuildSelected and HeightSelected map
		// these same ranges to shape and height factors.
		sStyle.iEyeColor = (sbyte)Random.Range(1, 6);
        guiCreation.SetEyeColor(sStyle.iEyeColor);
		
		sStyle.iBody = (sbyte)Random.Range(0, 3);
        guiCreation.SetBuild(sStyle.iBody);
		
		sStyle.iHeight = (sbyte)Random.Range(0, 5);
        guiCreation.SetHeight(sStyle.iHeight);
		

		// Outfit items are stored as item ids in iEquipSlot: shirt in entry 1, pants in 2, shoes
		// in 3. The GUI keeps the row offset, which EnterGame also sends.
		if (sStyle.iGender == 1)
		{
			iOffset = Random.Range(2, guiCreation.iShirtMMax + 2);
			myEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
			myEvent[0] = (int)TableContainer.TableObject.CreationItemTable;
			myEvent[1] = 0;
			myEvent[2] = (int)iOffset;
			cnEvent.SendEvent(myEvent);
			CreationItemElement ItemDB = (CreationItemElement)myEvent[0];
			iEquipSlot[1] = (int)ItemDB.m_iShirtM;
		}
		else
		{
			iOffset = Random.Range(2, guiCreation.iShirtFMax + 2);
			myEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
			myEvent[0] = (int)TableContainer.TableObject.CreationItemTable;
			myEvent[1] = 0;
			myEvent[2] = (int)iOffset;
			cnEvent.SendEvent(myEvent);
			CreationItemElement ItemDB = (CreationItemElement)myEvent[0];
			iEquipSlot[1] = (int)ItemDB.m_iShirtF;
		}
		// The shirt row goes to the GUI as the selected index that EnterGame later reads.
		guiCreation.SetShirt(iOffset);
		
		if (sStyle.iGender == 1)
		{
			iOffset = Random.Range(2, guiCreation.iPantsMMax + 2);
			myEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
			myEvent[0] = (int)TableContainer.TableObject.CreationItemTable;
			myEvent[1] = 0;
			myEvent[2] = (int)iOffset;
			cnEvent.SendEvent(myEvent);
			CreationItemElement ItemDB = (CreationItemElement)myEvent[0];
			iEquipSlot[2] = (int)ItemDB.m_iPantsM;
		}
		else
		{
			iOffset = Random.Range(2, guiCreation.iPantsFMax + 2);
			myEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
			myEvent[0] = (int)TableContainer.TableObject.CreationItemTable;
			myEvent[1] = 0;
			myEvent[2] = (int)iOffset;
			cnEvent.SendEvent(myEvent);
			CreationItemElement ItemDB = (CreationItemElement)myEvent[0];
			iEquipSlot[2] = (int)ItemDB.m_iPantsF;
		}
		// The pants row goes to the GUI, matching entry 2 of iEquipSlot.
		guiCreation.SetPants(iOffset);
		
		if (sStyle.iGender == 1)
		{
			iOffset = Random.Range(2, guiCreation.iShoesMMax + 2);
			myEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
			myEvent[0] = (int)TableContainer.TableObject.CreationItemTable;
			myEvent[1] = 0;
			myEvent[2] = (int)iOffset;
			cnEvent.SendEvent(myEvent);
			CreationItemElement ItemDB = (CreationItemElement)myEvent[0];
			iEquipSlot[3] = (int)ItemDB.m_iShoesM;
		}
		else
		{
			iOffset = Random.Range(2, guiCreation.iShoesFMax + 2);
			myEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
			myEvent[0] = (int)TableContainer.TableObject.CreationItemTable;
			myEvent[1] = 0;
			myEvent[2] = (int)iOffset;
			cnEvent.SendEvent(myEvent);
			CreationItemElement ItemDB = (CreationItemElement)myEvent[0];
			iEquipSlot[3] = (int)ItemDB.m_iShoesF;
		}
		// The shoes row goes to the GUI, matching entry 3 of iEquipSlot.
		guiCreation.SetShoes(iOffset);
		
		
		cnAvatarStatus AvatarStatus = null;
        // Exactly one avatar is active after this block. The other is hidden recursively together
        // with all its children.
        if (sStyle.iGender == 1)
		{
			avatarFemale.SetActiveRecursively(false);
			avatarMale.SetActiveRecursively(true);
			AvatarStatus = avatarMale.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
			// The render camera is pointed at whichever avatar was just activated.
			RenderCamera.SetAvatar(avatarMale.transform);
		}
		else if (sStyle.iGender == 2)
		{
			avatarFemale.SetActiveRecursively(true);
			avatarMale.SetActiveRecursively(false);
			AvatarStatus = avatarFemale.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
			RenderCamera.SetAvatar(avatarFemale.transform);
		}
		
		// The outfit slots are assigned before SetLook is called with the style.
		AvatarStatus.iEquipSlot = iEquipSlot;
		AvatarStatus.SetLook(sStyle);
        // The "stand1" clip is played on the model after every rebuild, here and in
        // GenderSelected.
        AvatarStatus.Model.animation.Play("stand1");

		// The camera's current height and distance become the resting view that ZoomIn rises from
		// and ZoomOut returns to. Each re-roll resets this baseline to wherever the camera is at
		// that moment.
		fCamHeight = RenderCamera.fHeight;
		fCamDistance = RenderCamera.Distance;
		// Only the active gender's head height is refreshed. The other keeps its last value.
		if(sStyle.iGender == 1)
			fAvatarMaleHead = AvatarUtil.FindObjectByName(avatarMale.transform, "Bip01 Head").position.y;
		else
			fAvatarFemaleHead = AvatarUtil.FindObjectByName(avatarFemale.transform, "Bip01 Head").position.y;
		
		// GetComponentInChildren returns the first Camera found, or null, which the check below
		// allows.
		Camera RenderCam = gameObject.GetComponentInChildren(typeof(Camera)) as Camera;
		if( RenderCam )
		{
			RenderCam.enabled = false;
		}
    }
	
	/// <summary>
	/// Static, so it can be called without an instance. The tutorial-flag save (flag 1) is sent
	/// first, then the character-select request for the same uid, then the loading screen event.
	/// Marshal.SizeOf gives each packet's length from its struct layout.
	/// </summary>
	public static void ConnectServer(long iPC_UID)
	{
		sP_CL2LS_REQ_SAVE_CHAR_TUTOR	tutorPacket = new sP_CL2LS_REQ_SAVE_CHAR_TUTOR();
		tutorPacket.iPC_UID				= iPC_UID;
		tutorPacket.iTutorialFlag		= 1;
		cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_SAVE_CHAR_TUTOR)), (int)csDefines.P_CL2LS_REQ_SAVE_CHAR_TUTOR, tutorPacket);

		// Selecting the character right after creation leads to the CHAR_SELECT_SUCC case in
		// ReceivePacket.
		sP_CL2LS_REQ_CHAR_SELECT	tutorialOut		= new sP_CL2LS_REQ_CHAR_SELECT();
		tutorialOut.iPC_UID							= iPC_UID;
		cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_CHAR_SELECT)), (int)csDefines.P_CL2LS_REQ_CHAR_SELECT, tutorialOut);

		// The loading screen is raised only after both requests have been queued.
		cnEvent LoginEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.LOAD_SCREEN);
		cnEvent.SendEvent(LoginEvent);
    }
	
	/// <summary>
	/// Slot 0 carries the received socket data; a null value is ignored. The cases follow the
	/// replies of the flow EnterGame starts: create, then character select, shard select and game
	/// entry.
	/// </summary>
	public void ReceivePacket(cnEvent myEvent)
	{
		csSocketData SocketData = (csSocketData)myEvent[0];
		if (SocketData != null)
		{
			// The packet type picks the case. Types not listed fall to the default and are
			// ignored.
			uint	protocol = SocketData.GetPacketType();
		    switch (protocol)
            {
              	// Creation accepted: ConnectServer selects the new character at once, the screen
              	// switches back to character selection, and that mode's character count is
              	// increased.
              	case csDefines.P_LS2CL_REP_CHAR_CREATE_SUCC:
					ConnectServer(sStyle.iPC_UID);
				    // The mode switch is sent before IncrementMaxChar, so the increment reaches
				    // the newly created selection mode's element.
				    cnEvent _evt = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
                    _evt[0] = (int)eGameMode.CharacterSelection;
					cnEvent.SendEvent(_evt);
					
				    cnEvent Event = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)CnCharSelectionMode.FuncType.IncrementMaxChar);
				    cnEvent.SendEvent(Event);
                    
					SoundUtil.StopUIModeSound();
					Logger.Log("P_LS2CL_REP_CHAR_CREATE_SUCC");
	                break;
	                
	            // Failure is only logged with its error code. The screen and its GUI stay as they
	            // are.
	            case csDefines.P_LS2CL_REP_CHAR_CREATE_FAIL:
					Logger.Log("P_LS2CL_REP_CHAR_CREATE_FAIL");
					sP_LS2CL_REP_CHAR_CREATE_FAIL	outpacket = SocketData.GetStructT<sP_LS2CL_REP_CHAR_CREATE_FAIL>(0);
					Logger.Log(outpacket.iErrorCode.ToString());
	                break;

	            case csDefines.P_LS2CL_REP_CHAR_SELECT_SUCC:
					Logger.Log("P_LS2CL_REP_CHAR_SELECT_SUCC");
					// Stays 0 for any locale other than the two handled below.
					int iShardNum = 0;
	                // Both locales send the same query to the server-selection mode. That mode
	                // answers by putting the chosen shard number into slot 0.
	                switch(localized.local)
					{
						case eLocal.US:
							cnEvent Event1 = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, (int)CnServerSelectionMode.FuncType.GetSelectedServer);
							Event1[0] = (int)eGameMode.ServerSelection;
							cnEvent.SendEvent(Event1);
							iShardNum = (int)Event1[0];
							break;
							
						case eLocal.chinese:							
							cnEvent Event2 = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, (int)CnServerSelectionMode.FuncType.GetSelectedServer);
							Event2[0] = (int)eGameMode.ServerSelection;
							cnEvent.SendEvent(Event2);
							iShardNum = (int)Event2[0];
							break;
					}
				
				    // The shard request is wrapped in csSocketData and handed to the network
				    // manager in slot 0 of a SendPacket event, the same pattern EnterGame uses.
				    sP_CL2LS_REQ_SHARD_SELECT   ShardData = new sP_CL2LS_REQ_SHARD_SELECT();
				    ShardData.ShardNum    = (sbyte)iShardNum;			
				    cnEvent ShardPacket = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);	
                    csSocketData SocketPacket = new csSocketData();
				    SocketPacket.InitPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_SHARD_SELECT)), (int)csDefines.P_CL2LS_REQ_SHARD_SELECT);
                    SocketPacket.SetStruct(ShardData, 0);
				    ShardPacket[0] = SocketPacket;
				    cnEvent.SendEvent(ShardPacket);
					break;

	            case csDefines.P_LS2CL_REP_SHARD_SELECT_SUCC:
	                Logger.Log("sP_LS2CL_REP_SHARD_SELECT_SUCC");
				    sP_LS2CL_REP_SHARD_SELECT_SUCC ShardSelectPacket = SocketData.GetStructT<sP_LS2CL_REP_SHARD_SELECT_SUCC>(0);	
				    
                    // The serial key is stored in the main frame and reused in the enter packet
                    // below.
                    long c = ShardSelectPacket.iEnterSerialKey;
				    cnEvent SetCmd = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SET_SERIALKEY);
				    SetCmd[0] = c;
				    cnEvent.SendEvent(SetCmd);
				    SetCmd = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.GET_SERVERPORTNUM);
				    cnEvent.SendEvent(SetCmd);
				    // A port offset comes from the main frame and is added to the port the server
				    // supplied. For example, port 100 with offset 5 connects to 105.
				    int Port = (int)SetCmd[0];
				    SetCmd = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.Connect);
				    // Encoding.Default is the platform's default code page. It turns the IP byte
				    // array into the host string for Connect.
				    System.Text.Encoding encoding = System.Text.Encoding.Default;
				    string s = encoding.GetString(ShardSelectPacket.g_FE_ServerIP);
				    SetCmd[0] = s;
				    SetCmd[1] = (int)(ShardSelectPacket.g_FE_ServerPort+Port);
				    cnEvent.SendEvent(SetCmd);
				    // Connect is treated as successful when iReturn is 0. Only then is the enter
				    // request sent with the account id and the serial key.
				    if(SetCmd.iReturn == 0)
				    {
					    SetCmd = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.GET_ID);
					    cnEvent.SendEvent(SetCmd);
					    string AccountID = (string)SetCmd[0];
					    // The enter packet pairs the account id from the main frame with the
					    // serial key received from the shard reply.
					    sP_CL2FE_REQ_PC_ENTER EnterData = new sP_CL2FE_REQ_PC_ENTER();
					    EnterData.szID = AccountID;
					    EnterData.iEnterSerialKey = c;
					    SetCmd = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);
                        csSocketData EnterPacket = new csSocketData();
						EnterPacket.InitPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_ENTER)), (int)csDefines.P_CL2FE_REQ_PC_ENTER);
				        EnterPacket.SetStruct(EnterData, 0);
				        SetCmd[0] = EnterPacket;
					    cnEvent.SendEvent(SetCmd);
				    }
                    // Set whether or not the connection succeeded.
                    myEvent.iReturn = 1;
					break;

	            case csDefines.P_LS2CL_REP_SHARD_SELECT_FAIL:
	                sP_LS2CL_REP_SHARD_SELECT_FAIL ShardFailPacket = SocketData.GetStructT<sP_LS2CL_REP_SHARD_SELECT_FAIL>(0);
					string strShardSelect = string.Format("sP_LS2CL_REP_SHARD_SELECT_FAIL : {0}", ShardFailPacket.iErrorCode);
	                Logger.Log(strShardSelect);
					// Each known code shows a message box whose callback name is
					// "ShardSelectFail"; any other code is only logged.
					switch(ShardFailPacket.iErrorCode)
					{
						case (int)ShardSelectlog.Shard_Num:
	                        Logger.Log(ShardFailPacket.iErrorCode+" Enter fail: Shard number error");
							cnSystemMessageManager.SendSystemMessageBox(gameObject, (int)cnMessageCodeTable.Code.SYS_SHARD_NUM_ENTER_FAIL, "ShardSelectFail");
							break;
							
						case (int)ShardSelectlog.Connect:
	                        Logger.Log(ShardFailPacket.iErrorCode+" Enter fail: Shard connection error");
							cnSystemMessageManager.SendSystemMessageBox(gameObject, (int)cnMessageCodeTable.Code.SYS_SHARD_CONNECT_FAIL, "ShardSelectFail");
							break;
							
						case (int)ShardSelectlog.Select:
	                        Logger.Log(ShardFailPacket.iErrorCode+" Enter fail: Selected character error");
							cnSystemMessageManager.SendSystemMessageBox(gameObject, (int)cnMessageCodeTable.Code.SYS_SHARD_SELECT_FAIL, "ShardSelectFail");
							break;
						
						default:
							break;
					}
	                break;
	                
				// Entry refused: the code is logged and an end-game message box is shown with the
				// callback "EndGame".
				case csDefines.P_FE2CL_REP_PC_ENTER_FAIL:
				    sP_FE2CL_REP_PC_ENTER_FAIL      m_FEReceivePacket_FAIL = SocketData.GetStructT<sP_FE2CL_REP_PC_ENTER_FAIL>(0);
					Logger.Log("PC Enter fail (error code : " + m_FEReceivePacket_FAIL.iErrorCode + ")");
				    cnSystemMessageManager.SendSystemMessageBox(gameObject, (int)cnMessageCodeTable.Code.SYS_GAME_END, "EndGame");
				    break;

				case csDefines.P_FE2CL_REP_PC_ENTER_SUCC:
				    // The main game mode is created first. The CreatePlayer event that follows is
				    // addressed to that mode's element and carries the whole enter reply.
				    cnEvent m_SimulatorFSMEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
				    m_SimulatorFSMEvent[0] = (int)eGameMode.MainGame;
				    cnEvent.SendEvent(m_SimulatorFSMEvent);

					sP_FE2CL_REP_PC_ENTER_SUCC		m_FEReceivePacket = SocketData.GetStructT<sP_FE2CL_REP_PC_ENTER_SUCC>(0);

				    cnEvent SimulatorFSMEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)cnMainGame.FuncType.CreatePlayer);
				    SimulatorFSMEvent[0] = m_FEReceivePacket;
                    cnEvent.SendEvent(SimulatorFSMEvent);

						// Server time and the current client time are recorded together, pairing
						// the two clocks at the same moment.
						GameFrame.uiServerTime = m_FEReceivePacket.uiSvrTime;
						GameFrame.uiClientTime = GameFrame.ClientTime;
					// The GUI is enabled again after the hand-off to the main game.
					guiCreation.bGUIEnabled = true;
					
					break;
	                							
				default:
					break;
            }
        }
	}
	
	
	/// <summary>
	/// Switches the shown avatar and rebuilds the look for the new gender, keeping the GUI's
	/// current rows. A row above the new gender's maximum is clamped to Max + 1, the top row
	/// RandomCharacter can produce. Example: with iFaceFMax 4 and row 6 selected, switching to
	/// female uses row 5. Face and hair push a row to the GUI only when clamped; shirt, pants and
	/// shoes always do.
	/// </summary>
	public void GenderSelected(int iGender)
	{
		sStyle.iGender = (sbyte)iGender;

		// Unlike RandomCharacter, this method leaves fCamHeight and fCamDistance unchanged, so the
		// zoom baseline stays where it was.
		cnSimpleCharRenderCamera RenderCamera = gameObject.GetComponentInChildren(typeof(cnSimpleCharRenderCamera)) as cnSimpleCharRenderCamera;
		cnAvatarStatus AvatarStatus = new cnAvatarStatus();
		if (iGender == 1)
		{
			avatarFemale.SetActiveRecursively(false);
			avatarMale.SetActiveRecursively(true);
			
			AvatarStatus = avatarMale.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
			RenderCamera.SetAvatar(avatarMale.transform);

			// The GUI row is shared between genders, so a row valid for one may exceed the other's
			// maximum.
			if( guiCreation.iFaceStyleSelected > guiCreation.iFaceMMax )
			{
				cnEvent ItemIDEvent;
				ItemIDEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				ItemIDEvent[0] = (int)TableContainer.TableObject.CreationItemTable;
				ItemIDEvent[1] = 0;
				ItemIDEvent[2] = (int)(guiCreation.iFaceMMax+1);
				cnEvent.SendEvent(ItemIDEvent);
				CreationItemElement CreationItem = (CreationItemElement)ItemIDEvent[0];
				sStyle.iFaceStyle = (sbyte)CreationItem.m_iFaceM;
				guiCreation.SetFaceStyle(guiCreation.iFaceMMax + 1);
			}
			else
			{
				cnEvent ItemIDEvent;
				ItemIDEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				ItemIDEvent[0] = (int)TableContainer.TableObject.CreationItemTable;
				ItemIDEvent[1] = 0;
				ItemIDEvent[2] = (int)guiCreation.iFaceStyleSelected;
				cnEvent.SendEvent(ItemIDEvent);
				CreationItemElement CreationItem = (CreationItemElement)ItemIDEvent[0];
				sStyle.iFaceStyle = (sbyte)CreationItem.m_iFaceM;
			}	

			// The face name is looked up again from the resolved face id, whichever branch ran.
			cnEvent StringEvent;
			StringEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
			StringEvent[0] = (int)TableContainer.TableObject.FaceItemTable;
			StringEvent[1] = 1;
			StringEvent[2] = (int)sStyle.iFaceStyle;
			cnEvent.SendEvent(StringEvent);
			StringTableElement iFaceStyle = (StringTableElement)StringEvent[0];
			guiCreation.strFaceText = iFaceStyle.m_strName;

			if( guiCreation.iHairStyleSelected > guiCreation.iHairMMax )
			{
				StringEvent.Clear();
				cnEvent ItemIDEvent;
				ItemIDEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				ItemIDEvent[0] = (int)TableContainer.TableObject.CreationItemTable;
				ItemIDEvent[1] = 0;
				ItemIDEvent[2] = (int)(guiCreation.iHairMMax+1);
				cnEvent.SendEvent(ItemIDEvent);
				CreationItemElement CreationItem = (CreationItemElement)ItemIDEvent[0];
				sStyle.iHairStyle = (sbyte)CreationItem.m_iHairM;
				guiCreation.SetHairStyle(guiCreation.iHairMMax + 1);
			}
			else
			{
				StringEvent.Clear();
				cnEvent ItemIDEvent;
				ItemIDEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				ItemIDEvent[0] = (int)TableContainer.TableObject.CreationItemTable;
				ItemIDEvent[1] = 0;
				ItemIDEvent[2] = (int)guiCreation.iHairStyleSelected;
				cnEvent.SendEvent(ItemIDEvent);
				CreationItemElement CreationItem = (CreationItemElement)ItemIDEvent[0];
				sStyle.iHairStyle = (sbyte)CreationItem.m_iHairM;
			}	

			// The hair label is refreshed from HeadItemTable with the resolved hair id.
			StringEvent.Clear();
			StringEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
			StringEvent[0] = (int)TableContainer.TableObject.HeadItemTable;
			StringEvent[1] = 1;
			StringEvent[2] = (int)sStyle.iHairStyle;
			cnEvent.SendEvent(StringEvent);
			iFaceStyle = (StringTableElement)StringEvent[0];
			guiCreation.strHairText = iFaceStyle.m_strName;

			// Outfit ids go into entries 1, 2 and 3, as in RandomCharacter.
			if( guiCreation.iShirtSelected > guiCreation.iShirtMMax )
			{
				StringEvent.Clear();
				cnEvent ItemIDEvent;
				ItemIDEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				ItemIDEvent[0] = (int)TableContainer.TableObject.CreationItemTable;
				ItemIDEvent[1] = 0;
				ItemIDEvent[2] = (int)(guiCreation.iShirtMMax+1);
				cnEvent.SendEvent(ItemIDEvent);
				CreationItemElement CreationItem = (CreationItemElement)ItemIDEvent[0];
				iEquipSlot[1] = (int)CreationItem.m_iShirtM;
				guiCreation.SetShirt(guiCreation.iShirtMMax + 1);
			}
			else
			{
				StringEvent.Clear();
				cnEvent ItemIDEvent;
				ItemIDEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				ItemIDEvent[0] = (int)TableContainer.TableObject.CreationItemTable;
				ItemIDEvent[1] = 0;
				ItemIDEvent[2] = (int)guiCreation.iShirtSelected;
				cnEvent.SendEvent(ItemIDEvent);
				CreationItemElement CreationItem = (CreationItemElement)ItemIDEvent[0];
				iEquipSlot[1] = (int)CreationItem.m_iShirtM;
				guiCreation.SetShirt(guiCreation.iShirtSelected);
			}	

			// Pants follow the same clamp rule, bounded by iPantsMMax.
			if( guiCreation.iPantsSelected > guiCreation.iPantsMMax )
			{
				StringEvent.Clear();
				cnEvent ItemIDEvent;
				ItemIDEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				ItemIDEvent[0] = (int)TableContainer.TableObject.CreationItemTable;
				ItemIDEvent[1] = 0;
				ItemIDEvent[2] = (int)(guiCreation.iPantsMMax+1);
				cnEvent.SendEvent(ItemIDEvent);
				CreationItemElement CreationItem = (CreationItemElement)ItemIDEvent[0];
				iEquipSlot[2] = (int)CreationItem.m_iPantsM;
				guiCreation.SetPants(guiCreation.iPantsMMax + 1);
			}
			else
			{
				StringEvent.Clear();
				cnEvent ItemIDEvent;
				ItemIDEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				ItemIDEvent[0] = (int)TableContainer.TableObject.CreationItemTable;
				ItemIDEvent[1] = 0;
				ItemIDEvent[2] = (int)guiCreation.iPantsSelected;
				cnEvent.SendEvent(ItemIDEvent);
				CreationItemElement CreationItem = (CreationItemElement)ItemIDEvent[0];
				iEquipSlot[2] = (int)CreationItem.m_iPantsM;
				guiCreation.SetPants(guiCreation.iPantsSelected);
			}	

			// Shoes follow the same clamp rule, bounded by iShoesMMax.
			if( guiCreation.iShoesSelected > guiCreation.iShoesMMax )
			{
				StringEvent.Clear();
				cnEvent ItemIDEvent;
				ItemIDEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				ItemIDEvent[0] = (int)TableContainer.TableObject.CreationItemTable;
				ItemIDEvent[1] = 0;
				ItemIDEvent[2] = (int)(guiCreation.iShoesMMax+1);
				cnEvent.SendEvent(ItemIDEvent);
				CreationItemElement CreationItem = (CreationItemElement)ItemIDEvent[0];
				iEquipSlot[3] = (int)CreationItem.m_iShoesM;
				guiCreation.SetShoes(guiCreation.iShoesMMax + 1);
			}
			else
			{
				StringEvent.Clear();
				cnEvent ItemIDEvent;
				ItemIDEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				ItemIDEvent[0] = (int)TableContainer.TableObject.CreationItemTable;
				ItemIDEvent[1] = 0;
				ItemIDEvent[2] = (int)guiCreation.iShoesSelected;
				cnEvent.SendEvent(ItemIDEvent);
				CreationItemElement CreationItem = (CreationItemElement)ItemIDEvent[0];
				iEquipSlot[3] = (int)CreationItem.m_iShoesM;
				guiCreation.SetShoes(guiCreation.iShoesSelected);
			}

		}
		else if (iGender == 2)
		{
			// The female branch mirrors the male one, using the F maxima and the F columns.
			avatarFemale.SetActiveRecursively(true);
			avatarMale.SetActiveRecursively(false);
			AvatarStatus = avatarFemale.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
			RenderCamera.SetAvatar(avatarFemale.transform);

			if( guiCreation.iFaceStyleSelected > guiCreation.iFaceFMax)
			{
				cnEvent ItemIDEvent;
				ItemIDEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				ItemIDEvent[0] = (int)TableContainer.TableObject.CreationItemTable;
				ItemIDEvent[1] = 0;
				ItemIDEvent[2] = (int)(guiCreation.iFaceFMax+1);
				cnEvent.SendEvent(ItemIDEvent);
				CreationItemElement CreationItem = (CreationItemElement)ItemIDEvent[0];
				sStyle.iFaceStyle = (sbyte)CreationItem.m_iFaceF;
				guiCreation.SetFaceStyle(guiCreation.iFaceFMax + 1);
			}
			else
			{
				cnEvent ItemIDEvent;
				ItemIDEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				ItemIDEvent[0] = (int)TableContainer.TableObject.CreationItemTable;
				ItemIDEvent[1] = 0;
				ItemIDEvent[2] = (int)guiCreation.iFaceStyleSelected;
				cnEvent.SendEvent(ItemIDEvent);
				CreationItemElement CreationItem = (CreationItemElement)ItemIDEvent[0];
				sStyle.iFaceStyle = (sbyte)CreationItem.m_iFaceF;
			}	
            cnEvent StringEvent;
			StringEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
			StringEvent[0] = (int)TableContainer.TableObject.FaceItemTable;
			StringEvent[1] = 1;
			StringEvent[2] = (int)sStyle.iFaceStyle;
			cnEvent.SendEvent(StringEvent);
			StringTableElement iFaceStyle = (StringTableElement)StringEvent[0];
			guiCreation.strFaceText = iFaceStyle.m_strName;

			if( guiCreation.iHairStyleSelected > guiCreation.iHairFMax )
			{
				StringEvent.Clear();
				cnEvent ItemIDEvent;
				ItemIDEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				ItemIDEvent[0] = (int)TableContainer.TableObject.CreationItemTable;
				ItemIDEvent[1] = 0;
				ItemIDEvent[2] = (int)(guiCreation.iHairFMax+1);
				cnEvent.SendEvent(ItemIDEvent);
				CreationItemElement CreationItem = (CreationItemElement)ItemIDEvent[0];
				sStyle.iHairStyle = (sbyte)CreationItem.m_iHairF;
				guiCreation.SetHairStyle(guiCreation.iHairFMax + 1);
			}
			else
			{
				StringEvent.Clear();
				cnEvent ItemIDEvent;
				ItemIDEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				ItemIDEvent[0] = (int)TableContainer.TableObject.CreationItemTable;
				ItemIDEvent[1] = 0;
				ItemIDEvent[2] = (int)guiCreation.iHairStyleSelected;
				cnEvent.SendEvent(ItemIDEvent);
				CreationItemElement CreationItem = (CreationItemElement)ItemIDEvent[0];
				sStyle.iHairStyle = (sbyte)CreationItem.m_iHairF;
			}

			StringEvent.Clear();
			StringEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
			StringEvent[0] = (int)TableContainer.TableObject.HeadItemTable;
			StringEvent[1] = 1;
			StringEvent[2] = (int)sStyle.iHairStyle;
			cnEvent.SendEvent(StringEvent);
			iFaceStyle = (StringTableElement)StringEvent[0];
			guiCreation.strHairText = iFaceStyle.m_strName;

			if( guiCreation.iShirtSelected > guiCreation.iShirtFMax )
			{
				StringEvent.Clear();
				cnEvent ItemIDEvent;
				ItemIDEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				ItemIDEvent[0] = (int)TableContainer.TableObject.CreationItemTable;
				ItemIDEvent[1] = 0;
				ItemIDEvent[2] = (int)(guiCreation.iShirtFMax+1);
				cnEvent.SendEvent(ItemIDEvent);
				CreationItemElement CreationItem = (CreationItemElement)ItemIDEvent[0];
				iEquipSlot[1] = (int)CreationItem.m_iShirtF;
				guiCreation.SetShirt(guiCreation.iShirtFMax + 1);
			}
			else
			{
				StringEvent.Clear();
				cnEvent ItemIDEvent;
				ItemIDEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				ItemIDEvent[0] = (int)TableContainer.TableObject.CreationItemTable;
				ItemIDEvent[1] = 0;
				ItemIDEvent[2] = (int)guiCreation.iShirtSelected;
				cnEvent.SendEvent(ItemIDEvent);
				CreationItemElement CreationItem = (CreationItemElement)ItemIDEvent[0];
				iEquipSlot[1] = (int)CreationItem.m_iShirtF;
				guiCreation.SetShirt(guiCreation.iShirtSelected);
			}

			if( guiCreation.iPantsSelected > guiCreation.iPantsFMax )
			{
				StringEvent.Clear();
				cnEvent ItemIDEvent;
				ItemIDEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				ItemIDEvent[0] = (int)TableContainer.TableObject.CreationItemTable;
				ItemIDEvent[1] = 0;
				ItemIDEvent[2] = (int)(guiCreation.iPantsFMax+1);
				cnEvent.SendEvent(ItemIDEvent);
				CreationItemElement CreationItem = (CreationItemElement)ItemIDEvent[0];
				iEquipSlot[2] = (int)CreationItem.m_iPantsF;
				guiCreation.SetPants(guiCreation.iPantsFMax + 1);
			}
			else
			{
				StringEvent.Clear();
				cnEvent ItemIDEvent;
				ItemIDEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				ItemIDEvent[0] = (int)TableContainer.TableObject.CreationItemTable;
				ItemIDEvent[1] = 0;
				ItemIDEvent[2] = (int)guiCreation.iPantsSelected;
				cnEvent.SendEvent(ItemIDEvent);
				CreationItemElement CreationItem = (CreationItemElement)ItemIDEvent[0];
				iEquipSlot[2] = (int)CreationItem.m_iPantsF;
				guiCreation.SetPants(guiCreation.iPantsSelected);
			}

			if( guiCreation.iShoesSelected > guiCreation.iShoesFMax )
			{
				StringEvent.Clear();
				cnEvent ItemIDEvent;
				ItemIDEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				ItemIDEvent[0] = (int)TableContainer.TableObject.CreationItemTable;
				ItemIDEvent[1] = 0;
				ItemIDEvent[2] = (int)(guiCreation.iShoesFMax+1);
				cnEvent.SendEvent(ItemIDEvent);
				CreationItemElement CreationItem = (CreationItemElement)ItemIDEvent[0];
				iEquipSlot[3] = (int)CreationItem.m_iShoesF;
				guiCreation.SetShoes(guiCreation.iShoesFMax + 1);
			}
			else
			{
				StringEvent.Clear();
				cnEvent ItemIDEvent;
				ItemIDEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				ItemIDEvent[0] = (int)TableContainer.TableObject.CreationItemTable;
				ItemIDEvent[1] = 0;
				ItemIDEvent[2] = (int)guiCreation.iShoesSelected;
				cnEvent.SendEvent(ItemIDEvent);
				CreationItemElement CreationItem = (CreationItemElement)ItemIDEvent[0];
				iEquipSlot[3] = (int)CreationItem.m_iShoesF;
				guiCreation.SetShoes(guiCreation.iShoesSelected);
			}

		}
		
		// The look is reapplied from the updated style and slots, then the head height used by the
		// zoom is refreshed.
		AvatarStatus.iEquipSlot = iEquipSlot;
		AvatarStatus.SetLook(sStyle);
		if(sStyle.iGender == 1)
			fAvatarMaleHead = AvatarUtil.FindObjectByName(avatarMale.transform, "Bip01 Head").position.y;
		else
			fAvatarFemaleHead = AvatarUtil.FindObjectByName(avatarFemale.transform, "Bip01 Head").position.y;

        AvatarStatus.Model.animation.Play("stand1");
	}
	
	/// <summary>
	/// The GUI passes a 0-based index and the style stores it plus one, so index 0 becomes colour
	/// 1, matching the 1-based range RandomCharacter rolls. Picking the current colour again skips
	/// the rebuild.
	/// </summary>
	public void SkinColorSelected(int iSkinColor)
	{
		if(iSkinColor + 1 != sStyle.iSkinColor)
		{
			sStyle.iSkinColor = (sbyte)(iSkinColor + 1);
			if(sStyle.iGender == 1)
			{
				cnAvatarStatus AvatarStatus = avatarMale.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
				// Apply the new value, then Generate rebuilds the skin before the shape values are
				// reset and reapplied.
				AvatarStatus.SetAvatarLookType((int)eAvatarLookType.eAvatarLookType_SkinColor, (int)sStyle.iSkinColor, 1);
				AvatarStatus.actorSkin.Generate();

				// 체형이 바뀌는 가는 모양을 보정하기 위함.
				AvatarStatus.actorSkin.oldHeight = -1.0f;
				// -1 lies outside the 0..1 range that BuildSelected and HeightSelected produce, so
				// it cannot equal any real earlier shape or height.
				AvatarStatus.actorSkin.oldShape = -1.0f;
				AvatarStatus.actorSkin.SetNewShape();
			}
			else if(sStyle.iGender == 2)
			{
				cnAvatarStatus AvatarStatus = avatarFemale.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
				AvatarStatus.SetAvatarLookType((int)eAvatarLookType.eAvatarLookType_SkinColor, (int)sStyle.iSkinColor, 1);
				AvatarStatus.actorSkin.Generate();
	
				// 체형이 바뀌는 가는 모양을 보정하기 위함.
				AvatarStatus.actorSkin.oldHeight = -1.0f;
				AvatarStatus.actorSkin.oldShape = -1.0f;
				AvatarStatus.actorSkin.SetNewShape();
			}
		}
	}
	
	/// <summary>
	/// Uses the same 0-based to 1-based shift as skin colour: GUI index 0 stores hair colour 1.
	/// </summary>
	public void HairColorSelected(int iHairColor)
	{
		if(iHairColor + 1 != sStyle.iHairColor)
		{
			sStyle.iHairColor = (sbyte)(iHairColor + 1);
			if(sStyle.iGender == 1)
			{
				cnAvatarStatus AvatarStatus = avatarMale.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
				AvatarStatus.SetAvatarLookType((int)eAvatarLookType.eAvatarLookType_HairColor, (int)sStyle.iHairColor, 1);
				AvatarStatus.actorSkin.Generate();

				// 체형이 바뀌는 가는 모양을 보정하기 위함.
				AvatarStatus.actorSkin.oldHeight = -1.0f;
				AvatarStatus.actorSkin.oldShape = -1.0f;
				AvatarStatus.actorSkin.SetNewShape();
			}
			else if(sStyle.iGender == 2)
			{
				cnAvatarStatus AvatarStatus = avatarFemale.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
				AvatarStatus.SetAvatarLookType((int)eAvatarLookType.eAvatarLookType_HairColor, (int)sStyle.iHairColor, 1);
				AvatarStatus.actorSkin.Generate();

				// 체형이 바뀌는 가는 모양을 보정하기 위함.
				AvatarStatus.actorSkin.oldHeight = -1.0f;
				AvatarStatus.actorSkin.oldShape = -1.0f;
				AvatarStatus.actorSkin.SetNewShape();
			}
		}
	}
	
	/// <summary>
	/// Eye colour uses the same shift; RandomCharacter's roll covers 1..5.
	/// </summary>
	public void EyeColorSelected(int iEyeColor)
	{
		if(iEyeColor + 1 != sStyle.iEyeColor)
		{
			sStyle.iEyeColor = (sbyte)(iEyeColor + 1);
			if(sStyle.iGender == 1)
			{
				cnAvatarStatus AvatarStatus = avatarMale.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
				AvatarStatus.SetAvatarLookType((int)eAvatarLookType.eAvatarLookType_EyeColor, (int)sStyle.iEyeColor, 1);
				AvatarStatus.actorSkin.Generate();

				// 체형이 바뀌는 가는 모양을 보정하기 위함.
				AvatarStatus.actorSkin.oldHeight = -1.0f;
				AvatarStatus.actorSkin.oldShape = -1.0f;
				AvatarStatus.actorSkin.SetNewShape();
			}
			else if(sStyle.iGender == 2)
			{
				cnAvatarStatus AvatarStatus = avatarFemale.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
				AvatarStatus.SetAvatarLookType((int)eAvatarLookType.eAvatarLookType_EyeColor, (int)sStyle.iEyeColor, 1);
				AvatarStatus.actorSkin.Generate();

				// 체형이 바뀌는 가는 모양을 보정하기 위함.
				AvatarStatus.actorSkin.oldHeight = -1.0f;
				AvatarStatus.actorSkin.oldShape = -1.0f;
				AvatarStatus.actorSkin.SetNewShape();
			}
		}
	}
	
	/// <summary>
	/// Build is stored unchanged (0..2) and turned into a shape factor of build / 2: 0 gives 0.0, 1
	/// gives 0.5, 2 gives 1.0. Unlike the colour handlers, it sets the value without calling
	/// Generate.
	/// </summary>
	public void BuildSelected(int iBuild)
	{
		if(iBuild != sStyle.iBody)
		{
			sStyle.iBody = (sbyte)iBuild;
			if(sStyle.iGender == 1)
			{
				cnAvatarStatus AvatarStatus = avatarMale.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
				AvatarStatus.actorSkin.shape = (float)iBuild/2.0f;
				AvatarStatus.iShapeType		= iBuild;
			}
			else if(sStyle.iGender == 2)
			{
				cnAvatarStatus AvatarStatus = avatarFemale.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
				AvatarStatus.actorSkin.shape = (float)iBuild/2.0f;
				AvatarStatus.iShapeType		= iBuild;
			}
		}
	}
	
	/// <summary>
	/// Height 0..4 maps to 1 - height / 4, so 0 gives 1.0, 2 gives 0.5 and 4 gives 0.0. Higher
	/// height numbers give smaller factors.
	/// </summary>
	public void HeightSelected(int iHeight)
	{
		if(iHeight != sStyle.iHeight)
		{
			sStyle.iHeight = (sbyte)iHeight;
			if(sStyle.iGender == 1)
			{
				cnAvatarStatus AvatarStatus = avatarMale.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
				AvatarStatus.actorSkin.height = 1.0f - (float)iHeight/(4.0f);
				AvatarStatus.iHeightType	 = iHeight;
			}
			else if(sStyle.iGender == 2)
			{
				cnAvatarStatus AvatarStatus = avatarFemale.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
				AvatarStatus.actorSkin.height = 1.0f - (float)iHeight/(4.0f);
				AvatarStatus.iHeightType	 = iHeight;
			}
		}
	}
	
	/// <summary>
	/// Takes a GUI row, resolves the current gender's hair id from that row, and always refreshes
	/// the hair name label. The avatar is rebuilt only when the id differs from the current style.
	/// For a gender other than 1 or 2, the id stays 0.
	/// </summary>
	public void HairStyleSelected(int iHair)
	{
		int iHairStyle = 0;
		cnEvent ItemIDEvent;
		ItemIDEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
		ItemIDEvent[0] = (int)TableContainer.TableObject.CreationItemTable;
		ItemIDEvent[1] = 0;
		ItemIDEvent[2] = (int)iHair;
		cnEvent.SendEvent(ItemIDEvent);
		CreationItemElement CreationItem = (CreationItemElement)ItemIDEvent[0];
		if(sStyle.iGender == 1)
			iHairStyle = CreationItem.m_iHairM;
		else if(sStyle.iGender == 2)
			iHairStyle = CreationItem.m_iHairF;
			
		cnEvent StringEvent;
		StringEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
		StringEvent[0] = (int)TableContainer.TableObject.HeadItemTable;
		StringEvent[1] = 1;
		StringEvent[2] = (int)iHairStyle;
		cnEvent.SendEvent(StringEvent);
		// The label is updated before the change check, so choosing the same hair again still
		// refreshes the name.
		StringTableElement iFaceStyle = (StringTableElement)StringEvent[0];
		guiCreation.strHairText = iFaceStyle.m_strName;


		if(iHairStyle != sStyle.iHairStyle)
		{
			sStyle.iHairStyle = (sbyte)iHairStyle;
			if(sStyle.iGender == 1)
			{
				cnAvatarStatus AvatarStatus = avatarMale.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
				AvatarStatus.SetAvatarLookType((int)eAvatarLookType.eAvatarLookType_HairStyle, (int)sStyle.iHairStyle, 1);
				AvatarStatus.actorSkin.Generate();
	
				// 체형이 바뀌는 가는 모양을 보정하기 위함.
				AvatarStatus.actorSkin.oldHeight = -1.0f;
				AvatarStatus.actorSkin.oldShape = -1.0f;
				AvatarStatus.actorSkin.SetNewShape();
			}
			else if(sStyle.iGender == 2)
			{
				cnAvatarStatus AvatarStatus = avatarFemale.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
				AvatarStatus.SetAvatarLookType((int)eAvatarLookType.eAvatarLookType_HairStyle, (int)sStyle.iHairStyle, 1);
				AvatarStatus.actorSkin.Generate();
	
				// 체형이 바뀌는 가는 모양을 보정하기 위함.
				AvatarStatus.actorSkin.oldHeight = -1.0f;
				AvatarStatus.actorSkin.oldShape = -1.0f;
				AvatarStatus.actorSkin.SetNewShape();
			}
		}
	}
	
	/// <summary>
	/// Works like HairStyleSelected but for faces: FaceItemTable supplies the label and
	/// SkinFaceStyle is the look type.
	/// </summary>
	public void FaceStyleSelected(int iFace)
	{
		int iFaceStyle = 0;
		cnEvent ItemIDEvent;
		ItemIDEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
		ItemIDEvent[0] = (int)TableContainer.TableObject.CreationItemTable;
		ItemIDEvent[1] = 0;
		ItemIDEvent[2] = (int)iFace;
		cnEvent.SendEvent(ItemIDEvent);
		CreationItemElement CreationItem = (CreationItemElement)ItemIDEvent[0];
		if(sStyle.iGender == 1)
			iFaceStyle = CreationItem.m_iFaceM;
		else if(sStyle.iGender == 2)
			iFaceStyle = CreationItem.m_iFaceF;
			
		cnEvent StringEvent;
		StringEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
		StringEvent[0] = (int)TableContainer.TableObject.FaceItemTable;
		StringEvent[1] = 1;
		StringEvent[2] = (int)iFaceStyle;
		cnEvent.SendEvent(StringEvent);
		StringTableElement iFaceStyle1 = (StringTableElement)StringEvent[0];
		guiCreation.strFaceText = iFaceStyle1.m_strName;

		// Compared as ints against the sbyte in the style, so the rebuild runs only on a real
		// change.
		if(iFaceStyle != sStyle.iFaceStyle)
		{
			sStyle.iFaceStyle = (sbyte)iFaceStyle;
			if(sStyle.iGender == 1)
			{
				cnAvatarStatus AvatarStatus = avatarMale.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
				AvatarStatus.SetAvatarLookType((int)eAvatarLookType.eAvatarLookType_SkinFaceStyle, (int)sStyle.iFaceStyle, 1);
				AvatarStatus.actorSkin.Generate();
	
				// 체형이 바뀌는 가는 모양을 보정하기 위함.
				AvatarStatus.actorSkin.oldHeight = -1.0f;
				AvatarStatus.actorSkin.oldShape = -1.0f;
				AvatarStatus.actorSkin.SetNewShape();
			}
			else if(sStyle.iGender == 2)
			{
				cnAvatarStatus AvatarStatus = avatarFemale.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
				AvatarStatus.SetAvatarLookType((int)eAvatarLookType.eAvatarLookType_SkinFaceStyle, (int)sStyle.iFaceStyle, 1);
				AvatarStatus.actorSkin.Generate();
	
				// 체형이 바뀌는 가는 모양을 보정하기 위함.
				AvatarStatus.actorSkin.oldHeight = -1.0f;
				AvatarStatus.actorSkin.oldShape = -1.0f;
				AvatarStatus.actorSkin.SetNewShape();
			}
		}
	}
	
	/// <summary>
	/// Resolves the row to the current gender's shirt id. It rebuilds only when that id differs
	/// from the UpperBody entry of iEquipSlot. No label is updated for outfit items.
	/// </summary>
	public void ShirtSelected(int iShirt)
	{
		int iShirtStyle = 0;
		cnEvent ItemIDEvent;
		ItemIDEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
		ItemIDEvent[0] = (int)TableContainer.TableObject.CreationItemTable;
		ItemIDEvent[1] = 0;
		ItemIDEvent[2] = (int)iShirt;
		cnEvent.SendEvent(ItemIDEvent);
		CreationItemElement CreationItem = (CreationItemElement)ItemIDEvent[0];
		if(sStyle.iGender == 1)
			iShirtStyle = (int)CreationItem.m_iShirtM;
		else if(sStyle.iGender == 2)
			iShirtStyle = (int)CreationItem.m_iShirtF;
		
		if(iShirtStyle != (int)iEquipSlot[(int)eItemType.eItemType_UpperBody])
		{
			iEquipSlot[(int)eItemType.eItemType_UpperBody] = (sbyte)iShirtStyle;
			if(sStyle.iGender == 1)
			{
				cnAvatarStatus AvatarStatus = avatarMale.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
				AvatarStatus.SetAvatarLookType((int)eAvatarLookType.eAvatarLookType_UpperBody, iShirtStyle, 1);
				AvatarStatus.actorSkin.Generate();
	
				// 체형이 바뀌는 가는 모양을 보정하기 위함.
				AvatarStatus.actorSkin.oldHeight = -1.0f;
				AvatarStatus.actorSkin.oldShape = -1.0f;
				AvatarStatus.actorSkin.SetNewShape();
			}
			else if(sStyle.iGender == 2)
			{
				cnAvatarStatus AvatarStatus = avatarFemale.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
				AvatarStatus.SetAvatarLookType((int)eAvatarLookType.eAvatarLookType_UpperBody, iShirtStyle, 1);
				AvatarStatus.actorSkin.Generate();
	
				// 체형이 바뀌는 가는 모양을 보정하기 위함.
				AvatarStatus.actorSkin.oldHeight = -1.0f;
				AvatarStatus.actorSkin.oldShape = -1.0f;
				AvatarStatus.actorSkin.SetNewShape();
			}
		}
	}
	
	/// <summary>
	/// Works like ShirtSelected, using the LowerBody entry and look type.
	/// </summary>
	public void PantsSelected(int iPlant)
	{
		int iPantsStyle = 0;
		cnEvent ItemIDEvent;
		ItemIDEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
		ItemIDEvent[0] = (int)TableContainer.TableObject.CreationItemTable;
		ItemIDEvent[1] = 0;
		ItemIDEvent[2] = (int)iPlant;
		cnEvent.SendEvent(ItemIDEvent);
		CreationItemElement CreationItem = (CreationItemElement)ItemIDEvent[0];
		if(sStyle.iGender == 1)
			iPantsStyle = (int)CreationItem.m_iPantsM;
		else if(sStyle.iGender == 2)
			iPantsStyle = (int)CreationItem.m_iPantsF;

		if(iPantsStyle != (int)iEquipSlot[(int)eItemType.eItemType_LowerBody])
		{
			iEquipSlot[(int)eItemType.eItemType_LowerBody] = (sbyte)iPantsStyle;
			if(sStyle.iGender == 1)
			{
				cnAvatarStatus AvatarStatus = avatarMale.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
				AvatarStatus.SetAvatarLookType((int)eAvatarLookType.eAvatarLookType_LowerBody, iPantsStyle, 1);
				AvatarStatus.actorSkin.Generate();

				// 체형이 바뀌는 가는 모양을 보정하기 위함.
				AvatarStatus.actorSkin.oldHeight = -1.0f;
				AvatarStatus.actorSkin.oldShape = -1.0f;
				AvatarStatus.actorSkin.SetNewShape();
			}
			else if(sStyle.iGender == 2)
			{
				cnAvatarStatus AvatarStatus = avatarFemale.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
				AvatarStatus.SetAvatarLookType((int)eAvatarLookType.eAvatarLookType_LowerBody, iPantsStyle, 1);
				AvatarStatus.actorSkin.Generate();

				// 체형이 바뀌는 가는 모양을 보정하기 위함.
				AvatarStatus.actorSkin.oldHeight = -1.0f;
				AvatarStatus.actorSkin.oldShape = -1.0f;
				AvatarStatus.actorSkin.SetNewShape();
			}
		}
	}
	
	/// <summary>
	/// Works like ShirtSelected, using the Foot entry and look type.
	/// </summary>
	public void ShoesSelected(int iShoes)
	{
		int iShoesStyle = 0;
		cnEvent ItemIDEvent;
		ItemIDEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
		ItemIDEvent[0] = (int)TableContainer.TableObject.CreationItemTable;
		ItemIDEvent[1] = 0;
		ItemIDEvent[2] = (int)iShoes;
		cnEvent.SendEvent(ItemIDEvent);
		CreationItemElement CreationItem = (CreationItemElement)ItemIDEvent[0];
		if(sStyle.iGender == 1)
			iShoesStyle = CreationItem.m_iShoesM;
		else if(sStyle.iGender == 2)
			iShoesStyle = CreationItem.m_iShoesF;

		if(iShoesStyle != iEquipSlot[(int)eItemType.eItemType_Foot])
		{
			iEquipSlot[(int)eItemType.eItemType_Foot] = iShoesStyle;
			if(sStyle.iGender == 1)
			{
				cnAvatarStatus AvatarStatus = avatarMale.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
				AvatarStatus.SetAvatarLookType((int)eAvatarLookType.eAvatarLookType_Foot, iShoesStyle, 1);
				AvatarStatus.actorSkin.Generate();

				// 체형이 바뀌는 가는 모양을 보정하기 위함.
				AvatarStatus.actorSkin.oldHeight = -1.0f;
				AvatarStatus.actorSkin.oldShape = -1.0f;
				AvatarStatus.actorSkin.SetNewShape();
			}
			else if(sStyle.iGender == 2)
			{
				cnAvatarStatus AvatarStatus = avatarFemale.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
				AvatarStatus.SetAvatarLookType((int)eAvatarLookType.eAvatarLookType_Foot, iShoesStyle, 1);
				AvatarStatus.actorSkin.Generate();

				// 체형이 바뀌는 가는 모양을 보정하기 위함.
				AvatarStatus.actorSkin.oldHeight = -1.0f;
				AvatarStatus.actorSkin.oldShape = -1.0f;
				AvatarStatus.actorSkin.SetNewShape();
			}
		}
	}

	/// <summary>
	/// Turns the active avatar about its Y axis at fSpeed degrees per second. At 60 frames per
	/// second with fSpeed 100, each call turns about 1.7 degrees; the angle is negative here and
	/// positive in RotateLeft.
	/// </summary>
	public void RotateRight()
    {
		if(sStyle.iGender == 1)
			avatarMale.transform.Rotate(0, -Time.smoothDeltaTime * fSpeed, 0);
		else if(sStyle.iGender == 2)
			avatarFemale.transform.Rotate(0, -Time.smoothDeltaTime * fSpeed, 0);
	}
	public void RotateLeft()
	{
		if(sStyle.iGender == 1)
			avatarMale.transform.Rotate(0, Time.smoothDeltaTime * fSpeed, 0);
		else if(sStyle.iGender == 2)
			avatarFemale.transform.Rotate(0, Time.smoothDeltaTime * fSpeed, 0);
    }
	/// <summary>
	/// Moves the camera in at (3 - 1) / 5 = 0.4 units per second while the distance is above 1.0.
	/// Once it is closer than the resting distance, it also rises toward the head at (head - rest
	/// height) / 2.5 per second. With a head at 1.6 and a rest height of 1.1, that is 0.2 per
	/// second.
	/// </summary>
	public void ZoomIn()
	{
		cnSimpleCharRenderCamera RenderCamera = gameObject.GetComponentInChildren(typeof(cnSimpleCharRenderCamera)) as cnSimpleCharRenderCamera;

		// 확대
		float fSpeed = (fZoomOutLimit - fZoomInLimit)/5.0f;
		if(RenderCamera.Distance > fZoomInLimit)
			RenderCamera.Distance -= Time.smoothDeltaTime*fSpeed;
		if(sStyle.iGender == 1)
		{
			fSpeed = (fAvatarMaleHead - fCamHeight)/2.5f;
			if(RenderCamera.Distance < fCamDistance)
			{
				if(RenderCamera.fHeight < fAvatarMaleHead)
					RenderCamera.fHeight += Time.smoothDeltaTime*fSpeed;
			}
		}
		else
		{
			fSpeed = (fAvatarFemaleHead - fCamHeight)/2.5f;
			if(RenderCamera.Distance < fCamDistance)
			{
				if(RenderCamera.fHeight < fAvatarFemaleHead)
					RenderCamera.fHeight += Time.smoothDeltaTime*fSpeed;
			}
		}
	}
	
	/// <summary>
	/// Moves the camera out at 0.4 units per second, up to a distance of 3.0. While it is still
	/// closer than the resting distance, it also lowers toward the resting height at the same
	/// head-based rate ZoomIn uses. Beyond the resting distance the height is left as it is.
	/// </summary>
	public void ZoomOut()
	{
		cnSimpleCharRenderCamera RenderCamera = gameObject.GetComponentInChildren(typeof(cnSimpleCharRenderCamera)) as cnSimpleCharRenderCamera;

		// 축소
		float fSpeed = (fZoomOutLimit - fZoomInLimit)/5.0f;
		if(RenderCamera.Distance < fZoomOutLimit)
			RenderCamera.Distance += Time.smoothDeltaTime*fSpeed;
		if(sStyle.iGender == 1)
		{
			fSpeed = (fAvatarMaleHead - fCamHeight)/2.5f;
		}
		else
		{
			fSpeed = (fAvatarFemaleHead - fCamHeight)/2.5f;
		}
		// The height test uses the distance after this frame's step, so the last step before
		// reaching the resting distance still lowers the camera.
		if(RenderCamera.Distance < fCamDistance)
		{
			if(RenderCamera.fHeight > fCamHeight)
				RenderCamera.fHeight -= Time.smoothDeltaTime*fSpeed;
		}
	}
	
    /// <summary>
    /// Sends the create request built from sStyle and the three outfit ids, with the hand, head,
    /// face and back slots set to 0. It also sends the GUI row indices of the outfit, face and
    /// hair. ReceivePacket handles the reply as create success or failure.
    /// </summary>
    public void EnterGame()
    {
        // Post message to server indicating character appearance creation
        sP_CL2LS_REQ_CHAR_CREATE CreatePacket = new sP_CL2LS_REQ_CHAR_CREATE();
        CreatePacket.PCStyle									= sStyle;
        CreatePacket.sOn_Item.iEquipHandID                      = 0;
        // Item ids are narrowed to short for the packet.
        CreatePacket.sOn_Item.iEquipUBID                        = (short)iEquipSlot[(int)eItemType.eItemType_UpperBody];
        CreatePacket.sOn_Item.iEquipLBID                        = (short)iEquipSlot[(int)eItemType.eItemType_LowerBody];
        CreatePacket.sOn_Item.iEquipFootID                      = (short)iEquipSlot[(int)eItemType.eItemType_Foot];
        CreatePacket.sOn_Item.iEquipHeadID                      = 0;
        CreatePacket.sOn_Item.iEquipFaceID                      = 0;
        CreatePacket.sOn_Item.iEquipBackID                      = 0;

        // These are row indices, not item ids, so the request carries both the resolved ids and
        // the rows chosen.
        CreatePacket.sOn_Item_Index.iEquipUBID_index        = (short)guiCreation.iShirtSelected;
        CreatePacket.sOn_Item_Index.iEquipLBID_index        = (short)guiCreation.iPantsSelected;
        CreatePacket.sOn_Item_Index.iEquipFootID_index      = (short)guiCreation.iShoesSelected;

        CreatePacket.sOn_Item_Index.iFaceStyle              = (short)guiCreation.iFaceStyleSelected;
        CreatePacket.sOn_Item_Index.iHairStyle              = (short)guiCreation.iHairStyleSelected;

        cnEvent OutPacketEvent = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);	
        csSocketData SocketPacket = new csSocketData();
		// The length comes from Marshal.SizeOf of the request struct, as with every packet in this
		// class.
		SocketPacket.InitPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_CHAR_CREATE)), (int)csDefines.P_CL2LS_REQ_CHAR_CREATE );
        SocketPacket.SetStruct(CreatePacket, 0);
		OutPacketEvent[0] = SocketPacket;
        cnEvent.SendEvent(OutPacketEvent);
        Logger.Log("sP_CL2LS_REQ_CHAR_CREATE");
    }	
    
    /// <summary>
    /// Returns to character selection and stops the screen music. Without the appearance flag, the
    /// selection mode is simply reinitialised. With it, a placeholder record is built for the
    /// current slot: it keeps the uid and names but sets every style value to 1, all twelve equip
    /// ids to 0 and all three flags to 0.
    /// </summary>
    public void ExitCharacterCreation()
    {
		cnEvent BackPacket = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
        // Mode creation is sent before the element events below, so they reach the new selection
        // mode.
        BackPacket[0] = (int)eGameMode.CharacterSelection;
		cnEvent.SendEvent(BackPacket);

		SoundUtil.StopUIModeSound();

		if(!bAppearanceFlag)
		{
			cnEvent SetStatus = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)CnCharSelectionMode.FuncType.InitMode2);
            cnEvent.SendEvent(SetStatus);
		}
		else
		{
			sP_LS2CL_REP_CHAR_INFO CopyList = new sP_LS2CL_REP_CHAR_INFO();
			CopyList.iLevel 		= 1;
			CopyList.iSlot			= (sbyte)iSlotNumber;
			CopyList.aEquip			= new sItemBase[12];
			// The loop bound of 12 matches the array just allocated.
			for(int i = 0 ; i < 12 ; i++)
			{
				CopyList.aEquip[i].iID = 0;
				CopyList.aEquip[i].iOpt = 1;
			}
			
			CopyList.sPC_Style.iBody		= 1;
			CopyList.sPC_Style.iHeight		= 1;
			CopyList.sPC_Style.iEyeColor	= 1;
			CopyList.sPC_Style.iFaceStyle	= 1;
			CopyList.sPC_Style.iGender		= 1;
			CopyList.sPC_Style.iHairColor	= 1;
			CopyList.sPC_Style.iHairStyle	= 1;
			// Only the uid and the names are taken from the style being edited; the rest are fixed
			// values.
			CopyList.sPC_Style.iPC_UID		= (long)sStyle.iPC_UID;
			CopyList.sPC_Style.iSkinColor	= 1;
			CopyList.sPC_Style2.iAppearanceFlag = 0;
			CopyList.sPC_Style2.iTutorialFlag = 0;
			CopyList.sPC_Style2.iPayzoneFlag = 0;
			
			CopyList.sPC_Style.szFirstName = sStyle.szFirstName;
			CopyList.sPC_Style.szLastName = sStyle.szLastName;
			// Same name-check rule as InitCreationMode.
			if(bGeneratedName)
				CopyList.sPC_Style.iNameCheck = 1;
			else
				CopyList.sPC_Style.iNameCheck = 0;

			// The placeholder record travels in slot 0 to the selection mode's InitMode3 handler.
			cnEvent SendEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)CnCharSelectionMode.FuncType.InitMode3);
			SendEvent[0] = (object)CopyList;
            cnEvent.SendEvent(SendEvent);
		}
    }

    /// <summary>
    /// Proceeds only when the current-mode query returns 0. It then disconnects, returns to login
    /// and, outside the editor, quits the login mode, stops world updates and calls the hosting
    /// page's "HomePage" function through Application.ExternalCall.
    /// </summary>
    private void ShardSelectFail()
    {
	    cnEvent SetCmd = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.GET_CURRENT_MODE);
	    cnEvent.SendEvent(SetCmd);
	    if(SetCmd.iReturn == 0)
	    {
		    SetCmd = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.Disconnect);
		    SetCmd[0] = 1;
		    cnEvent.SendEvent(SetCmd);
		
		    SetCmd = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
            // Uses the two-argument SendEvent form to pass the target mode instead of setting slot
            // 0.
            cnEvent.SendEvent(SetCmd, (int)eGameMode.Login);
		    
		    // Inside the editor the sequence stops after the return to login.
		    if(!Application.isEditor)
		    {	    
			    cnSystemMessageManager.SetFocusOUt(true);
        	    cnEvent Event = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)CnLoginMode.FuncType.Quit);
        	    cnEvent.SendEvent(Event);
        	    WorldDataContainer.SkipUpdate(true);
				GameFrame.bSaveResolution = false;
    		    Application.ExternalCall("HomePage", gameObject);
    		}   	 
	    }
    }
    
	/// <summary>
	/// Stores the class on the style and on the active avatar only. The hidden avatar keeps its
	/// previous class until it is shown again.
	/// </summary>
	public void ClassSelected(int iClass)
	{
		sStyle.iClass = (sbyte)(iClass);
        
		if(sStyle.iGender == 1)
		{
			cnAvatarStatus AvatarStatus = avatarMale.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
			AvatarStatus.iClass	 = iClass;
		}
		else if(sStyle.iGender == 2)
		{
			cnAvatarStatus AvatarStatus = avatarFemale.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
			AvatarStatus.iClass	 = iClass;
		}
	}
}
