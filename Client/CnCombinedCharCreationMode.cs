/*
 * Runs the character creation and rename screen: it rolls a random starting look, applies the
 * player's look choices to a preview avatar, and walks the login server through name check, name
 * save or change, character create, character select, shard select and front-end entry. A manager
 * drives it through ReceiveEvent, which calls into a delegate table that Awake fills. InitMode
 * must run before the other entry points, because it fetches the GUI components, slang checker and
 * avatars they all use. Each network reply arrives in ReceivePacket, and most branches send the
 * next request, so the flow moves forward one reply at a time. The look and equipment handlers
 * write sStyle and iEquipSlot, and EnterGame packs both into the create request.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Expects CnGuiCombinedCharCreation and CnGuiSubmitName on the same GameObject, and a
/// cnSimpleCharRenderCamera among its children. RandomCharacter and GenderSelected call that camera
/// without a null check.
/// </summary>
public class CnCombinedCharCreationMode:MonoBehaviour {

	/// <summary>
	/// Both GUI references are fetched with GetComponent in InitMode, and nearly every method here
	/// reads or toggles them afterwards.
	/// </summary>
	public CnGuiCombinedCharCreation guiCreation;
	public CnGuiSubmitName guiSubmitName;
	
	/// <summary>
	/// Filled from the names in a check-success reply, or directly by FinalNameCheck when a random
	/// name is being made. InitMode resets both to empty strings.
	/// </summary>
	public string strFinalFirstName;
	public string strFinalLastName;

	/// <summary>
	/// FinalNameCheck sets these from event slots 2 to 4, and they are copied into the check, save
	/// and change-name requests. SubmitName and SubmitName2 pass 0 for all three.
	/// </summary>
	public int iFinalFirstNameIndex;
	public int iFinalMiddleNameIndex;
	public int iFinalLastNameIndex;

	private GameObject gManager;
	
	/// <summary>
	/// Taken from InitMode's event slot 0 and sent as an sbyte. The client-side slot index used
	/// after creation is this value minus one.
	/// </summary>
	public int iSlotNum;
	/// <summary>
	/// A value of 2 sends a change-name request after a successful check, and in TempNameOk it
	/// sends a character select. Any other value takes the save-name path.
	/// </summary>
	public int iNameCheckFlag;
	/// <summary>
	/// Read from InitMode's event slot 2 as a long. Only the change-name and character-select
	/// requests use it. The save path uses the UID from the server's reply instead.
	/// </summary>
	public long iPC_UID;
	
	/// <summary>
	/// Found on the object tagged "GlobalManager". Only SubmitName2 consults it, and when it is
	/// missing the slang check is skipped.
	/// </summary>
	public SlangChecker schecker;
	public bool bFail;
	
	/// <summary>
	/// Holds the save-success reply until the player confirms the message box. TempNameOk then
	/// forwards it. The constructor gives it an empty instance so TempNameOk never forwards null.
	/// </summary>
	private sP_LS2CL_REP_SAVE_CHAR_NAME_SUCC temp;
	
	/// <summary>
	/// InitMode creates these when they are not assigned. RandomCharacter and GenderSelected keep
	/// only the avatar that matches sStyle.iGender active.
	/// </summary>
	public GameObject avatarMale;
	public GameObject avatarFemale;
	/// <summary>
	/// Each head field is the world y of the "Bip01 Head" bone, recorded after each look rebuild.
	/// The camera fields are copied from the render camera in RandomCharacter.
	/// </summary>
	private float fAvatarMaleHead;
	private float fAvatarFemaleHead;
	private float fCamHeight;
	private float fCamDistance;
	private float fZoomInLimit;
	private float fZoomOutLimit;
	
	/// <summary>
	/// Holds the look and name that go to the server. Every selection handler writes here, and
	/// EnterGame copies the whole struct into the create request.
	/// </summary>
	public sPCStyle sStyle;
	
	/// <summary>
	/// Indexed by eItemType. Only the upper body, lower body and foot entries are written here. The
	/// same array reference is handed to the active cnAvatarStatus, so the avatar and this class
	/// share its contents.
	/// </summary>
	private int[] iEquipSlot = new int[12];
	
	/// <summary>
	/// Set from the slot number in the save-success reply.
	/// </summary>
	private int iSlotNumber;
	
	/// <summary>
	/// Starts true and takes guiCreation.bGenerate when a save succeeds. bAppearanceFlag is set at
	/// the same point.
	/// </summary>
	private bool bGeneratedName;
	private bool bAppearanceFlag;
	
	/// <summary>
	/// These values index arrayCallFunc, and Awake binds them to methods in this order: InitMode 0,
	/// ReceivePacket 1, FinalNameCheck 2, SubmitName 3. Max is fixed at 4 and sizes the table, so a
	/// new entry needs Max raised as well.
	/// </summary>
	public enum FuncType
	{
		InitMode			= 0,	
		ReceivePacket,
		FinalNameCheck,
		SubmitName,
		Max					= 4,
	}
	
	/// <summary>
	/// Every entry point that a manager can reach takes a single cnEvent that carries its arguments
	/// by slot.
	/// </summary>
	public delegate void ManagerFunc(cnEvent myevent);
	private ManagerFunc[]	arrayCallFunc;
	
	/// <summary>
	/// Allocates the delegate table before Awake runs, so Awake only has to fill it. It also sets
	/// the zoom limits and the generated-name default.
	/// </summary>
	public CnCombinedCharCreationMode()
	{
		temp = new sP_LS2CL_REP_SAVE_CHAR_NAME_SUCC();
		temp = temp;
		
		fZoomInLimit = 1f;
		fZoomOutLimit = 3f;
		
		bGeneratedName = true;
		arrayCallFunc = new ManagerFunc[(int)FuncType.Max];
	}
	
	/// <summary>
	/// Binds each FuncType slot to its handler. ReceiveEvent depends on these entries, and calling
	/// a slot that was left null would throw.
	/// </summary>
	void Awake()
	{
		arrayCallFunc[(int)FuncType.FinalNameCheck] = this.FinalNameCheck;
		arrayCallFunc[(int)FuncType.ReceivePacket] = this.ReceivePacket;
		arrayCallFunc[(int)FuncType.InitMode] = this.InitMode;
		arrayCallFunc[(int)FuncType.SubmitName] = this.SubmitName;
	}
	
	// Use this for initialization
	void Start (){
	}
	
	// Update is called once per frame
	void Update (){
	}
	
	/// <summary>
	/// Expects event slot 0 to hold the slot number, slot 1 the name-check flag and slot 2 the PC
	/// UID. It fetches components, resets names, creates missing avatars and then rolls a random
	/// look.
	/// </summary>
	public void InitMode(cnEvent myEvent)
	{
        // Hides the avatar renderer of the character-selection screen so only this screen's
        // preview shows.
        CnCharSelectionMode.SetAvatarRenderer(false);
		Logger.Log("------------------------------------------------------------------ CombinedCharCreationMode InitMode");
		guiCreation = GetComponent(typeof(CnGuiCombinedCharCreation)) as CnGuiCombinedCharCreation;
		guiCreation.LoadAssets();
		guiSubmitName = GetComponent(typeof(CnGuiSubmitName)) as CnGuiSubmitName;
		
		// An object tagged "GlobalManager" must exist. If it is missing, gManager is null and the
		// next line throws.
		gManager = GameObject.FindGameObjectWithTag("GlobalManager") as GameObject;
		schecker = gManager.GetComponent("SlangChecker") as SlangChecker;
		
		strFinalFirstName = "";
		strFinalLastName = "";
		
		sStyle.iNameCheck = 1;
		
		iSlotNum = (int)myEvent[0];
		iNameCheckFlag = (int)myEvent[1];	// 1 - create / 2 - modify
		iPC_UID = (long)myEvent[2];
		
		// Starts with the creation GUI active and the submit-name window hidden.
		// EnableSubmitNameWindow swaps them later.
		guiSubmitName.enabled = false;
		guiCreation.bGUIEnabled = true;
		
		// Parenting to this transform makes the avatars move with, and be destroyed with, this
		// object. The cnAvatarStatus component added here is what the look handlers fetch later.
		if(avatarMale == null)
		{
			avatarMale = new GameObject("avatarMale");
			avatarMale.transform.parent = this.transform;
			avatarMale.AddComponent("cnAvatarStatus");
		}
		
		if(avatarFemale == null)
		{
			avatarFemale = new GameObject("avatarFemale");
			avatarFemale.transform.parent = this.transform;
			avatarFemale.AddComponent("cnAvatarStatus");
		}
		
		// Random.Range with int arguments excludes the upper bound, so the gender is 1 or 2.
		sStyle.iGender = (sbyte)UnityEngine.Random.Range(1,3);
		
		// Must come after the GUI and avatar setup above, because RandomCharacter calls
		// guiCreation setters and activates one of the avatars.
		RandomCharacter();
		
		SoundUtil.PlayLoopSound("CC Sound/CharacterCreation_Loop.mp3");
		
	}
	
	/// <summary>
	/// ElementFuncNumber indexes arrayCallFunc directly. Any value outside 0 to 3 throws, so
	/// callers must use FuncType values.
	/// </summary>
	public void ReceiveEvent(cnEvent myevent)
	{
		arrayCallFunc[myevent.ElementFuncNumber](myevent);
	}
	
	#region Packet
	/// <summary>
	/// Reads a csSocketData from event slot 0 and switches on its packet type. Unknown types fall
	/// through and are ignored. Some branches set myEvent.iReturn to 1 for the sender, and others
	/// leave it untouched.
	/// </summary>
	public void ReceivePacket(cnEvent myEvent)
	{
		csSocketData csockData = (csSocketData)myEvent[0];
		
		// With no packet there is nothing to dispatch.
		if(csockData == null)
			return;
		
		switch(csockData.GetPacketType())
		{
		// The server's spelling of the names replaces the local ones. What happens next depends on
		// flags: a random name is reported back to the GUI, a rename sends a change request, a
		// check-only request shows message 249, and anything else sends a save request.
		case (int)csDefines.P_LS2CL_REP_CHECK_CHAR_NAME_SUCC:
			{
				Logger.Log("~~~ CnCombinedCharCreationMode - P_LS2CL_REP_CHECK_CHAR_NAME_SUCC");
				sP_LS2CL_REP_CHECK_CHAR_NAME_SUCC sData = csockData.GetStructT<sP_LS2CL_REP_CHECK_CHAR_NAME_SUCC>(0);
				strFinalFirstName = sData.szFirstName;
				strFinalLastName = sData.szLastName;
				
				sStyle.szFirstName = strFinalFirstName;
				sStyle.szLastName = strFinalLastName;
				
				
				Logger.Log("~~~ CnCombinedCharCreationMode - sP_CL2LS_REQ_CHECK_CHAR_NAME " + strFinalFirstName+" " +strFinalLastName);
				
				// In random-name mode, a passing check only confirms the rolled name to the GUI.
				// Nothing is sent to the server.
				if(guiCreation.bRandomName)
				{
					guiCreation.RandomNameSucc();
				}
				else
				{
					cnEvent newEvent = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);
					
					// The rename path reuses the existing character's UID and slot and asks the
					// server to change its name.
					if(iNameCheckFlag == 2)
					{
						sP_CL2LS_REQ_CHANGE_CHAR_NAME rdata = new sP_CL2LS_REQ_CHANGE_CHAR_NAME();
						rdata.iPCUID = iPC_UID;
						// The sbyte cast wraps values above 127; a slot of 200, for example, would
						// be sent as -56.
						rdata.iSlotNum = (sbyte)iSlotNum;
						rdata.iFNCode = iFinalFirstNameIndex;
						rdata.iLNCode = iFinalLastNameIndex;
						rdata.iMNCode = iFinalMiddleNameIndex;
						rdata.szFirstName = sData.szFirstName;
						rdata.szLastName = sData.szLastName;
						
						csSocketData senddata = new csSocketData();
						// Each request follows the same pattern: InitPacket takes the marshaled
						// struct size and packet id, then SetStruct writes the payload. The packet
						// travels in slot 0 of a network SendPacket event.
						senddata.InitPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_CHANGE_CHAR_NAME)),(int)csDefines.P_CL2LS_REQ_CHANGE_CHAR_NAME);
						senddata.SetStruct(rdata);
						
						newEvent[0] = senddata;
						cnEvent.SendEvent(newEvent);
						Logger.Log("~~~ CnCombinedCharCreationMode - sP_CL2LS_REQ_CHANGE_CHAR_NAME");
					}
					else
					{
						// A check-only request flags success on the GUI, re-enables it and clears
						// the flag, so the next check goes on to save.
						if(guiCreation.bCheckOnly)
						{
							guiCreation.bCheckSucc = true;
							guiCreation.bGUIEnabled = true;
							guiCreation.bCheckOnly = false;
							
							cnSystemMessageManager.SendSystemMessageBox(gameObject, 249, "", "", (string[])null);
						}
						else
						{
							// The save request also carries the gender from sStyle, alongside the
							// name codes and slot.
							sP_CL2LS_REQ_SAVE_CHAR_NAME rdata = new sP_CL2LS_REQ_SAVE_CHAR_NAME();
							rdata.iFNCode = iFinalFirstNameIndex;
							rdata.iLNCode = iFinalLastNameIndex;
							rdata.iMNCode = iFinalMiddleNameIndex;
							rdata.szFirstName = sData.szFirstName;
							rdata.szLastName = sData.szLastName;
							rdata.iGender = sStyle.iGender;
							rdata.iSlotNum = (sbyte)iSlotNum;
							
							csSocketData senddata = new csSocketData();
							senddata.InitPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_SAVE_CHAR_NAME)),(int)csDefines.P_CL2LS_REQ_SAVE_CHAR_NAME);
							senddata.SetStruct(rdata);
							
							newEvent[0] = senddata;
							cnEvent.SendEvent(newEvent);
							Logger.Log("~~~ CnCombinedCharCreationMode - sP_CL2LS_REQ_SAVE_CHAR_NAME");
						}
					}
				}
				
				myEvent.iReturn = 1;
			}
			break;
		// A failed check in random-name mode rolls another name, which leads to another check. The
		// loop ends only when a check succeeds.
		case (int)csDefines.P_LS2CL_REP_CHECK_CHAR_NAME_FAIL:
			{
				Logger.Log("~~~ CnCombinedCharCreationMode - P_LS2CL_REP_CHECK_CHAR_NAME_FAIL");
				
				if(guiCreation.bRandomName)
				{
					guiCreation.MakeRandomName();
				}
				else
				{
					sP_LS2CL_REP_CHECK_CHAR_NAME_FAIL sData = (sP_LS2CL_REP_CHECK_CHAR_NAME_FAIL)csockData.GetStructT<sP_LS2CL_REP_CHECK_CHAR_NAME_FAIL>(0);
		
					string message = string.Format("sP_LS2CL_REP_CHECK_CHAR_NAME_FAIL : {0}",sData.iErrorCode);
					Logger.Log(message);
		
					// The GUI was disabled when the check was sent, so it is re-enabled here
					// before the error box.
					guiCreation.bGUIEnabled = true;
					// Error codes 1, 4 and 5 map to their own message ids. Any other code shows a
					// generic box with the number appended, such as "Name check error. (7)".
					if(sData.iErrorCode == 1)
					{
						cnSystemMessageManager.SendSystemMessageBox(gameObject, 187, "", "", (string[])null);
					}
					else if(sData.iErrorCode == 4)
					{
						cnSystemMessageManager.SendSystemMessageBox(gameObject, 228, "", "", (string[])null);
					}
					else if(sData.iErrorCode == 5)
					{
						cnSystemMessageManager.SendSystemMessageBox(gameObject, 229, "", "", (string[])null);
					}
					else
					{
						cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_FaileOk, gameObject, "", "", "Name check error. (" + sData.iErrorCode + ")");
					}
				}

				myEvent.iReturn = 1;
			}
			break;
		// When bGenerate is false, a confirmation box is shown with TempNameOk as its callback,
		// and the reply is kept in temp. Otherwise the reply's UID and names go into sStyle and
		// EnterGame sends the create request at once.
		case (int)csDefines.P_LS2CL_REP_SAVE_CHAR_NAME_SUCC:
			{
				Logger.Log("~~~ CnCombinedCharCreationMode - P_LS2CL_REP_SAVE_CHAR_NAME_SUCC");
				sP_LS2CL_REP_SAVE_CHAR_NAME_SUCC sData = csockData.GetStructT<sP_LS2CL_REP_SAVE_CHAR_NAME_SUCC>(0);
				if(!guiCreation.bGenerate)
				{
					// The box argument is "Player " followed by the new UID, for example "Player
					// 1234".
					cnSystemMessageManager.SendSystemMessageBox(gameObject, 189, "TempNameOk", "", new string[] { "Player " + sData.iPC_UID.ToString() });
					temp = sData;
				}
				else
				{
					sStyle.iPC_UID = sData.iPC_UID;
					iSlotNumber = (int)sData.iSlotNum;
					sStyle.szFirstName = sData.szFirstName;
					sStyle.szLastName = sData.szLastName;
					bGeneratedName = guiCreation.bGenerate;
					bAppearanceFlag = true;
					guiCreation.SetGender(sStyle.iGender);
					
					// The GUI stays disabled while the create request is outstanding.
					guiCreation.bGUIEnabled = false;
					EnterGame();
				}
			}
			break;
		// A failed save re-enables the GUI. Code 2 shows message 187, the same id the check path
		// uses for code 1, and other codes show the generic box.
		case (int)csDefines.P_LS2CL_REP_SAVE_CHAR_NAME_FAIL:
			{
				sP_LS2CL_REP_SAVE_CHAR_NAME_FAIL sData = (sP_LS2CL_REP_SAVE_CHAR_NAME_FAIL)csockData.GetStructT<sP_LS2CL_REP_SAVE_CHAR_NAME_FAIL>(0);
				
				guiCreation.bGUIEnabled = true;
				if(sData.iErrorCode == 2)
				{
					cnSystemMessageManager.SendSystemMessageBox(gameObject, 187, "", "", (string[])null);
				}
				else
				{
					cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_FaileOk, gameObject, "", "", "Name check error. (" + sData.iErrorCode + ")");
				}
				
				string message = string.Format("sP_LS2CL_REP_SAVE_CHAR_NAME_FAIL : {0}",sData.iErrorCode);
				Logger.Log(message);
				myEvent.iReturn = 1;
			}
			break;
		// Both outcomes lead to a character select. Without bGenerate, the select is sent from
		// TempNameOk after the player confirms the box; with it, the select is sent here.
		case (int)csDefines.P_LS2CL_REP_CHANGE_CHAR_NAME_SUCC:
			{
				Logger.Log("~~~ CnCombinedCharCreationMode - sP_LS2CL_REP_CHANGE_CHAR_NAME_SUCC");
				sP_LS2CL_REP_CHANGE_CHAR_NAME_SUCC sData = (sP_LS2CL_REP_CHANGE_CHAR_NAME_SUCC)csockData.GetStructT<sP_LS2CL_REP_CHANGE_CHAR_NAME_SUCC>(0);
				
				if(!guiCreation.bGenerate)
				{
					cnSystemMessageManager.SendSystemMessageBox(gameObject, 189, "TempNameOk", "", (string[])null);
				}
				else
				{
					cnEvent newEvent = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);
					
					sP_CL2LS_REQ_CHAR_SELECT rdata = new sP_CL2LS_REQ_CHAR_SELECT();
					rdata.iPC_UID = iPC_UID;
					csSocketData senddata = new csSocketData();
					senddata.InitPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_CHAR_SELECT)),(int)csDefines.P_CL2LS_REQ_CHAR_SELECT);
					senddata.SetStruct(rdata);
					
					newEvent[0] = senddata;
					cnEvent.SendEvent(newEvent);
					Logger.Log("~~~ CnCombinedCharCreationMode - sP_CL2LS_REQ_CHAR_SELECT");
					
				}
			}
			break;
		// A failed rename only logs the code and re-enables the GUI; no message box is shown.
		case (int)csDefines.P_LS2CL_REP_CHANGE_CHAR_NAME_FAIL:
			{
				sP_LS2CL_REP_CHANGE_CHAR_NAME_FAIL rData = (sP_LS2CL_REP_CHANGE_CHAR_NAME_FAIL)csockData.GetStructT<sP_LS2CL_REP_CHANGE_CHAR_NAME_FAIL>(0);
				Logger.Log("~~~ CnCombinedCharCreationMode - P_LS2CL_REP_CHANGE_CHAR_NAME_FAIL " + rData.iErrorCode);
				guiCreation.bGUIEnabled = true;
			}
			break;
		// iSlotNum is one-based here and the consumers are zero-based, so slot 1 becomes index 0.
		// All sound stops before the cutscene, and DexterScene runs as its completion callback.
		case (int)csDefines.P_LS2CL_REP_CHAR_CREATE_SUCC:
			Logger.Log("~~~ CnCombinedCharCreationMode - P_LS2CL_REP_CHAR_CREATE_SUCC        iSlotNum: " + iSlotNum);
			
			AssetPreloader.instance.GetCharInfo(0, 2, iSlotNum-1);
			cnUpsell.iCurrentSlot = iSlotNum - 1;
			SoundUtil.StopAllSound();
			cnCutSceneManager.Instance.PlayScene( cnCutSceneManager.Scene.DexterShip, DexterScene);
			
			break;
		// A failed create only logs the error code.
		case (int)csDefines.P_LS2CL_REP_CHAR_CREATE_FAIL:
			{
				Logger.Log("~~~ CnCombinedCharCreationMode - P_LS2CL_REP_CHAR_CREATE_FAIL");
				sP_LS2CL_REP_CHAR_CREATE_FAIL rData = (sP_LS2CL_REP_CHAR_CREATE_FAIL)csockData.GetStructT<sP_LS2CL_REP_CHAR_CREATE_FAIL>(0);
				Logger.Log(rData.iErrorCode.ToString());
			}
			break;
		// Asks a mode for the shard number before sending the shard select. The shard number
		// passes through slot 0 of the event sent to the mode: that slot is seeded, and whatever
		// it holds after SendEvent is used.
		case (int)csDefines.P_LS2CL_REP_CHAR_SELECT_SUCC:
			{
				Logger.Log("~~~ CnCombinedCharCreationMode - P_LS2CL_REP_CHAR_SELECT_SUCC");
				
				int currentShardNum = 0;
				// The US and German locales seed different values and target different mode
				// elements. Any other locale sends shard 0.
				if(localized.local == eLocal.US)
				{
					cnEvent newEventTShardNum = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 10);
					newEventTShardNum[0] = 1;
					cnEvent.SendEvent(newEventTShardNum);
					currentShardNum = (int)newEventTShardNum[0];
				}
				else if(localized.local == eLocal.GERMAN )
				{
					cnEvent newEventTShardNum = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 2);
					newEventTShardNum[0] = 27;
					cnEvent.SendEvent(newEventTShardNum);
					currentShardNum = (int)newEventTShardNum[0];
				}
					
				sP_CL2LS_REQ_SHARD_SELECT rData = new sP_CL2LS_REQ_SHARD_SELECT();
				// The shard number is narrowed to sbyte for the packet.
				rData.ShardNum = (sbyte)currentShardNum;
				
				cnEvent newEvent = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);
				
				csSocketData sData = new csSocketData();
				sData.InitPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_SHARD_SELECT)),(int)csDefines.P_CL2LS_REQ_SHARD_SELECT);
				sData.SetStruct(rData);
				
				newEvent[0] = sData;
				cnEvent.SendEvent(newEvent);
				myEvent.iReturn = 1;
				guiCreation.bGUIEnabled = true;
				
			}
			break;
		case (int)csDefines.P_LS2CL_REP_CHAR_SELECT_FAIL:
			{
				sP_LS2CL_REP_CHAR_SELECT_FAIL sData = (sP_LS2CL_REP_CHAR_SELECT_FAIL)csockData.GetStructT<sP_LS2CL_REP_CHAR_SELECT_FAIL>(0);
				string message = "~~~ CnCombinedCharCreationMode - P_LS2CL_REP_CHAR_SELECT_FAIL"+sData.iErrorCode;
				Logger.Log(message);
				guiCreation.bGUIEnabled = true;
			}
			break;
		// Stores the enter key, connects to the front-end server, and on success sends the enter
		// request. The same serial key goes both to the main frame and into the enter packet.
		case (int)csDefines.P_LS2CL_REP_SHARD_SELECT_SUCC:
			{
				Logger.Log("~~~ CnCombinedCharCreationMode - sP_LS2CL_REP_SHARD_SELECT_SUCC");
				sP_LS2CL_REP_SHARD_SELECT_SUCC sShardData = csockData.GetStructT<sP_LS2CL_REP_SHARD_SELECT_SUCC>(0);
				
				long enterKey = sShardData.iEnterSerialKey;

				// send iEnterSerialKey
				cnEvent newEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SET_SERIALKEY);
				newEvent[0] = enterKey;
				cnEvent.SendEvent(newEvent);

				// req ip,port
				newEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.GET_SERVERPORTNUM);
				cnEvent.SendEvent(newEvent);
				// The connect port is the reply's port plus this base, so a reply port of 5 with a
				// base of 9000 connects to port 9005.
				int basePort = (int)newEvent[0];
				
				// join to FE
				newEvent = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.Connect);
				
				// Every byte of the IP array is decoded with the platform default encoding,
				// including any zero bytes it holds.
				System.Text.Encoding enc = System.Text.Encoding.Default;
				
				string serverIp = enc.GetString(sShardData.g_FE_ServerIP);
				newEvent[0] = serverIp;
				newEvent[1] = sShardData.g_FE_ServerPort + basePort;
				
				cnEvent.SendEvent(newEvent);
				
				// The code treats an iReturn of 0 after Connect as a live connection. Only then is
				// the enter request sent.
				if(newEvent.iReturn == 0)
				{
					// req take enter packet
					newEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.GET_ID);
					
					cnEvent.SendEvent(newEvent);
					// The string that GET_ID returns in slot 0 is what fills szID.
					string strPassword = (string)newEvent[0];
					
					sP_CL2FE_REQ_PC_ENTER rData = new sP_CL2FE_REQ_PC_ENTER();
					rData.szID = strPassword;
					
					rData.iEnterSerialKey = enterKey;
					
					newEvent = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);
					
					csSocketData sData = new csSocketData();
					sData.InitPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_ENTER)),(int)csDefines.P_CL2FE_REQ_PC_ENTER);
					sData.SetStruct(rData);
					
					newEvent[0] = sData;
					cnEvent.SendEvent(newEvent);
					Logger.Log("~~~ CnCombinedCharCreationMode - P_CL2FE_REQ_PC_ENTER");	
				}
				myEvent.iReturn = 1;
			}
			break;
		// Error codes 0 to 2 each show their own message. Those boxes name ShardSelectFail as
		// their callback, which disconnects and leaves the screen. Other codes are only logged.
		case (int)csDefines.P_LS2CL_REP_SHARD_SELECT_FAIL:
			{
				sP_LS2CL_REP_SHARD_SELECT_FAIL sData = (sP_LS2CL_REP_SHARD_SELECT_FAIL)csockData.GetStructT<sP_LS2CL_REP_SHARD_SELECT_FAIL>(0);
				string message = string.Format("~~~ CnCombinedCharCreationMode - sP_LS2CL_REP_SHARD_SELECT_FAIL : {0}",sData.iErrorCode);
				Logger.Log(message);
				
				switch(sData.iErrorCode)
				{
				case 0:
					Logger.Log(sData.iErrorCode + " Enter fail: Shard number error");
					cnSystemMessageManager.SendSystemMessageBox(gameObject, 193, "ShardSelectFail", "", (string[])null);
					break;
				case 1:
					Logger.Log(sData.iErrorCode + " Enter fail: Shard connection error");
					cnSystemMessageManager.SendSystemMessageBox(gameObject, 194, "ShardSelectFail", "", (string[])null);
					break;
				case 2:
					Logger.Log(sData.iErrorCode + " Enter fail: Selected character error");
					cnSystemMessageManager.SendSystemMessageBox(gameObject, 195, "ShardSelectFail", "", (string[])null);
					break;
				}
			}
			break;
		// Switches the game mode, passes the enter reply to element 4 for loading, and records
		// server and client time together.
		case (int)csDefines.P_FE2CL_REP_PC_ENTER_SUCC:
			{
				Logger.Log("~~~ CnCombinedCharCreationMode - P_FE2CL_REP_PC_ENTER_SUCC NameCreationMode");

				// set WorldID
				cnEvent newEvent0 = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
				newEvent0[0] = 6;
				cnEvent.SendEvent(newEvent0);
				
				sP_FE2CL_REP_PC_ENTER_SUCC sData = (sP_FE2CL_REP_PC_ENTER_SUCC)csockData.GetStructT<sP_FE2CL_REP_PC_ENTER_SUCC>(0);
				
				// setting for loading
				cnEvent newEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 4);
				newEvent[0] = sData;

				// The slot index is set before the event is sent, so the receiving element can
				// already read it.
				cnUpsell.iCurrentSlot = iSlotNum - 1;
				cnEvent.SendEvent(newEvent);
				
				// The server time from the reply and the current client time are stored one after
				// the other, so both refer to the same moment.
				GameFrame.uiServerTime = sData.uiSvrTime;
				GameFrame.uiClientTime = GameFrame.ClientTime;

				guiCreation.bGUIEnabled = true;
				myEvent.iReturn = 1;
			}
			break;
		}
	}
	
	/// <summary>
	/// Only the save-success branch calls this, after it has copied the server's UID and names into
	/// sStyle. It sends the whole look plus three starting items: the item ids come from
	/// iEquipSlot, and the selected GUI row indexes come from guiCreation.
	/// </summary>
	public void EnterGame()
	{
		Logger.Log("~~~ CnCombinedCharCreationMode - Enter Game");
		
		sP_CL2LS_REQ_CHAR_CREATE reqdata = new sP_CL2LS_REQ_CHAR_CREATE();
		reqdata.PCStyle = sStyle;
		
		// Only the upper body, lower body and foot items are sent. The hand, head, face and back
		// slots go out as 0.
		reqdata.sOn_Item.iEquipHandID=0;
		reqdata.sOn_Item.iEquipUBID=(short)iEquipSlot[(int)eItemType.eItemType_UpperBody];
		reqdata.sOn_Item.iEquipLBID=(short)iEquipSlot[(int)eItemType.eItemType_LowerBody];
		reqdata.sOn_Item.iEquipFootID=(short)iEquipSlot[(int)eItemType.eItemType_Foot];
		reqdata.sOn_Item.iEquipHeadID=0;
		reqdata.sOn_Item.iEquipFaceID=0;
		reqdata.sOn_Item.iEquipBackID=0;
		
		// These are GUI row numbers, not table values. For example, face row 3 may map to a
		// different face value in sStyle.
		reqdata.sOn_Item_Index.iEquipUBID_index=(short)guiCreation.iShirtSelected;
		reqdata.sOn_Item_Index.iEquipLBID_index=(short)guiCreation.iPantsSelected;
		reqdata.sOn_Item_Index.iEquipFootID_index=(short)guiCreation.iShoesSelected;
		reqdata.sOn_Item_Index.iFaceStyle=(short)guiCreation.iFaceStyleSelected;
		reqdata.sOn_Item_Index.iHairStyle=(short)guiCreation.iHairStyleSelected;
		
		cnEvent newEvent = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);
		
		csSocketData sData = new csSocketData();
		sData.InitPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_CHAR_CREATE)),(int)csDefines.P_CL2LS_REQ_CHAR_CREATE);
		sData.SetStruct(reqdata);
		
		newEvent[0] = sData;
		cnEvent.SendEvent(newEvent);
		
	}
	#endregion
	
	/// <summary>
	/// Runs as the callback of the cutscene started in the create-success branch. It switches the
	/// game mode, passes the new UID, a SkipToTutorial scene and the visible avatar to element 1,
	/// then releases the mode and clears the first-use flag.
	/// </summary>
	void DexterScene()
	{
		// Reset Focus
		cnEvent newEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
		newEvent[0] = 22;
		cnEvent.SendEvent(newEvent);
		
		// Play Dexter Scene CutScene
		newEvent = new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 1);
		newEvent[0] = sStyle.iPC_UID;
		newEvent[1] = cnDexterShipEventScene.eEventScene.SkipToTutorial;
		newEvent[2] = 0;		// Message
		// The active avatar is the one RandomCharacter or GenderSelected left enabled, so the
		// scene receives the look the player built.
		if(avatarMale.active)
			newEvent[3] = avatarMale;
		else
			newEvent[3] = avatarFemale;
		
		cnEvent.SendEvent(newEvent);
		// The event is cleared after sending, and a new event is built for the mode message.
		newEvent.Clear();
		
		// Release Awake Mode
		newEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 4);
		newEvent[0] = 2;
		cnEvent.SendEvent(newEvent);
		
		newEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.FIRST_USE_CLEAR);
		cnEvent.SendEvent(newEvent);
		
		SoundUtil.StopUIModeSound();
		
		Logger.Log("~~~~~ Play Dexter scene after character creation");
	}
	
	#region GUI
	//Other
	public void EnableSubmitNameWindow(bool bEnable)
	{
		// The two windows are exclusive: enabling one disables the other.
		guiSubmitName.enabled = bEnable;
		guiCreation.enabled = !bEnable;
	}
	
	
	/// <summary>
	/// Reached through FuncType.SubmitName. Slot 0 holds the first name and slot 1 the last name.
	/// The name goes to FinalNameCheck only when CheckNameList accepts it; a rejected name shows
	/// message 192.
	/// </summary>
	public void SubmitName(cnEvent myEvent)
	{	
		string strFirst = (string)myEvent[0];
		string strLast = (string)myEvent[1];
		
		bFail = false;
		
		if(bFail)
		{
			Logger.Log("Name cannot be used");
			cnSystemMessageManager.SendSystemMessageBox(gameObject, 192, "", "", (string[])null);
		}
		else
		{
			// CheckNameList returns false when the typed name exactly matches a combination from
			// the generated-name lists.
			if(CheckNameList(strFirst, strLast))
			{
				cnEvent newEvent = new cnEvent();
				
				newEvent[0] = strFirst;
				newEvent[1] = strLast;
				// The name-code slots go out as 0, because a typed name has no list indexes.
				newEvent[2] = 0;
				newEvent[3] = 0;
				newEvent[4] = 0;
				
				FinalNameCheck(newEvent);
			}
			else
				cnSystemMessageManager.SendSystemMessageBox(gameObject, 192, "", "", (string[])null);
		}

	}
	/// <summary>
	/// A last-name-only variant. It runs the slang check instead of the list check and sends an
	/// empty first name.
	/// </summary>
	public void SubmitName2(cnEvent myEvent)
	{
		string strLast = (string)myEvent[0];
		bFail = false;		
		// Unity's bool conversion makes a missing checker count as false, so the check is skipped
		// instead of throwing.
		if(schecker)
		{
			if(!schecker.NameCheck(strLast))
			{
				Logger.Log("Firstname Slangcheck failed!");
				bFail = true;
			}
		}
		else
		{
			bFail = false;
		}
		if(bFail)
		{
			Logger.Log("Name cannot be used");
			cnSystemMessageManager.SendSystemMessageBox(gameObject, 192, "", "", (string[])null);
		}
		else
		{
			cnEvent newEvent = new cnEvent();
			
			newEvent[0] = "";
			newEvent[1] = strLast;
			newEvent[2] = 0;
			newEvent[3] = 0;
			newEvent[4] = 0;
			
			FinalNameCheck(newEvent);
		}
	}
	
	/// <summary>
	/// Slots 0 and 1 hold the names and slots 2 to 4 the first, middle and last codes. sStyle takes
	/// the names before any server reply. In random-name mode nothing is sent; otherwise the
	/// request depends on the locale, and locales other than US and German send nothing.
	/// </summary>
	public void FinalNameCheck(cnEvent myEvent)
	{
		string strFirst = (string)myEvent[0];
		string strLast = (string)myEvent[1];
		iFinalFirstNameIndex = (int)myEvent[2];
		iFinalMiddleNameIndex = (int)myEvent[3];
		iFinalLastNameIndex = (int)myEvent[4];
		sStyle.szFirstName = strFirst;
		sStyle.szLastName = strLast;
		
		// A random name skips the server here; the server check for generated names comes from the
		// flow driven by the GUI.
		if(guiCreation.bRandomName)
		{
			strFinalFirstName = strFirst;
			strFinalLastName = strLast;
			
			guiCreation.RandomNameSucc();
		}
		else
		{
			if(localized.local == eLocal.US)
			{
				// For the US locale both names must be non-empty. If either is empty no request
				// goes out and the GUI stays enabled.
				if(strFirst.Length>0&&strLast.Length>0)
				{
					// The GUI stays disabled until a check reply re-enables it.
					guiCreation.bGUIEnabled = false;
					
					cnEvent newEvent = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);
					sP_CL2LS_REQ_CHECK_CHAR_NAME rData = new sP_CL2LS_REQ_CHECK_CHAR_NAME();
					rData.iFNCode = iFinalFirstNameIndex;
					rData.iLNCode = iFinalLastNameIndex;
					rData.iMNCode = iFinalMiddleNameIndex;
					rData.szFirstName = strFirst;
					rData.szLastName = strLast;
					csSocketData sData = new csSocketData();
					sData.InitPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_CHECK_CHAR_NAME)),(int)csDefines.P_CL2LS_REQ_CHECK_CHAR_NAME);
					sData.SetStruct(rData);
					
					newEvent[0] = sData;
					cnEvent.SendEvent(newEvent);
				}
			}
			else if(localized.local == eLocal.GERMAN)
			{
				// The German locale sends only the last name, with every name code set to zero.
				// The first name is logged but not sent.
				guiCreation.bGUIEnabled = false;
					
				cnEvent newEvent = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);
				sP_CL2LS_REQ_CHECK_CHAR_NAME rData = new sP_CL2LS_REQ_CHECK_CHAR_NAME();

				rData.iFNCode = 0;
				rData.iLNCode = 0;
				rData.iMNCode = 0;
				rData.szFirstName = "";
				rData.szLastName = strLast;
				csSocketData sData = new csSocketData();
				sData.InitPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_CHECK_CHAR_NAME)),(int)csDefines.P_CL2LS_REQ_CHECK_CHAR_NAME);
				sData.SetStruct(rData);
					
				newEvent[0] = sData;
				Logger.Log("~~~ CnCombinedCharCreationMode - sP_CL2LS_REQ_CHECK_CHAR_NAME " +strFirst +" " + strLast +" " + rData.iFNCode+" " +rData.iMNCode +" "+rData.iLNCode);
				cnEvent.SendEvent(newEvent);
				
			}
		}
	}
	#endregion
	
	/// <summary>
	/// Returns false when the first name equals a listed first name and the last name is a listed
	/// middle name followed directly by a listed last name. The comparison ignores case. Example:
	/// "ann" with "bluefox" fails if the lists hold "Ann", "Blue" and "Fox"; "ann" with "blue"
	/// passes, because the empty remainder matches no last name.
	/// </summary>
	public bool CheckNameList(string strFirst, string strLast)
	{
		string[] arrayFirstName;
		string[] arrayMiddleName;
		string[] arrayLastName;
		
		arrayFirstName = guiCreation.arrFirstName;
		arrayMiddleName = guiCreation.arrMiddleName;
		arrayLastName = guiCreation.arrLastName;
				
        // Both inputs are lowered once. Each list entry is lowered inside the loops, so the match
        // ignores case on both sides.
        strFirst = strFirst.ToLower();
		strLast = strLast.ToLower();
		
		// Each loop starts at 1, so entry 0 of every list is never compared.
		for(int i=1 ; i<arrayFirstName.Length ; ++i)
		{
			string tmpname = (arrayFirstName[i] as string).ToLower();
			if(string.Compare(strFirst, tmpname)==0)
			{
				for(int j=1 ; j<arrayMiddleName.Length ; ++j)
				{
					string mtmpname = (arrayMiddleName[j] as string).ToLower();
					// A middle name longer than the last name cannot be a prefix, and this guard
					// keeps Substring in range.
					if(mtmpname.Length <= strLast.Length)
					{
						string tempname = strLast.Substring(0,mtmpname.Length);
						if(string.Compare(tempname, mtmpname)==0)
						{
							for(int k=1 ; k<arrayLastName.Length ; ++k)
							{
								string lname = (arrayLastName[k] as string).ToLower();
								// The part of the last name after the matched middle prefix must
								// equal a listed last name exactly.
								tempname = strLast.Substring(mtmpname.Length);
								if(string.Compare(tempname, lname)==0)
								{
									return false;
								}
							}
						}							
					}
				}
			}
		}
		return true;
	}
	
	
	/// <summary>
	/// Leaves this screen by switching the game mode and notifying element 2, then stops the UI
	/// sound.
	/// </summary>
	public void ExitNameCreation()
	{
		cnEvent newEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
		newEvent[0] = 2;
		cnEvent.SendEvent(newEvent);
		
		cnEvent newEvent2 = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 2);
		cnEvent.SendEvent(newEvent2);
		SoundUtil.StopUIModeSound();
		
	}
	
	/// <summary>
	/// The message boxes for a temporary name name this method as their callback. A rename sends a
	/// character select for the existing UID; a new character switches the game mode and hands the
	/// stored save reply to element 1.
	/// </summary>
	public void TempNameOk()
	{
		Logger.Log("~~~ CnCombinedCharCreationMode - TempNameOk");
		
		if(iNameCheckFlag == 2)
		{
			cnEvent newEvent = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);
					
			sP_CL2LS_REQ_CHAR_SELECT rdata = new sP_CL2LS_REQ_CHAR_SELECT();
			rdata.iPC_UID = iPC_UID;
			csSocketData senddata = new csSocketData();
			senddata.InitPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_CHAR_SELECT)),(int)csDefines.P_CL2LS_REQ_CHAR_SELECT);
			senddata.SetStruct(rdata);
			
			newEvent[0] = senddata;
			cnEvent.SendEvent(newEvent);
			Logger.Log("~~~ CnCombinedCharCreationMode - TempNameOk - sP_CL2LS_REQ_CHAR_SELECT");
		}
		else
		{
			cnEvent newEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
			newEvent[0] = 3;
			cnEvent.SendEvent(newEvent);
			
			cnEvent newEvent2 = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 1);
			// temp is the reply stored by the save-success branch, which is the path that leads
			// here when the flag is not 2.
			newEvent2[0] = temp;		// sData
			newEvent2[1] = guiCreation.bGenerate;
			newEvent2[2] = true;
			cnEvent.SendEvent(newEvent2);
		}
	}
	
	/// <summary>
	/// Named as the callback of the shard-select failure boxes. It disconnects and, when that
	/// reports 0, switches the game mode and notifies element 8.
	/// </summary>
	private void ShardSelectFail()
	{
		
		cnEvent newEvent = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.Disconnect);
		
		cnEvent.SendEvent(newEvent);
		if(newEvent.iReturn == 0)
		{
			// MODE CHANGE
			newEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
			newEvent[0] = 1;
			cnEvent.SendEvent(newEvent);
			newEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 8);
			cnEvent.SendEvent(newEvent);
			// Outside the editor it also releases focus, resets the music, pauses world updates
			// and calls the page's HomePage function through Application.ExternalCall.
			if(Application.isEditor == false)
			{
				cnSystemMessageManager.SetFocusOUt(true);
				
				newEvent = new cnEvent((int)cnEvent.ManagerType.MainWorld, (int)WorldDataContainer.FuncType.ResetMusic);
				cnEvent.SendEvent(newEvent);
				WorldDataContainer.SkipUpdate(true);
				GameFrame.bSaveResolution = false;
				Application.ExternalCall("HomePage", new object[] {gameObject});
			}			
		}	
	}
	
	/// <summary>
	/// Rolls a full random look. Face and hair use random table rows 2 to max+1, the clothes use
	/// fixed row 3, and colours are drawn from small ranges. Each row is looked up in table 30, and
	/// the gender-specific field becomes the sStyle or equipment value while the GUI gets the row
	/// number. The method ends by rebuilding the active avatar and recording the head height.
	/// </summary>
	public void RandomCharacter()
	{
		cnEvent newEvent;
		
		// Must exist, because SetAvatar is called on it below without a check.
		cnSimpleCharRenderCamera camera = GetComponentInChildren(typeof(cnSimpleCharRenderCamera)) as cnSimpleCharRenderCamera;
		
		guiCreation.SetGender(sStyle.iGender);
		
		// The upper bounds are exclusive, so skin is 1 to 12, hair colour 1 to 18, and later eye
		// colour 1 to 5.
		sStyle.iSkinColor = (sbyte)UnityEngine.Random.Range(1,13);
		guiCreation.SetSkinColor(sStyle.iSkinColor);
		sStyle.iHairColor = (sbyte)UnityEngine.Random.Range(1,19);
		guiCreation.SetHairColor(sStyle.iHairColor);

		int sFaceStyle = 0;
		if(sStyle.iGender == (sbyte)eGender.MALE)
		{
			// With iFaceMMax 4, rows 2 to 5 can be picked, and those are the same rows
			// GenderSelected clamps to.
			sFaceStyle = UnityEngine.Random.Range(2,guiCreation.iFaceMMax+2);
			newEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
			newEvent[0] = 30;	
			newEvent[1] = 0;	
			newEvent[2] = sFaceStyle;	
			
			cnEvent.SendEvent(newEvent);
			
			CreationItemElement create = (CreationItemElement)newEvent[0];
			
			sStyle.iFaceStyle = (sbyte)create.m_iFaceM;
		}
		else
		{
			sFaceStyle = UnityEngine.Random.Range(2,guiCreation.iFaceFMax+2);
			newEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
			newEvent[0] = 30;	
			newEvent[1] = 0;
			newEvent[2] = sFaceStyle;
			
			cnEvent.SendEvent(newEvent);
			
			CreationItemElement create = (CreationItemElement)newEvent[0];
			
			sStyle.iFaceStyle = (sbyte)create.m_iFaceF;
			
		}
		// The GUI gets the row number, while sStyle already holds the table's face value for that
		// row.
		guiCreation.SetFaceStyle(sFaceStyle);
		
		
		// The face value from table 30 is then looked up in table 18 to get the text the GUI
		// shows.
		newEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
		newEvent[0] = 18;
		newEvent[1] = 1;
		newEvent[2] = (int)sStyle.iFaceStyle;
			
		cnEvent.SendEvent(newEvent);
			
		StringTableElement element = (StringTableElement)newEvent[0];
			
		guiCreation.strFaceText = element.m_strName;
		
		
		int sHairStyle = 0;
		if(sStyle.iGender == (sbyte)eGender.MALE)
		{
			sHairStyle = UnityEngine.Random.Range(2,guiCreation.iHairMMax+2);
			newEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
			newEvent[0] = 30;	
			newEvent[1] = 0;	
			newEvent[2] = sHairStyle;	
			
			cnEvent.SendEvent(newEvent);
			
			CreationItemElement create = (CreationItemElement)newEvent[0];
			
			sStyle.iHairStyle = (sbyte)create.m_iHairM;
			
		}
		else
		{
			sHairStyle = UnityEngine.Random.Range(2,guiCreation.iHairFMax+2);
			newEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
			newEvent[0] = 30;	
			newEvent[1] = 0;	
			newEvent[2] = sHairStyle;	
			
			cnEvent.SendEvent(newEvent);
			
			CreationItemElement create = (CreationItemElement)newEvent[0];
			
			sStyle.iHairStyle = (sbyte)create.m_iHairF;
		}
		guiCreation.SetHairStyle(sHairStyle);

		newEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
		newEvent[0] = 21;
		newEvent[1] = 1;
		newEvent[2] = (int)sStyle.iHairStyle;
			
		cnEvent.SendEvent(newEvent);
			
		element = (StringTableElement)newEvent[0];
			
		guiCreation.strHairText = element.m_strName;
		
		sStyle.iEyeColor = ((sbyte)UnityEngine.Random.Range(1,6));
		guiCreation.SetEyeColor(sStyle.iEyeColor);

		// Body and height start fixed at 1 and 2 rather than random.
		sStyle.iBody = 1;
		guiCreation.SetBuild(sStyle.iBody);
		sStyle.iHeight = 2;
		guiCreation.SetHeight(sStyle.iHeight);
		

		// Every clothing item starts at row 3. The table field for the current gender gives the
		// item id stored in iEquipSlot.
		int shirt1 = 3;
		if(sStyle.iGender == (sbyte)eGender.MALE)
		{
			newEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
			newEvent[0] = 30;	
			newEvent[1] = 0;	
			newEvent[2] = shirt1;	
			
			cnEvent.SendEvent(newEvent);
			
			CreationItemElement create = (CreationItemElement)newEvent[0];
			
			iEquipSlot[(int)eItemType.eItemType_UpperBody] = create.m_iShirtM;
		}
		else
		{
			newEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
			newEvent[0] = 30;	
			newEvent[1] = 0;	
			newEvent[2] = shirt1;	
			
			cnEvent.SendEvent(newEvent);
			
			CreationItemElement create = (CreationItemElement)newEvent[0];
			
			iEquipSlot[(int)eItemType.eItemType_UpperBody] = create.m_iShirtF;
		}
		guiCreation.SetShirt(shirt1);
		
		int pant1 = 3;
		if(sStyle.iGender == (sbyte)eGender.MALE)
		{
			newEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
			newEvent[0] = 30;	
			newEvent[1] = 0;	
			newEvent[2] = pant1;	
			
			cnEvent.SendEvent(newEvent);
			
			CreationItemElement create = (CreationItemElement)newEvent[0];
			
			iEquipSlot[(int)eItemType.eItemType_LowerBody] = create.m_iPantsM;
		}
		else
		{
			newEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
			newEvent[0] = 30;	
			newEvent[1] = 0;	
			newEvent[2] = pant1;	
			
			cnEvent.SendEvent(newEvent);
			
			CreationItemElement create = (CreationItemElement)newEvent[0];
			
			iEquipSlot[(int)eItemType.eItemType_LowerBody] = create.m_iPantsF;
		}
		guiCreation.SetPants(pant1);
		
		int shoes1 = 3;
		if(sStyle.iGender == (sbyte)eGender.MALE)
		{
			newEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
			newEvent[0] = 30;	
			newEvent[1] = 0;	
			newEvent[2] = shoes1;	
			
			cnEvent.SendEvent(newEvent);
			
			CreationItemElement create = (CreationItemElement)newEvent[0];
			
			iEquipSlot[(int)eItemType.eItemType_Foot] = create.m_iShoesM;
		}
		else
		{
			newEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
			newEvent[0] = 30;	
			newEvent[1] = 0;	
			newEvent[2] = shoes1;	
			
			cnEvent.SendEvent(newEvent);
			
			CreationItemElement create = (CreationItemElement)newEvent[0];
			
			iEquipSlot[(int)eItemType.eItemType_Foot] = create.m_iShoesF;
		}
		guiCreation.SetShoes(shoes1);

		// Stays null unless the gender is exactly MALE or FEMALE. InitMode only rolls those two
		// values.
		cnAvatarStatus playerInfo = default(cnAvatarStatus);
		if(sStyle.iGender == (byte)eGender.MALE)
		{
			avatarFemale.SetActiveRecursively(false);
			avatarMale.SetActiveRecursively(true);
			playerInfo = avatarMale.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
			camera.SetAvatar(avatarMale.transform);
		}
		else if(sStyle.iGender == (byte)eGender.FEMALE)
		{
			avatarFemale.SetActiveRecursively(true);
			avatarMale.SetActiveRecursively(false);
			playerInfo = avatarFemale.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
			camera.SetAvatar(avatarFemale.transform);
		}
		
		// The avatar takes this class's array reference, so equipment written later is visible to
		// it without another assignment.
		playerInfo.iEquipSlot = iEquipSlot;
		playerInfo.SetLook(sStyle);
		
		playerInfo.Model.animation.Play("stand1");
		
		//compute fAvatarMaleHead and fAvatarFemaleHead
		fCamHeight = camera.fHeight;
		fCamDistance = camera.Distance;
		
		
		// The head height is read after SetLook and the animation start, so it reflects the
		// rebuilt model.
		if( sStyle.iGender == (sbyte)eGender.MALE)
		{
			Transform headBone = AvatarUtil.FindObjectByName(avatarMale.transform, "Bip01 Head");
			Vector3 pos = headBone.position;
			fAvatarMaleHead = pos.y;
		}
		else
		{
			Transform headBone = AvatarUtil.FindObjectByName(avatarFemale.transform, "Bip01 Head");
			Vector3 pos = headBone.position;
			fAvatarFemaleHead = pos.y;
		}
		
		// The first Camera found in the children is turned off.
		Camera renderCamera = (Camera)GetComponentInChildren(typeof(Camera)) as Camera;
		if(renderCamera)
			renderCamera.enabled = false;
		
	}
	
	/// <summary>
	/// Switches the visible avatar and keeps the current GUI selections, but clamps any row above
	/// the new gender's maximum to max+1. For example, face row 6 with iFaceMMax 3 becomes row 4.
	/// Each row is looked up again for the new gender, so face, hair and clothes values follow the
	/// switch.
	/// </summary>
	public void GenderSelected(int iGender)
	{
		sStyle.iGender = (sbyte)iGender;
		cnSimpleCharRenderCamera camera = GetComponentInChildren(typeof(cnSimpleCharRenderCamera)) as cnSimpleCharRenderCamera;
		cnAvatarStatus playerInfo = new cnAvatarStatus();
		cnEvent newEvent;
		
		if(iGender == (int)eGender.MALE)
		{
			avatarFemale.SetActiveRecursively(false);
			avatarMale.SetActiveRecursively(true);
			playerInfo = avatarMale.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
			// Each branch gives the camera the transform of the avatar it shows.
			camera.SetAvatar(avatarMale.transform);
			
			
			
			// Face
			if(guiCreation.iFaceStyleSelected > guiCreation.iFaceMMax)
			{
				newEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				newEvent[0] = 30;	
				newEvent[1] = 0;	
				newEvent[2] = guiCreation.iFaceMMax+1;	
			
				cnEvent.SendEvent(newEvent);
			
				CreationItemElement create = (CreationItemElement)newEvent[0];
			
				sStyle.iFaceStyle = (sbyte)create.m_iFaceM;
			
				guiCreation.SetFaceStyle(guiCreation.iFaceMMax+1);
				
			}
			else
			{
				// An in-range face row is re-read for male, and the GUI selection is left as it
				// was.
				newEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				newEvent[0] = 30;	
				newEvent[1] = 0;	
				newEvent[2] = guiCreation.iFaceStyleSelected;
			
				cnEvent.SendEvent(newEvent);
			
				CreationItemElement create = (CreationItemElement)newEvent[0];
				
				sStyle.iFaceStyle = (sbyte)create.m_iFaceM;
			}
			// The face text comes from table 18, keyed by the face value just chosen.
			newEvent.Clear();
			newEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
			newEvent[0] = 18;
			newEvent[1] = 1;
			newEvent[2] = (int)sStyle.iFaceStyle;
			
			cnEvent.SendEvent(newEvent);
			
			StringTableElement element = (StringTableElement)newEvent[0];
			
			guiCreation.strFaceText = element.m_strName;
			
			// Hair
			if(guiCreation.iHairStyleSelected > guiCreation.iHairMMax)
			{
				newEvent.Clear();
				newEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				newEvent[0] = 30;	
				newEvent[1] = 0;	
				newEvent[2] = guiCreation.iHairMMax+1;	
			
				cnEvent.SendEvent(newEvent);
			
				CreationItemElement create = (CreationItemElement)newEvent[0];
			
				sStyle.iHairStyle = (sbyte)create.m_iHairM;
				
				guiCreation.SetHairStyle(guiCreation.iHairMMax+1);
			}
			else
			{
				newEvent.Clear();
				newEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				newEvent[0] = 30;	
				newEvent[1] = 0;	
				newEvent[2] = guiCreation.iHairStyleSelected;
			
				cnEvent.SendEvent(newEvent);
			
				CreationItemElement create = (CreationItemElement)newEvent[0];
			
				sStyle.iHairStyle = (sbyte)create.m_iHairM;
			}
			newEvent.Clear();
			newEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
			newEvent[0] = 21;
			newEvent[1] = 1;
			newEvent[2] = (int)sStyle.iHairStyle;
			
			cnEvent.SendEvent(newEvent);
			
			element = (StringTableElement)newEvent[0];
			
			guiCreation.strHairText = element.m_strName;
			
			// Shirt
			if(guiCreation.iShirtSelected > guiCreation.iShirtMMax)
			{
				newEvent.Clear();
				newEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				newEvent[0] = 30;	
				newEvent[1] = 0;	
				newEvent[2] = guiCreation.iShirtMMax+1;	
			
				cnEvent.SendEvent(newEvent);
			
				CreationItemElement create = (CreationItemElement)newEvent[0];
			
				iEquipSlot[(int)eItemType.eItemType_UpperBody] = create.m_iShirtM;
			
				guiCreation.SetShirt(guiCreation.iShirtMMax+1);
				
			}
			else
			{
				newEvent.Clear();
				newEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				newEvent[0] = 30;	
				newEvent[1] = 0;	
				newEvent[2] = guiCreation.iShirtSelected;	
			
				cnEvent.SendEvent(newEvent);
			
				CreationItemElement create = (CreationItemElement)newEvent[0];
			
				iEquipSlot[(int)eItemType.eItemType_UpperBody] = create.m_iShirtM;
				
				guiCreation.SetShirt(guiCreation.iShirtSelected);
			}
			
			// Pants
			if(guiCreation.iPantsSelected > guiCreation.iPantsMMax)
			{
				newEvent.Clear();
				newEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				newEvent[0] = 30;	
				newEvent[1] = 0;	
				newEvent[2] = guiCreation.iPantsMMax+1;	
			
				cnEvent.SendEvent(newEvent);
			
				CreationItemElement create = (CreationItemElement)newEvent[0];
			
				iEquipSlot[(int)eItemType.eItemType_LowerBody] = create.m_iPantsM;
				
				guiCreation.SetPants(guiCreation.iPantsMMax+1);
			}
			else
			{
				newEvent.Clear();
				newEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				newEvent[0] = 30;	
				newEvent[1] = 0;	
				newEvent[2] = guiCreation.iPantsSelected;	
			
				cnEvent.SendEvent(newEvent);
			
				CreationItemElement create = (CreationItemElement)newEvent[0];
			
				iEquipSlot[(int)eItemType.eItemType_LowerBody] = create.m_iPantsM;	
				
				guiCreation.SetPants(guiCreation.iPantsSelected);
			}
			
			// Shoes
			if(guiCreation.iShoesSelected > guiCreation.iShoesMMax)
			{
				newEvent.Clear();
				newEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				newEvent[0] = 30;	
				newEvent[1] = 0;	
				newEvent[2] = guiCreation.iShoesMMax+1;	
			
				cnEvent.SendEvent(newEvent);
			
				CreationItemElement create = (CreationItemElement)newEvent[0];
			
				iEquipSlot[(int)eItemType.eItemType_Foot] = create.m_iShoesM;
				
				guiCreation.SetShoes(guiCreation.iShoesMMax+1);
			}
			else
			{
				newEvent.Clear();
				newEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				newEvent[0] = 30;	
				newEvent[1] = 0;	
				newEvent[2] = guiCreation.iShoesSelected;	
			
				cnEvent.SendEvent(newEvent);
			
				CreationItemElement create = (CreationItemElement)newEvent[0];
			
				iEquipSlot[(int)eItemType.eItemType_Foot] = create.m_iShoesM;	
				
				guiCreation.SetShoes(guiCreation.iShoesSelected);
			}
			
		}
		else if(iGender == (int)eGender.FEMALE)
		{
			avatarFemale.SetActiveRecursively(true);
			avatarMale.SetActiveRecursively(false);
			playerInfo = avatarFemale.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
			camera.SetAvatar(avatarFemale.transform);
			
			// Face
			if(guiCreation.iFaceStyleSelected > guiCreation.iFaceFMax)
			{
				newEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				newEvent[0] = 30;	
				newEvent[1] = 0;	
				newEvent[2] = guiCreation.iFaceFMax+1;	
			
				cnEvent.SendEvent(newEvent);
			
				CreationItemElement create = (CreationItemElement)newEvent[0];
			
				sStyle.iFaceStyle = (sbyte)create.m_iFaceF;
			
				guiCreation.SetFaceStyle(guiCreation.iFaceFMax+1);
				
			}
			else
			{
				newEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				newEvent[0] = 30;	
				newEvent[1] = 0;	
				newEvent[2] = guiCreation.iFaceStyleSelected;
			
				cnEvent.SendEvent(newEvent);
			
				CreationItemElement create = (CreationItemElement)newEvent[0];
				
				sStyle.iFaceStyle = (sbyte)create.m_iFaceF;
			}
			
			newEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
			newEvent[0] = 18;
			newEvent[1] = 1;
			newEvent[2] = (int)sStyle.iFaceStyle;
			
			cnEvent.SendEvent(newEvent);
			
			StringTableElement element = (StringTableElement)newEvent[0];
			
			guiCreation.strFaceText = element.m_strName;
			
			// Hair
			if(guiCreation.iHairStyleSelected > guiCreation.iHairFMax)
			{
				newEvent.Clear();
				newEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				newEvent[0] = 30;	
				newEvent[1] = 0;	
				newEvent[2] = guiCreation.iHairFMax+1;	
			
				cnEvent.SendEvent(newEvent);
			
				CreationItemElement create = (CreationItemElement)newEvent[0];
			
				sStyle.iHairStyle = (sbyte)create.m_iHairF;
				
				guiCreation.SetHairStyle(guiCreation.iHairFMax+1);
			}
			else
			{
				newEvent.Clear();
				newEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				newEvent[0] = 30;	
				newEvent[1] = 0;	
				newEvent[2] = guiCreation.iHairStyleSelected;
			
				cnEvent.SendEvent(newEvent);
			
				CreationItemElement create = (CreationItemElement)newEvent[0];
			
				sStyle.iHairStyle = (sbyte)create.m_iHairF;
			}
			newEvent.Clear();
			newEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
			newEvent[0] = 21;
			newEvent[1] = 1;
			newEvent[2] = (int)sStyle.iHairStyle;
			
			cnEvent.SendEvent(newEvent);
			
			element = (StringTableElement)newEvent[0];
			
			guiCreation.strHairText = element.m_strName;
			
			// Shirt
			if(guiCreation.iShirtSelected > guiCreation.iShirtFMax)
			{
				newEvent.Clear();
				newEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				newEvent[0] = 30;	
				newEvent[1] = 0;	
				newEvent[2] = guiCreation.iShirtFMax+1;	
			
				cnEvent.SendEvent(newEvent);
			
				CreationItemElement create = (CreationItemElement)newEvent[0];
			
				iEquipSlot[(int)eItemType.eItemType_UpperBody] = create.m_iShirtF;
			
				guiCreation.SetShirt(guiCreation.iShirtFMax+1);
				
			}
			else
			{
				newEvent.Clear();
				newEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				newEvent[0] = 30;	
				newEvent[1] = 0;	
				newEvent[2] = guiCreation.iShirtSelected;	
			
				cnEvent.SendEvent(newEvent);
			
				CreationItemElement create = (CreationItemElement)newEvent[0];
			
				iEquipSlot[(int)eItemType.eItemType_UpperBody] = create.m_iShirtF;
				
				guiCreation.SetShirt(guiCreation.iShirtSelected);
			}
			
			// Pants
			if(guiCreation.iPantsSelected > guiCreation.iPantsFMax)
			{
				newEvent.Clear();
				newEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				newEvent[0] = 30;	
				newEvent[1] = 0;	
				newEvent[2] = guiCreation.iPantsFMax+1;	
			
				cnEvent.SendEvent(newEvent);
			
				CreationItemElement create = (CreationItemElement)newEvent[0];
			
				iEquipSlot[(int)eItemType.eItemType_LowerBody] = create.m_iPantsF;
				
				guiCreation.SetPants(guiCreation.iPantsFMax+1);
			}
			else
			{
				newEvent.Clear();
				newEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				newEvent[0] = 30;	
				newEvent[1] = 0;	
				newEvent[2] = guiCreation.iPantsSelected;	
			
				cnEvent.SendEvent(newEvent);
			
				CreationItemElement create = (CreationItemElement)newEvent[0];
			
				iEquipSlot[(int)eItemType.eItemType_LowerBody] = create.m_iPantsF;	
				
				guiCreation.SetPants(guiCreation.iPantsSelected);
			}
			
			// Shoes
			if(guiCreation.iShoesSelected > guiCreation.iShoesFMax)
			{
				newEvent.Clear();
				newEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				newEvent[0] = 30;	
				newEvent[1] = 0;	
				newEvent[2] = guiCreation.iShoesFMax+1;	
			
				cnEvent.SendEvent(newEvent);
			
				CreationItemElement create = (CreationItemElement)newEvent[0];
			
				iEquipSlot[(int)eItemType.eItemType_Foot] = create.m_iShoesF;
				
				guiCreation.SetShoes(guiCreation.iShoesFMax+1);
			}
			else
			{
				newEvent.Clear();
				newEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				newEvent[0] = 30;	
				newEvent[1] = 0;	
				newEvent[2] = guiCreation.iShoesSelected;	
			
				cnEvent.SendEvent(newEvent);
			
				CreationItemElement create = (CreationItemElement)newEvent[0];
			
				iEquipSlot[(int)eItemType.eItemType_Foot] = create.m_iShoesF;	
				
				guiCreation.SetShoes(guiCreation.iShoesSelected);
			}

			
		}
		
		// Applied after either branch, so the rebuilt avatar uses the updated equipment and
		// sStyle.
		playerInfo.iEquipSlot = iEquipSlot;
		playerInfo.SetLook(sStyle);
		
		if(sStyle.iGender == (int)eGender.MALE)
		{
			Transform headBone = AvatarUtil.FindObjectByName(avatarMale.transform, "Bip01 Head");
			Vector3 pos = headBone.position;
			fAvatarMaleHead = pos.y;
		}
		else
		{
			Transform headBone = AvatarUtil.FindObjectByName(avatarFemale.transform, "Bip01 Head");
			Vector3 pos = headBone.position;
			fAvatarFemaleHead = pos.y;
		}

		playerInfo.Model.animation.Play("stand1");
		
	}
	
	/// <summary>
	/// Maps a GUI hair row through table 30 to the value for the current gender, and refreshes the
	/// hair text from table 21 every time. The avatar is rebuilt only when the value differs from
	/// sStyle.
	/// </summary>
	public void HairStyleSelected(int iHair)
	{
		int iStyle = 0;
		cnEvent newEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
		newEvent[0] = 30;	
		newEvent[1] = 0;	
		newEvent[2] = iHair;	
			
		cnEvent.SendEvent(newEvent);
			
		CreationItemElement create = (CreationItemElement)newEvent[0];
		
		// If the gender is neither value, iStyle stays 0 and the text lookup uses 0.
		if(sStyle.iGender == (int)eGender.MALE)
		{
			iStyle = (int)create.m_iHairM;
		}
		else if(sStyle.iGender == (int)eGender.FEMALE)
		{
			iStyle = (int)create.m_iHairF;
		}
		
		newEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
		newEvent[0] = 21;
		newEvent[1] = 1;
		newEvent[2] = (int)iStyle;
			
		cnEvent.SendEvent(newEvent);
			
		StringTableElement element = (StringTableElement)newEvent[0];
			
		guiCreation.strHairText = element.m_strName;

		// A repeated selection of the same value skips the rebuild.
		if(iStyle != sStyle.iHairStyle)
		{
			sStyle.iHairStyle = (sbyte)iStyle;
			
			if(sStyle.iGender == (int)eGender.MALE)
			{
				cnAvatarStatus playerInfo = avatarMale.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
				
				// Part 0 is used for hair. The sibling handlers use 3 for face, 4 for skin, 1 for
				// hair colour and 2 for eye colour, and each follows the same four-step rebuild.
				playerInfo.SetAvatarLookType(0, sStyle.iHairStyle, 1);	
				
				playerInfo.actorSkin.Generate();
				// Both stored values are set to -1 after Generate and before SetNewShape, the same
				// order every look handler here uses.
				playerInfo.actorSkin.oldHeight = -1f;
				playerInfo.actorSkin.oldShape = -1f;
				playerInfo.actorSkin.SetNewShape();
				

			}
			else if(sStyle.iGender == (int)eGender.FEMALE)
			{
				cnAvatarStatus playerInfo = avatarFemale.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
				
				playerInfo.SetAvatarLookType(0, sStyle.iHairStyle, 1);	
				
				playerInfo.actorSkin.Generate();
				playerInfo.actorSkin.oldHeight = -1f;
				playerInfo.actorSkin.oldShape = -1f;
				playerInfo.actorSkin.SetNewShape();
			}
		}
	}
	
	/// <summary>
	/// Same flow as HairStyleSelected, for faces: the row maps through table 30, the text comes
	/// from table 18, and the avatar is rebuilt only on a changed value.
	/// </summary>
	public void FaceStyleSelected(int iFace)
	{
		int iStyle = 0;
		cnEvent newEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
		newEvent[0] = 30;	
		newEvent[1] = 0;	
		newEvent[2] = iFace;	
			
		cnEvent.SendEvent(newEvent);
			
		CreationItemElement create = (CreationItemElement)newEvent[0];
		
		if(sStyle.iGender == (int)eGender.MALE)
		{
			iStyle = (int)create.m_iFaceM;
		}
		else if(sStyle.iGender == (int)eGender.FEMALE)
		{
			iStyle = (int)create.m_iFaceF;
		}

		newEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
		newEvent[0] = 18;
		newEvent[1] = 1;
		newEvent[2] = (int)iStyle;
			
		cnEvent.SendEvent(newEvent);
			
		StringTableElement element = (StringTableElement)newEvent[0];
			
		guiCreation.strFaceText = element.m_strName;
		
		if(iStyle != sStyle.iFaceStyle)
		{
			sStyle.iFaceStyle = (sbyte)iStyle;
			
			if(sStyle.iGender == (int)eGender.MALE)
			{
				cnAvatarStatus playerInfo = avatarMale.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
				
				playerInfo.SetAvatarLookType(3, sStyle.iFaceStyle, 1);	
				
				playerInfo.actorSkin.Generate();
				playerInfo.actorSkin.oldHeight = -1f;
				playerInfo.actorSkin.oldShape = -1f;
				playerInfo.actorSkin.SetNewShape();
			}
			else if(sStyle.iGender == (int)eGender.FEMALE)
			{
				cnAvatarStatus playerInfo = avatarFemale.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
				
				playerInfo.SetAvatarLookType(3, sStyle.iFaceStyle, 1);	
				
				playerInfo.actorSkin.Generate();
				playerInfo.actorSkin.oldHeight = -1f;
				playerInfo.actorSkin.oldShape = -1f;
				playerInfo.actorSkin.SetNewShape();
			}
		}
	}
	
	/// <summary>
	/// The GUI index is zero-based and sStyle is one-based, so index 0 stores 1. That matches
	/// RandomCharacter's range of 1 to 12, and an unchanged value skips the rebuild.
	/// </summary>
	public void SkinColorSelected(int iSkinColor)
	{
		if(iSkinColor+1 != sStyle.iSkinColor)
		{
			sStyle.iSkinColor = (sbyte)(iSkinColor+1);
			
			if(sStyle.iGender == (int)eGender.MALE)
			{
				cnAvatarStatus playerInfo = avatarMale.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
				
				playerInfo.SetAvatarLookType(4, sStyle.iSkinColor, 1);					
				
				playerInfo.actorSkin.Generate();
				playerInfo.actorSkin.oldHeight = -1f;
				playerInfo.actorSkin.oldShape = -1f;
				playerInfo.actorSkin.SetNewShape();
			}
			else if(sStyle.iGender == (int)eGender.FEMALE)
			{
				cnAvatarStatus playerInfo = avatarFemale.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
				
				playerInfo.SetAvatarLookType(4, sStyle.iSkinColor, 1);					
				
				playerInfo.actorSkin.Generate();
				playerInfo.actorSkin.oldHeight = -1f;
				playerInfo.actorSkin.oldShape = -1f;
				playerInfo.actorSkin.SetNewShape();
			}
		}
	}
	
	/// <summary>
	/// Same zero-based-to-one-based shift as skin: index 17 stores 18, the top of RandomCharacter's
	/// hair-colour range.
	/// </summary>
	public void HairColorSelected(int iHairColor)
	{
		if(iHairColor+1 != sStyle.iHairColor)
		{
			sStyle.iHairColor = (sbyte)(iHairColor+1);
			
			if(sStyle.iGender == (int)eGender.MALE)
			{
				cnAvatarStatus playerInfo = avatarMale.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
				
				playerInfo.SetAvatarLookType(1, sStyle.iHairColor, 1);	
				
				playerInfo.actorSkin.Generate();
				playerInfo.actorSkin.oldHeight = -1f;
				playerInfo.actorSkin.oldShape = -1f;
				playerInfo.actorSkin.SetNewShape();
				
			}
			else if(sStyle.iGender == (int)eGender.FEMALE)
			{
				cnAvatarStatus playerInfo = avatarFemale.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
				
				playerInfo.SetAvatarLookType(1, sStyle.iHairColor, 1);	
				
				playerInfo.actorSkin.Generate();
				playerInfo.actorSkin.oldHeight = -1f;
				playerInfo.actorSkin.oldShape = -1f;
				playerInfo.actorSkin.SetNewShape();
			}
		}
	}
	
	/// <summary>
	/// Same shift for eye colour: index 4 stores 5, the top of RandomCharacter's eye range.
	/// </summary>
	public void EyeColorSelected(int iEyeColor)
	{
		if(iEyeColor+1 != sStyle.iEyeColor)
		{
			sStyle.iEyeColor = (sbyte)(iEyeColor+1);
			
			if(sStyle.iGender == (int)eGender.MALE)
			{
				cnAvatarStatus playerInfo = avatarMale.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
				
				playerInfo.SetAvatarLookType(2, sStyle.iEyeColor, 1);									
				
				playerInfo.actorSkin.Generate();
				playerInfo.actorSkin.oldHeight = -1f;
				playerInfo.actorSkin.oldShape = -1f;
				playerInfo.actorSkin.SetNewShape();
			}
			else if(sStyle.iGender == (int)eGender.FEMALE)
			{
				cnAvatarStatus playerInfo = avatarFemale.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
				
				playerInfo.SetAvatarLookType(2, sStyle.iEyeColor, 1);											
				
				playerInfo.actorSkin.Generate();
				playerInfo.actorSkin.oldHeight = -1f;
				playerInfo.actorSkin.oldShape = -1f;
				playerInfo.actorSkin.SetNewShape();
			}
		}
	}
	
	/// <summary>
	/// Turns the visible avatar by -100 degrees per second around Y, scaled by smoothDeltaTime, so
	/// the speed holds steady across frame rates when called each frame.
	/// </summary>
	public void RotateRight()
	{
		if(sStyle.iGender == (int)eGender.MALE)
		{
            avatarMale.transform.Rotate(0, -(Time.smoothDeltaTime * 100), 0);
		}
		else if(sStyle.iGender == (int)eGender.FEMALE)
		{
            avatarFemale.transform.Rotate(0, -(Time.smoothDeltaTime * 100), 0);
		}
	}
	
	/// <summary>
	/// The mirror of RotateRight: it turns at +100 degrees per second around Y.
	/// </summary>
	public void RotateLeft()
	{
		if(sStyle.iGender == (int)eGender.MALE)
		{
            avatarMale.transform.Rotate(0, (Time.smoothDeltaTime * 100), 0);
		}
		else if(sStyle.iGender == (int)eGender.FEMALE)
		{
            avatarFemale.transform.Rotate(0, (Time.smoothDeltaTime * 100), 0);
		}
	}
}
