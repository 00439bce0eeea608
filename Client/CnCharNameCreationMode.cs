/*
 * Runs the character-naming step against the login server and carries on through character select
 * and shard select to entering the front-end server. ReceiveEvent dispatches each incoming event
 * to InitMode, ReceivePacket, FinalNameCheck or SubmitName through arrayCallFunc, which Awake
 * fills. InitMode has to run before the others, because it captures the GUI components, the slot
 * number, the name-check flag and the PC UID that they read later. SubmitName and SubmitName2
 * check a name locally and then hand it to FinalNameCheck, which sends a check request.
 * ReceivePacket answers each login-server reply either by sending the next request or by showing a
 * message box. TempNameOk and ShardSelectFail are the handlers whose names are passed as strings
 * to SendSystemMessageBox.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public class CnCharNameCreationMode : MonoBehaviour
{
	/// <summary>
	/// Each value below Max is the index of its handler in arrayCallFunc, so Max (4) equals that
	/// array's length.
	/// </summary>
	public enum FuncType
	{
	    InitMode = 0,
	    ReceivePacket,
	    FinalNameCheck,
	    SubmitName,
	    Max,
	}
	/// <summary>
	/// InitMode, ReceivePacket, FinalNameCheck and SubmitName all share this signature, so one
	/// array can hold all four.
	/// </summary>
	public delegate void ManagerFunc(cnEvent myevent);

	/// <summary>
	/// Message-table code shown when a submitted name is rejected locally by CheckNameList or the
	/// slang check.
	/// </summary>
	private const int MSG_NAME_NOT_ALLOWED = 192;
	/// <summary>
	/// Shown for shard-select error code 1.
	/// </summary>
	private const int MSG_SHARD_CONNECTION_ERROR = 194;

	public CnGuiNameCreation guiNameCreation;
	public CnGuiSubmitName guiSubmitName;
	/// <summary>
	/// The first and last name the server echoed in its check-success reply, or the names accepted
	/// directly in random-name mode.
	/// </summary>
	public string strFinalFirstName;
	public string strFinalLastName;
	/// <summary>
	/// List indexes taken from FinalNameCheck's event and copied into the save and change-name
	/// packets; SubmitName and SubmitName2 always pass zeros.
	/// </summary>
	public int iFinalFirstNameIndex;
	public int iFinalMiddleNameIndex;
	public int iFinalLastNameIndex;

	private GameObject gManager;

	/// <summary>
	/// Set by InitMode from the event's slots 0 to 2. A flag value of 2 switches the check-success
	/// and TempNameOk paths to the change-name and character-select flow.
	/// </summary>
	public int iSlotNum;
	public int iNameCheckFlag;
	public long iPCUID;

	public SlangChecker schecker;
	public bool bFail;

	/// <summary>
	/// Holds the last save-success reply while its message box is open, so TempNameOk can forward
	/// it later.
	/// </summary>
	sP_LS2CL_REP_SAVE_CHAR_NAME_SUCC	temp = new sP_LS2CL_REP_SAVE_CHAR_NAME_SUCC();
	/// <summary>
	/// Handler table indexed by FuncType; it stays empty until Awake runs.
	/// </summary>
	private CnCharNameCreationMode.ManagerFunc[] arrayCallFunc;

	public CnCharNameCreationMode()
	{
		temp = temp;
		// Four slots, one per FuncType value below Max.
		arrayCallFunc = new CnCharNameCreationMode.ManagerFunc[4];
	}

	private void Awake()
	{
		// Each slot is filled by its FuncType number, so the order of these assignments has no
		// effect on dispatch.
		arrayCallFunc[2] = new CnCharNameCreationMode.ManagerFunc(FinalNameCheck);
		arrayCallFunc[1] = new CnCharNameCreationMode.ManagerFunc(ReceivePacket);
		arrayCallFunc[0] = new CnCharNameCreationMode.ManagerFunc(InitMode);
		arrayCallFunc[3] = new CnCharNameCreationMode.ManagerFunc(SubmitName);
	}

	public void ReceiveEvent(cnEvent myevent)
	{
		// ElementFuncNumber indexes the table directly; a value outside 0 to 3 throws
		// IndexOutOfRangeException, and a call made before Awake hits a null delegate.
		arrayCallFunc[myevent.ElementFuncNumber](myevent);
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// Reads the socket packet from slot 0 of the event and branches on its type. Most branches set
	/// iReturn to 1, but the change-name, character-select-fail and shard-select-fail branches do
	/// not, and the save-success branch does so only when bGenerate is true. Packet types not
	/// listed here reach default and leave the event untouched.
	/// </summary>
	public void ReceivePacket( cnEvent myEvent )
	{
		csSocketData packet = (csSocketData)myEvent[0];

		if(packet!=null)
		{
			switch( packet.GetPacketType() )
			{
				case (int)csDefines.P_LS2CL_REP_CHECK_CHAR_NAME_SUCC:
					{
					    Logger.Log("P_LS2CL_REP_CHECK_CHAR_NAME_SUCC");
						sP_LS2CL_REP_CHECK_CHAR_NAME_SUCC packetRecv = packet.GetStructT<sP_LS2CL_REP_CHECK_CHAR_NAME_SUCC>(0);

						// The names stored here are the ones the server returned, and those names,
						// not the typed ones, go into the save or change request below.
						strFinalFirstName = packetRecv.szFirstName;
						strFinalLastName = packetRecv.szLastName;
						Logger.Log("sP_CL2LS_REQ_CHECK_CHAR_NAME " + strFinalFirstName + " " + strFinalLastName);
						// In random-name mode a successful check only confirms the candidate to
						// the GUI, and nothing is saved.
						if(guiNameCreation.bRandomName == true)
						{
							guiNameCreation.RandomNameSucc();
						}
						else
						{
							cnEvent eventMove = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);
							// A flag of 2 renames an existing character, so iPCUID and the slot
							// identify it; this test comes before bCheckOnly, so the rename is
							// sent even when check-only is set.
							if(iNameCheckFlag == 2)	// name change
							{
								sP_CL2LS_REQ_CHANGE_CHAR_NAME packet2Move = new sP_CL2LS_REQ_CHANGE_CHAR_NAME();
								packet2Move.iPCUID = iPCUID;
								packet2Move.iSlotNum = (sbyte)iSlotNum;
								packet2Move.iFNCode = iFinalFirstNameIndex;
								packet2Move.iLNCode = iFinalLastNameIndex;
								packet2Move.iMNCode = iFinalMiddleNameIndex;
								packet2Move.szFirstName = packetRecv.szFirstName;
								packet2Move.szLastName = packetRecv.szLastName;

							    csSocketData send = new csSocketData();
								send.InitPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_CHANGE_CHAR_NAME)), (uint)csDefines.P_CL2LS_REQ_CHANGE_CHAR_NAME);
								send.SetStruct(packet2Move, 0);
								eventMove[0] = send;
								cnEvent.SendEvent(eventMove);
								Logger.Log("sP_CL2LS_REQ_CHANGE_CHAR_NAME");
							}
							else if(guiNameCreation.bCheckOnly == true)
							{
								guiNameCreation.bCheckSucc = true;
								guiNameCreation.bGUIEnabled = true;
								guiNameCreation.bCheckOnly = false;
								cnSystemMessageManager.SendSystemMessageBox(this.gameObject, (int)cnMessageCodeTable.Code.eSTR_SV_GOOD_NAME);
							}
							else	// nomal
							{
								// The default path saves the name for a new character in iSlotNum;
								// the slot is narrowed to sbyte.
								sP_CL2LS_REQ_SAVE_CHAR_NAME packet2Move = new sP_CL2LS_REQ_SAVE_CHAR_NAME();
								packet2Move.iFNCode = iFinalFirstNameIndex;
								packet2Move.iLNCode = iFinalLastNameIndex;
								packet2Move.iMNCode = iFinalMiddleNameIndex;
								packet2Move.szFirstName = packetRecv.szFirstName;
								packet2Move.szLastName = packetRecv.szLastName;
								packet2Move.iGender = 1;
								packet2Move.iSlotNum =(sbyte)iSlotNum;

							    csSocketData send = new csSocketData();
								send.InitPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_SAVE_CHAR_NAME)), (uint)csDefines.P_CL2LS_REQ_SAVE_CHAR_NAME);
								send.SetStruct(packet2Move, 0);
								eventMove[0] = send;
								cnEvent.SendEvent(eventMove);
								Logger.Log("sP_CL2LS_REQ_SAVE_CHAR_NAME");
							}
						}
				    }
					myEvent.iReturn = 1;
					break;

				case (int)csDefines.P_LS2CL_REP_CHECK_CHAR_NAME_FAIL:
				    // In random-name mode a rejected candidate triggers MakeRandomName instead of
				    // an error message, and the GUI is not re-enabled here.
				    if(guiNameCreation.bRandomName == true)
				    {
						guiNameCreation.MakeRandomName();
				    }
				    else
				    {
						sP_LS2CL_REP_CHECK_CHAR_NAME_FAIL packetRecv = packet.GetStructT<sP_LS2CL_REP_CHECK_CHAR_NAME_FAIL>(0);
					    string sTemp = string.Format("sP_LS2CL_REP_CHECK_CHAR_NAME_FAIL : {0}", packetRecv.iErrorCode);
					    Logger.Log(sTemp);
					    guiNameCreation.bGUIEnabled = true;
						// Codes 1, 4 and 5 map to specific messages, and any other code is shown
						// as generic text; for example, code 3 shows "Name check error. (3)".
						if(packetRecv.iErrorCode == 1)
					    {
						    cnSystemMessageManager.SendSystemMessageBox(this.gameObject, (int)cnMessageCodeTable.Code.eSTR_SV_BAD_FIRST_NAME);
					    }
					    else if(packetRecv.iErrorCode == 4)
					    {
						    cnSystemMessageManager.SendSystemMessageBox(this.gameObject, (int)cnMessageCodeTable.Code.eSTR_SV_CANT_USE_SPECIAL_LETTER);
					    }
					    else if(packetRecv.iErrorCode == 5)
					    {
						    cnSystemMessageManager.SendSystemMessageBox(this.gameObject, (int)cnMessageCodeTable.Code.eSTR_SV_NUMBER_OVER);
					    }
						else
						{
						    cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_FaileOk, this.gameObject, "", "", "Name check error. (" + packetRecv.iErrorCode + ")");
						}
				    }
				    myEvent.iReturn = 1;
				    break;

				case (int)csDefines.P_LS2CL_REP_SAVE_CHAR_NAME_SUCC:
					{
						sP_LS2CL_REP_SAVE_CHAR_NAME_SUCC packetRecv = packet.GetStructT<sP_LS2CL_REP_SAVE_CHAR_NAME_SUCC>(0);
						// With bGenerate false, the reply is kept in temp and a message box naming
						// TempNameOk is shown, so the mode switch waits for that handler. With
						// bGenerate true, the mode switch happens here at once.
						if(guiNameCreation.bGenerate == false)
						{
					        cnSystemMessageManager.SendSystemMessageBox(this.gameObject, (int)cnMessageCodeTable.Code.eSTR_MSG_CHANGE_CHAR_NAME_SUCC, "TempNameOk", "", "Player " + packetRecv.iPC_UID);
					        temp = packetRecv;
						}
						else
						{
							// These are the same two events TempNameOk sends, in the same order:
							// first create game mode 3, then pass the reply to the element.
							cnEvent eventMove = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
							eventMove[0] = 3;
							myEvent.iReturn = 1;
							cnEvent.SendEvent(eventMove);
					
							eventMove = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 1);
							eventMove[0] = packetRecv;
							// This branch runs only when bGenerate is true, so the value sent here
							// is always true.
							eventMove[1] = guiNameCreation.bGenerate;
							eventMove[2] = true;	// create
							cnEvent.SendEvent(eventMove);						
						}


					    Logger.Log("P_LS2CL_REP_SAVE_CHAR_NAME_SUCC");
					}
				    break;

				case (int)csDefines.P_LS2CL_REP_SAVE_CHAR_NAME_FAIL:
					{
						sP_LS2CL_REP_SAVE_CHAR_NAME_FAIL packetRecv = packet.GetStructT<sP_LS2CL_REP_SAVE_CHAR_NAME_FAIL>(0);
					    guiNameCreation.bGUIEnabled = true;
					    // Only save error code 2 has its own message; every other code falls back
					    // to the generic text, and the GUI is re-enabled either way.
					    if(packetRecv.iErrorCode == 2)
					    {
						    cnSystemMessageManager.SendSystemMessageBox(this.gameObject, (int)cnMessageCodeTable.Code.eSTR_SV_BAD_FIRST_NAME);
					    }
						else
						{
						    cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_FaileOk, this.gameObject, "", "", "Name check error. (" + packetRecv.iErrorCode + ")");
						}
					    
					    string sTemp = string.Format("sP_LS2CL_REP_SAVE_CHAR_NAME_FAIL : {0}", packetRecv.iErrorCode);
					    Logger.Log(sTemp);
					}
				    myEvent.iReturn = 1;
				    break;

				case (int)csDefines.P_LS2CL_REP_CHANGE_CHAR_NAME_SUCC:
					{
						sP_LS2CL_REP_CHANGE_CHAR_NAME_SUCC packetRecv = packet.GetStructT<sP_LS2CL_REP_CHANGE_CHAR_NAME_SUCC>(0);
						// With bGenerate false, the success box names TempNameOk, which sends the
						// character-select request when the flag is 2. With bGenerate true, that
						// request is sent here directly.
						if(guiNameCreation.bGenerate == false)
						{
						    cnSystemMessageManager.SendSystemMessageBox(this.gameObject, (int)cnMessageCodeTable.Code.eSTR_MSG_CHANGE_CHAR_NAME_SUCC, "TempNameOk");
						}
						else
						{
							cnEvent eventMove = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);
					        sP_CL2LS_REQ_CHAR_SELECT packet2Move = new sP_CL2LS_REQ_CHAR_SELECT();
					        packet2Move.iPC_UID = iPCUID;

						    csSocketData send = new csSocketData();
					        send.InitPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_CHAR_SELECT)), (uint)csDefines.P_CL2LS_REQ_CHAR_SELECT);
						    send.SetStruct(packet2Move, 0);
						    eventMove[0] = send;
					        cnEvent.SendEvent(eventMove);
						    Logger.Log("sP_CL2LS_REQ_CHAR_SELECT");
						}
						
					    Logger.Log("sP_LS2CL_REP_CHANGE_CHAR_NAME_SUCC");
					}
					break;

				case (int)csDefines.P_LS2CL_REP_CHANGE_CHAR_NAME_FAIL:
					{
						sP_LS2CL_REP_CHANGE_CHAR_NAME_FAIL packetRecv = packet.GetStructT<sP_LS2CL_REP_CHANGE_CHAR_NAME_FAIL>(0);
					    Logger.Log("P_LS2CL_REP_CHANGE_CHAR_NAME_FAIL " + packetRecv.iErrorCode);
						// A failed rename is only logged and re-enables the GUI; no message box is
						// shown.
						guiNameCreation.bGUIEnabled = true;
					}
				    break;

			    case (int)csDefines.P_LS2CL_REP_CHAR_SELECT_SUCC:
					{
					    Logger.Log("P_LS2CL_REP_CHAR_SELECT_SUCC");

						// Stays 0 when the locale is neither chinese nor RU, and shard 0 is then
						// requested.
						int ShardNumber = 0;
						cnEvent eventget_shard;
					    
						if(localized.local == eLocal.chinese)
						{
						    // The reply comes back in slot 0 of the same event, so the shard
						    // number is read back from it after SendEvent.
						    eventget_shard = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 10);
						    eventget_shard[0] = 1;
							cnEvent.SendEvent(eventget_shard);
						    
						    ShardNumber = (int)eventget_shard[0];
						 }
						else if(localized.local == eLocal.RU)
						{
						    eventget_shard = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 2);
							eventget_shard[0] = (int)eGameMode.ServerSelection;//START SERVER NUMBER
							cnEvent.SendEvent(eventget_shard);
							
							ShardNumber = (int)eventget_shard[0];
						}
	            	
						sP_CL2LS_REQ_SHARD_SELECT packetResponse = new sP_CL2LS_REQ_SHARD_SELECT();
						// Narrowed to sbyte, so a value above 127 wraps to a negative number; for
						// example, 200 becomes -56.
						packetResponse.ShardNum = (sbyte)ShardNumber;

						cnEvent eventMove = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);

					    csSocketData send = new csSocketData();
						send.InitPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_SHARD_SELECT)), (uint)csDefines.P_CL2LS_REQ_SHARD_SELECT);
						send.SetStruct(packetResponse, 0);
						eventMove[0] = send;
					    cnEvent.SendEvent(eventMove);
	            
						myEvent.iReturn = 1;
						guiNameCreation.bGUIEnabled = true;
					}
				    break;

				case (int)csDefines.P_LS2CL_REP_CHAR_SELECT_FAIL:
					{
						sP_LS2CL_REP_CHAR_SELECT_FAIL packetRecv = packet.GetStructT<sP_LS2CL_REP_CHAR_SELECT_FAIL>(0);
					    Logger.Log("P_LS2CL_REP_CHAR_SELECT_FAIL" + packetRecv.iErrorCode);
					    guiNameCreation.bGUIEnabled = true;
					}
				    break;

                case (int)csDefines.P_LS2CL_REP_SHARD_SELECT_SUCC:
                    {
						Logger.Log("sP_LS2CL_REP_SHARD_SELECT_SUCC");
						sP_LS2CL_REP_SHARD_SELECT_SUCC packetRecv = packet.GetStructT<sP_LS2CL_REP_SHARD_SELECT_SUCC>(0);

						// The key is stored with the main frame and also sent in the PC-enter
						// request below.
						Int64 serialkey = packetRecv.iEnterSerialKey;
			        
						cnEvent eventMove = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SET_SERIALKEY);
						eventMove[0] = serialkey;
						cnEvent.SendEvent(eventMove);

						eventMove = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.GET_SERVERPORTNUM);
						cnEvent.SendEvent(eventMove);
						// The local port offset read from the main frame is added to the server's
						// port; for example, a reply port of 5000 with an offset of 2 connects to
						// 5002.
						int port = (int)eventMove[0];

						eventMove = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.Connect);
						
						System.Text.Encoding u8encode = System.Text.Encoding.Default;
						
						// The address bytes are decoded with the platform's default encoding.
						String serverIP = u8encode.GetString(packetRecv.g_FE_ServerIP);
						eventMove[0] = serverIP;
						eventMove[1] = (int)(packetRecv.g_FE_ServerPort + port);

						cnEvent.SendEvent(eventMove);
			        
				        // The PC-enter request is sent only when Connect leaves iReturn at 0.
				        if(eventMove.iReturn == 0)
						{
							eventMove = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.GET_ID);	// get id
							cnEvent.SendEvent(eventMove);
							String szID = (string)eventMove[0];

							sP_CL2FE_REQ_PC_ENTER packetResponse = new sP_CL2FE_REQ_PC_ENTER();
							packetResponse.szID = szID;
							packetResponse.iEnterSerialKey = serialkey;

							eventMove = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);
							csSocketData send = new csSocketData();
							send.InitPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_ENTER)), (uint)csDefines.P_CL2FE_REQ_PC_ENTER);
							send.SetStruct( packetResponse, 0);
							eventMove[0] = send;
							cnEvent.SendEvent( eventMove);
							Logger.Log( "P_CL2FE_REQ_PC_ENTER");
						}
						myEvent.iReturn = 1;
					}
				    break;

				case (int)csDefines.P_LS2CL_REP_SHARD_SELECT_FAIL:
					{
						sP_LS2CL_REP_SHARD_SELECT_FAIL packetRecv = packet.GetStructT<sP_LS2CL_REP_SHARD_SELECT_FAIL>(0);
						String sTemp = string.Format("sP_LS2CL_REP_SHARD_SELECT_FAIL : {0}", packetRecv.iErrorCode);
						Logger.Log(sTemp);

						// Codes 0, 1 and 2 each show a message naming ShardSelectFail as the
						// handler; any other code is only logged.
						switch(packetRecv.iErrorCode)
						{
							case 0:		// Select shard Number error
								Logger.Log("" + packetRecv.iErrorCode + " Enter fail: Shard number error");
								cnSystemMessageManager.SendSystemMessageBox(this.gameObject, (int)cnMessageCodeTable.Code.eSTR_SV_INVALID_SHARD_NUMBER, "ShardSelectFail");
								break;

							case 1:		// Local Master DB connection error
								Logger.Log("" + packetRecv.iErrorCode + " Enter fail: Shard connection error");
								cnSystemMessageManager.SendSystemMessageBox(this.gameObject, MSG_SHARD_CONNECTION_ERROR, "ShardSelectFail");
								break;

							case 2:		// User Select Shard Info error
								Logger.Log("" + packetRecv.iErrorCode + " Enter fail: Selected character error");
								cnSystemMessageManager.SendSystemMessageBox(this.gameObject, (int)cnMessageCodeTable.Code.eSTR_SV_FAIL_TO_UPDATE_SELECTED_SHARD, "ShardSelectFail");
								break;
						}
					}
				    break;

				case (int)csDefines.P_FE2CL_REP_PC_ENTER_SUCC:
					{
						Logger.Log("P_FE2CL_REP_PC_ENTER_SUCC NameCreationMode");

					    // Game mode 6 is created before the reply is forwarded to its element.
					    cnEvent eventMove2 = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
					    eventMove2[0] = 6;
					    cnEvent.SendEvent(eventMove2);
					    
					    sP_FE2CL_REP_PC_ENTER_SUCC packetRecv = packet.GetStructT<sP_FE2CL_REP_PC_ENTER_SUCC>(0);
					    
					    eventMove2 = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 4);
					    eventMove2[0] = packetRecv;
					    cnEvent.SendEvent(eventMove2);
					    
					    // Stores the server time next to the client time taken at the same point,
					    // so later code can relate the two clocks.
					    GameFrame.uiServerTime = packetRecv.uiSvrTime;
					    GameFrame.uiClientTime = GameFrame.ClientTime;

					    guiNameCreation.bGUIEnabled = true;
				    }
				    myEvent.iReturn = 1;
				    break;

				default:
				    break;
			}
		}
	}

	/// <summary>
	/// Expects the first name, the last name and three list indexes in event slots 0 to 4. The
	/// indexes are stored before any branch, so the save packet later uses them even on the RU
	/// path, which sends zeros in the check request. Locales other than chinese and RU send nothing
	/// unless random-name mode is on.
	/// </summary>
	public void FinalNameCheck( cnEvent myEvent )
	{
		string strFirst = (string)myEvent[0];
		string strLast = (string)myEvent[1];

		iFinalFirstNameIndex = (int)myEvent[2];
		iFinalMiddleNameIndex = (int)myEvent[3];
		iFinalLastNameIndex = (int)myEvent[4];

		// Random-name candidates are accepted locally, without a server check.
		if(guiNameCreation.bRandomName == true)
		{
			strFinalFirstName = strFirst;
			strFinalLastName = strLast;
			guiNameCreation.RandomNameSucc();
		}
		else if(localized.local == eLocal.chinese)
		{
			// Both parts must be non-empty; otherwise nothing is sent and the GUI state is left as
			// it is.
			if(strFirst.Length > 0 && strLast.Length > 0)
			{
				// The GUI is disabled while the reply is awaited, and the reply branches in
				// ReceivePacket re-enable it.
				guiNameCreation.bGUIEnabled = false;
				
				cnEvent eventMove = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);
		        sP_CL2LS_REQ_CHECK_CHAR_NAME packetResponse = new sP_CL2LS_REQ_CHECK_CHAR_NAME();
			    packetResponse.iFNCode = iFinalFirstNameIndex;
				packetResponse.iLNCode = iFinalLastNameIndex;
				packetResponse.iMNCode = iFinalMiddleNameIndex;
				packetResponse.szFirstName = strFirst;
				packetResponse.szLastName = strLast;

				csSocketData send = new csSocketData();
				send.InitPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_CHECK_CHAR_NAME)), (uint)csDefines.P_CL2LS_REQ_CHECK_CHAR_NAME);
				send.SetStruct(packetResponse, 0);
				eventMove[0] = send;
				cnEvent.SendEvent(eventMove);
			}
		}
		else if(localized.local == eLocal.RU)
		{
			// The RU path sends only the last name, with an empty first name and zero codes, and
			// it does not check for an empty string.
			guiNameCreation.bGUIEnabled = false;
			
		    cnEvent eventMove = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);
		    sP_CL2LS_REQ_CHECK_CHAR_NAME packetResponse = new sP_CL2LS_REQ_CHECK_CHAR_NAME();
			packetResponse.iFNCode = 0;
			packetResponse.iLNCode = 0;
			packetResponse.iMNCode = 0;
			packetResponse.szFirstName = "";
			packetResponse.szLastName = strLast;

			csSocketData send = new csSocketData();
			send.InitPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_CHECK_CHAR_NAME)), (uint)csDefines.P_CL2LS_REQ_CHECK_CHAR_NAME);
			send.SetStruct(packetResponse, 0);
			eventMove[0] = send;
			Logger.Log( "sP_CL2LS_REQ_CHECK_CHAR_NAME " + strFirst + " " + strLast + " " + packetResponse.iFNCode + " " + packetResponse.iMNCode + " " + packetResponse.iLNCode);
			cnEvent.SendEvent(eventMove);
		}
	}

	/// <summary>
	/// Must run before the other handlers. The casts need the exact boxed types, int, int and
	/// Int64, in slots 0 to 2; any other type throws InvalidCastException.
	/// </summary>
	public void InitMode( cnEvent myEvent )
	{
	    Logger.Log("NameCreationMode InitMode");
		guiNameCreation = GetComponent(typeof(CnGuiNameCreation)) as CnGuiNameCreation;
		guiNameCreation.LoadAssets();
		guiSubmitName = GetComponent(typeof(CnGuiSubmitName)) as CnGuiSubmitName;

		// FindGameObjectWithTag returns null when no object has the tag, and the GetComponent call
		// on the next line would then throw.
		gManager = GameObject.FindGameObjectWithTag("GlobalManager");
		schecker = gManager.GetComponent("SlangChecker") as SlangChecker;

		strFinalFirstName = "";
		strFinalLastName = "";

		iSlotNum = (int)myEvent[0];
		iNameCheckFlag = (int)myEvent[1];
		iPCUID = (Int64)myEvent[2];

		// The mode starts on the name-creation GUI with the submit window hidden.
		guiSubmitName.enabled = false;
		guiNameCreation.bGUIEnabled = true;

		SoundUtil.PlayLoopSound("CC Sound/CharacterCreation_Loop.mp3");
	}

	public void EnableSubmitNameWindow(bool bEnable)
	{
		// Switches which of the two GUIs is enabled, so exactly one of them is active after the
		// call.
		guiSubmitName.enabled = bEnable;
		guiNameCreation.enabled = !bEnable;
	}

	/// <summary>
	/// Takes the first and last name from slots 0 and 1. It forwards them to FinalNameCheck with
	/// zero indexes only when CheckNameList accepts them.
	/// </summary>
	public void SubmitName(cnEvent myEvent)
	{
		string strFirst = (string)myEvent[0];
		string strLast = (string)myEvent[1];
				
		bFail = false;
		
		// Not recommended name
		if(bFail == true)
		{
			Logger.Log("Name cannot be used");
			cnSystemMessageManager.SendSystemMessageBox(this.gameObject, MSG_NAME_NOT_ALLOWED);
		}
		else if(CheckNameList(strFirst, strLast))
		{
			cnEvent eventMove = new cnEvent();
			eventMove[0] = strFirst;
			eventMove[1] = strLast;
			// Typed names have no list indexes, so all three are 0.
			eventMove[2] = 0;
			eventMove[3] = 0;
			eventMove[4] = 0;

			FinalNameCheck(eventMove);
		}
		else
		{
			cnSystemMessageManager.SendSystemMessageBox(this.gameObject, MSG_NAME_NOT_ALLOWED);
		}
	}

	/// <summary>
	/// Takes only a last name from slot 0 and forwards it with an empty first name. Under the
	/// chinese locale, FinalNameCheck therefore sends nothing.
	/// </summary>
	public void SubmitName2(cnEvent myEvent)
	{
		string strLast = (string)myEvent[0];
				
		bFail = false;

		// Unity's bool conversion makes a missing or destroyed SlangChecker skip the slang check
		// instead of failing it.
		if(schecker && schecker.NameCheck(strLast) == false)
		{
	        Logger.Log("Firstname Slangcheck failed!");
			bFail = true;
		}

		// Not recommended name
		if(bFail == true)
		{
			Logger.Log("Name cannot be used");
			cnSystemMessageManager.SendSystemMessageBox(this.gameObject, MSG_NAME_NOT_ALLOWED);
		}
		else
		{
			cnEvent eventMove = new cnEvent();
			eventMove[0] = "";
			eventMove[1] = strLast;
			eventMove[2] = 0;
			eventMove[3] = 0;
			eventMove[4] = 0;

			FinalNameCheck(eventMove);
		}
	}
	
	/// <summary>
	/// Returns false when strFirst matches a first-name entry and strLast is a middle-name entry
	/// immediately followed by a last-name entry. Matching is case-insensitive after ToLower, and
	/// only entries from index 1 on are compared. For example, with first-name entry "Ann", middle
	/// "Ro" and last "Sa", the names "ann" and "ROSA" return false.
	/// </summary>
	public bool CheckNameList( string strFirst, string strLast )
	{
		string[] arrFirstName = null;
		string[] arrMiddleName = null;
		string[] arrLastname = null;
		arrFirstName = guiNameCreation.arrFirstName;
		arrMiddleName = guiNameCreation.arrMiddleName;
		arrLastname = guiNameCreation.arrLastName;

		string strFirstTemp;
		string strFirstTemp2;
		string strLastTemp;
		string strLastTemp2;
		string strLowerFirst = strFirst.ToLower();
		string strLowerLast = strLast.ToLower();

		for(int i=1; i<arrFirstName.Length; i++)
		{
			strFirstTemp = arrFirstName[i];
			strFirstTemp2 = strFirstTemp.ToLower();
			
			if(string.Compare(strLowerFirst, strFirstTemp2) == 0)
			{
				for(int j=1; j<arrMiddleName.Length; j++)
				{
					strLastTemp = arrMiddleName[j];
					strLastTemp2 = strLastTemp.ToLower();
					// A middle entry longer than the typed last name cannot be its prefix, and
					// this guard keeps Substring from throwing.
					if(strLastTemp2.Length <= strLowerLast.Length)
					{
						string strTemp = strLowerLast.Substring(0, strLastTemp2.Length);
						
						if(string.Compare(strTemp, strLastTemp2) == 0)
						{
							for(int k=1; k<arrLastname.Length;k++)
							{
								string strTemp2 = arrLastname[k];
								string strTemp3 = strTemp2.ToLower();
							
								// The suffix starts right after the prefix ends. For
								// example, with prefix "ab" and name "abc", the suffix is "c".
								string strTemp4 = strLowerLast.Substring(strLastTemp2.Length);
								if(string.Compare(strTemp4, strTemp3) == 0)
								{
									return false;
								}
							}
						}
					}
				}
			}
		}

		// Also reached when any of the lists has fewer than two entries, since no comparison then
		// takes place.
		return true;
	}

	/// <summary>
	/// Leaves naming by creating game mode 2, notifying its element and stopping the UI-mode sound.
	/// </summary>
	public void ExitNameCreation()
	{
		cnEvent eventMove = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
		eventMove[0] = 2;
		cnEvent.SendEvent(eventMove);
		
		eventMove = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 2);
		cnEvent.SendEvent(eventMove);

		SoundUtil.StopUIModeSound();
	}

	/// <summary>
	/// Handler named by the save-success and change-success message boxes. With flag 2 it requests
	/// character select; otherwise it forwards the reply stored in temp. If no save reply has
	/// arrived yet, temp still holds the default struct from its field initializer.
	/// </summary>
	public void TempNameOk()
	{
		if(iNameCheckFlag == 2)	// Change name
		{
			cnEvent eventMove = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);
	        sP_CL2LS_REQ_CHAR_SELECT packet2Move = new sP_CL2LS_REQ_CHAR_SELECT();
	        packet2Move.iPC_UID = iPCUID;

		    csSocketData send = new csSocketData();
	        send.InitPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_CHAR_SELECT)), (uint)csDefines.P_CL2LS_REQ_CHAR_SELECT);
		    send.SetStruct(packet2Move, 0);
		    eventMove[0] = send;
	        cnEvent.SendEvent(eventMove);
		    Logger.Log("sP_CL2LS_REQ_CHAR_SELECT");
		}
		else
		{
		    cnEvent eventMove = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
		    eventMove[0] = 3;
		    cnEvent.SendEvent(eventMove);
	
		    eventMove = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 1);
		    eventMove[0] = temp;
		    eventMove[1] = guiNameCreation.bGenerate;
		    eventMove[2] = true;	// create
		    cnEvent.SendEvent(eventMove);						
		}
	}

	/// <summary>
	/// Handler named by the shard-select-fail messages; it first asks the network manager to
	/// disconnect.
	/// </summary>
	void ShardSelectFail()
	{
		cnEvent eventMove = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.Disconnect);
		cnEvent.SendEvent(eventMove);

		// The mode switch and exit steps run only when Disconnect leaves iReturn at 0.
		if(eventMove.iReturn == 0)
		{
		    eventMove = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
		    eventMove[0] = 1;
		    cnEvent.SendEvent(eventMove);
	
		    eventMove = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 8);
		    cnEvent.SendEvent(eventMove);

		    // Requesting exit - end page
			if (Application.isEditor == false)
			{
				cnSystemMessageManager.SetFocusOUt(true);

				cnEvent evt = new cnEvent((int)cnEvent.ManagerType.MainWorld, (int)WorldDataContainer.FuncType.ResetMusic);
				cnEvent.SendEvent(evt);
				
				WorldDataContainer.SkipUpdate(true);
				GameFrame.bSaveResolution = false;

				// Calls the page's "HomePage" script function and passes this object.
				Application.ExternalCall("HomePage", gameObject);
			}
		}
	}
}
