/*
 * ReceivePacket turns each network packet into client state. It takes the csSocketData from the
 * event's first value and switches on its packet type. For each type it reads the fixed struct at
 * offset 0, then any trailing records at the header size plus the index times the record size. The
 * results go to the player, NPC, bus and shiny containers, to other managers through
 * cnEvent.SendEvent, or to the active mode through ReceivePacketToMode, and many cases use more
 * than one of these. It shares state with the mode code of the same class: mystatus, myowstatus,
 * myuser, mymove, CurrentMode and iCurMode, plus the time baselines set on enter success, which
 * SyncEpElement needs before any movement packet is handled.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public partial class GameFrame : MonoBehaviour
{
	/// <summary>
	/// Each case handles one packet type and ends with break, except two early returns when an NPC
	/// lookup fails. Types with no case of their own reach the default branch, which hands the
	/// event to the active mode.
	/// </summary>
	private void ReceivePacket(cnEvent myEvent)
    {
        // A null event returns before anything is read, so the mode gets nothing either.
        if (myEvent == null)
            return;

        // The first value must hold a csSocketData; any other type throws on this cast. A null
        // socket object returns quietly.
        csSocketData sSocketData = (csSocketData)myEvent[0];
        if (sSocketData == null)
            return;
		
        // GetPacketType yields a uint, so every case label casts its csDefines constant to uint
        // for the comparison.
        switch (sSocketData.GetPacketType())
        {
			
            // The front-end and login servers each have a duplicate-login packet, and both show
            // the same box. The box is given this object and the name DuplicateOut, which matches
            // the method that resets the connection only while the game screen is current or
            // linked.
            case (uint)csDefines.P_FE2CL_REP_PC_EXIT_DUPLICATE:
            case (uint)csDefines.P_LS2CL_REP_PC_EXIT_DUPLICATE:
			{
				// The text is a literal here, not a message-table code as in the exit cases
				// further down.
				cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok,
                                                            this.gameObject, "DuplicateOut", "", "This account has been logged in from another location. This connection has been ended.");
                break;
			}
			// The login server's live check is answered with a fixed zero. The front-end live
			// check further down copies the server's value back instead.
			case (uint)csDefines.P_LS2CL_REQ_LIVE_CHECK:
			{
				// The reply struct is filled field by field and sent with its marshalled size, so
				// the size always matches the struct type passed.
				sP_CL2LS_REP_LIVE_CHECK pkt = new sP_CL2LS_REP_LIVE_CHECK();
				
				pkt.iTempValue = 0;
				
				// SendPacket takes the marshalled byte size, the packet id and the struct. Every
				// outgoing request in this method is sent in this form.
				cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2LS_REP_LIVE_CHECK)), 
	            				 (uint)csDefines.P_CL2LS_REP_LIVE_CHECK, pkt);
				break;
			}
            // Enter success is the first in-world packet. It sets the socket key, the ready flags,
            // the buddy cooldown and the time baselines that later handlers read.
            case (uint)csDefines.P_FE2CL_REP_PC_ENTER_SUCC:
            {
				Logger.Log(" check pcenter succ");
				// GetStructT<T>(offset) reads a struct from the payload; offset 0 is the fixed
				// part of the packet.
				sP_FE2CL_REP_PC_ENTER_SUCC sPC = sSocketData.GetStructT<sP_FE2CL_REP_PC_ENTER_SUCC>(0);
				
				// The socket key is rebuilt from three values of this packet: the server time, the
				// ID plus one and the fusion matter plus one. It is replaced each time an enter
				// success arrives.
				csSocketManager.EKey = csSocketManager.Creat_64Bit_Key(sPC.uiSvrTime,
				                                                       sPC.iID+1,
				                                                       sPC.PCLoadData2CL.iFusionMatter+1);
				
				// Both ready flags start false on entry. The loading-complete and NPC-warp-fail
				// cases further down set bJalvelorReadySucc back to true.
				bJalvelorReady = false;
				bJalvelorReadySucc = false;
				
				// The mode sees the packet before the mission load data and the buddy list are set
				// up below.
				ReceivePacketToMode(myEvent);		// first receive a packet mode
				
				// the missions the server keeps for the character
				cnEvent missions = new cnEvent((int)cnEvent.ManagerType.Mission, (int)cnMissionManager.FuncType.SetLoadData);
				// The whole PCLoadData2CL block goes to the mission manager at index 0, and that
				// manager reads the character's missions from it.
				missions[0] = sPC.PCLoadData2CL;
				cnEvent.SendEvent(missions);
				
				// The buddy manager is found by a numeric manager index. The same lookup is used
				// again for buddy warp failure and loading completion.
				GameObject objbud = GlobalManager.GetManager(14);
				cnBuddySystemManager bud = objbud.GetComponent(typeof(cnBuddySystemManager)) as cnBuddySystemManager;
				bud.InitList();
				// The server time is divided by 1000 before it is subtracted. For example,
				// iBuddyWarpTime 5030 with uiSvrTime 5,000,000 gives 5030 - 5000 = 30.
				bud.m_iBuddyWarpCooltime = sPC.PCLoadData2CL.iBuddyWarpTime-(int)(sPC.uiSvrTime/1000u);
				// A warp time already in the past gives a negative value, which is clamped to 0.
				if (bud.m_iBuddyWarpCooltime<0)
					bud.m_iBuddyWarpCooltime = 0;
				// The real-time clock is stored when the cooltime is set.
				bud.fCooltimeChk = Time.realtimeSinceStartup;
				
				AssetLoader.bFullScreen = true;
				// Clearing bTimeOut lets a later duplicate exit call EndGame again. SyncEpElement
				// sets it when it sends an exit itself.
				bTimeOut = false;
				// enterTime (server milliseconds), localTime (DateTime ticks) and fTime
				// (Time.time) are the baselines that SyncEpElement subtracts from. In that check,
				// t2 comes from enterTime and t1 from fTime.
				enterTime = sPC.uiSvrTime;
				localTime = System.DateTime.Now.Ticks;
				fTime = Time.time;
				
				// Two events with numeric manager and function codes are sent in this order once
				// entry is set up.
				cnEvent subEvent = new cnEvent
                    (11, 18);
                cnEvent.SendEvent(subEvent);
				
                subEvent = new cnEvent
                    (11, 6);
                cnEvent.SendEvent(subEvent);
				
                break;
            }
            // Entry failure logs the server error code and opens message 152. That box is given
            // the name EndGame, the method that disconnects and closes the page outside the
            // editor.
            case (uint)csDefines.P_FE2CL_REP_PC_ENTER_FAIL:
            {
				sP_FE2CL_REP_PC_ENTER_FAIL sPC = sSocketData.GetStructT<sP_FE2CL_REP_PC_ENTER_FAIL>(0);
				
				Logger.Log("PC Enter fail (error code : " + sPC.iErrorCode + ")");
				
				cnSystemMessageManager.SendSystemMessageBox(this.gameObject, 152, "EndGame");

                break;
            }
			// The nano book arrives in pages. Each page holds the full book size, its offset and a
			// block of entries, and the last page triggers the attribute and avatar refresh below.
			case (uint)csDefines.P_FE2CL_REP_NANO_BOOK_SUBSET:
			{
				sP_FE2CL_REP_NANO_BOOK_SUBSET pak = sSocketData.GetStructT<sP_FE2CL_REP_NANO_BOOK_SUBSET>(0);
				long startingNanoIndex = pak.elementOffset/pak.element.Length;
				Logger.Log("o------ LOOK HERE ----> Recv nano book subset length="+pak.element.Length+" offset="+pak.elementOffset);
				// When the server's book size differs from the static slot size, the size, the
				// nano slot list and the own bank are all resized before any entry is written.
				// That way the writes below stay within the new size.
				if (csDefines.SIZEOF_NANO_BANK_SLOT != pak.bookSize)
				{
					csDefines.SIZEOF_NANO_BANK_SLOT = pak.bookSize;
					Logger.Log("Resize Nano banks: " + csDefines.SIZEOF_NANO_BANK_SLOT);
					UserContainer.ms_userContainer.slotscript.m_NanoItem.ResizeSlots();
					
					myowstatus.ResizeNanoBank();
				}
				
				// item 0 is duplicate..
				// on first packet though, need to set index 0 as empty slot.
				for (int i=(pak.elementOffset == 0?1:0); i<pak.element.Length && (i+pak.elementOffset)<pak.bookSize; ++i)
				{
					// The bank is written at the offset plus i, and the slot list at one less. The
					// first page skips entry 0, and the loop stops at bookSize. With offset 0,
					// length 10 and bookSize 37, entries 1 to 9 go to bank 1 to 9 and slots 0 to
					// 8. The next page, offset 10, fills bank 10 to 19 and slots 9 to 18.
					myowstatus.aNanoBank[i+pak.elementOffset] = pak.element[i];
					// Whenever SetEntity returns a positive value, the same slot is set empty
					// instead.
					if (UserContainer.ms_userContainer.slotscript.m_NanoItem.SetEntity(0,
					                               i+(int)pak.elementOffset-1,
					                               pak.element[i], 0) > 0)
						UserContainer.ms_userContainer.slotscript.m_NanoItem.SetEmptySlot(0,i+(int)pak.elementOffset-1);
				}
				
				// Logs book size, offset and page length, the three values that decide whether
				// this page is the last.
				Logger.Log (pak.bookSize+" "+pak.elementOffset+" "+pak.element.Length);
				// A page is the last when its end reaches the book size. With bookSize 37, the
				// page at offset 30 with 10 entries gives 37 <= 40, so attributes, nano clothes
				// and the avatar refresh run once.
				if (pak.bookSize <= pak.elementOffset+pak.element.Length)
				{
					myowstatus.UpdateAttrib(null);
				    cnEvent subEvent = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.SetNanoClothes);
                    cnEvent.SendEvent(subEvent);

					// myEvent is reused for the world avatar event; the original packet event is
					// not read again in this case.
					myEvent = new cnEvent((int)cnEvent.ManagerType.MainWorld, (int)WorldDataContainer.FuncType.SetAvatar);
					myEvent[0] = myuser;
					cnEvent.SendEvent(myEvent);
				}
				break;
			}
			// A sudden death packet covers any player. Only the own avatar gets its HP set and a
			// floating number.
			case (uint)csDefines.P_FE2CL_PC_SUDDEN_DEAD:
			{
				Logger.Log("sudden dead");
				
				sP_FE2CL_PC_SUDDEN_DEAD pak = sSocketData.GetStructT<sP_FE2CL_PC_SUDDEN_DEAD>(0);
				if (mystatus.iID == pak.iPC_ID)
				{
					// The packet's HP is applied directly to the own status.
					myowstatus.SetHP (pak.iHP);

					// A floating damage number for the own avatar is shown through the bullet
					// manager; index 2 carries the packet's damage.
					cnEvent subEvent = new cnEvent((int)cnEvent.ManagerType.Bullet, (int)BulletContainer.FuncType.AddFloatingPt);
					subEvent[0] = myuser;
					subEvent[1] = 0; // ignore crash
					subEvent[2] = pak.iDamage;
					cnEvent.SendEvent(subEvent);
				}
				else
				{
					// For another player, the Dead message goes to the found transform. Players
					// not in the container are skipped.
					Transform player = UserContainer.SearchPlayer(pak.iPC_ID);
			
					if (player)
						player.SendMessage("Dead");
				}
				
				break;	
			}
			// Regeneration moves the own avatar back into the world.
			case (uint)csDefines.P_FE2CL_REP_PC_REGEN_SUCC:
            {
				// Focus is released before the player handler runs, as in the goto and vehicle
				// replies.
				cnSystemMessageManager.SetFocusOUt(false);
                sP_FE2CL_REP_PC_REGEN_SUCC sPC = sSocketData.GetStructT<sP_FE2CL_REP_PC_REGEN_SUCC>(0);

                // The regen packet goes to the own player handler, function 0, which takes it at
                // index 0.
                cnEvent subEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToPlayer, 0);
                subEvent[0] = sPC;
                cnEvent.SendEvent(subEvent);
				
				Vector3 newpos = new Vector3();
				CoordUtil.ServerToClient(ref sPC.PCRegenData.iX,ref sPC.PCRegenData.iY,ref sPC.PCRegenData.iZ, ref newpos);
				
				// The warp sound plays whether or not the location changes.
				SoundUtil.Playsound("Resurrectm_Warp");
								
                if (sPC.bMoveLocation==1)  // 0 : NJ,  1 : ==OK
				{
					// When the location changes, players, NPCs, buses and shinies are all removed
					// and loader garbage is collected, so the new area starts empty. Otherwise the
					// scene is left as it was.
					subEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.RemoveAll);
					cnEvent.SendEvent(subEvent);
					
					subEvent = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.RemoveAll);
					cnEvent.SendEvent(subEvent);
				
					subEvent = new cnEvent((int)cnEvent.ManagerType.Bus, (int)cnBusContainer.FuncType.RemoveAll);
					cnEvent.SendEvent(subEvent);
				
					subEvent = new cnEvent((int)cnEvent.ManagerType.Shiny, (int)cnShinyContainer.FuncType.RemoveAll);
					cnEvent.SendEvent(subEvent);
					
					JalvelorLoader.GabageCollect();
					Logger.Log("Regen Gabage Collect");
				}
				
				// The mode gets the packet after any clearing above.
				ReceivePacketToMode(myEvent);		// first receive a packet mode;
				
				cnAvatarThirdPersonMove ctpm = myuser.GetComponent(typeof(cnAvatarThirdPersonMove)) as cnAvatarThirdPersonMove;
				// Position sending by the own third-person mover is turned back on after the
				// regen.
				ctpm.bEnableSendPacket = true;
				break;	
            }
			// The front-end live check echoes the server's iTempValue in the reply, unlike the
			// login-server check, which sends zero.
			case (uint)csDefines.P_FE2CL_REQ_LIVE_CHECK:
			{
				sP_FE2CL_REQ_LIVE_CHECK sResp = sSocketData.GetStructT<sP_FE2CL_REQ_LIVE_CHECK>(0);
				
				sP_CL2FE_REP_LIVE_CHECK pkt = new sP_CL2FE_REP_LIVE_CHECK();
				
				pkt.iTempValue = sResp.iTempValue;
            	
				cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REP_LIVE_CHECK)), 
	            				 (uint)csDefines.P_CL2FE_REP_LIVE_CHECK, pkt);
				break;
			}
			// Exit success marks the socket as disconnected first, then picks what to show from
			// the exit code.
			case (uint)csDefines.P_FE2CL_REP_PC_EXIT_SUCC:
            {
				
				sP_FE2CL_REP_PC_EXIT_SUCC pak = sSocketData.GetStructT<sP_FE2CL_REP_PC_EXIT_SUCC>(0);

                csSocketManager.bConnetOut = true;

                // Codes 0 and 2 to 6 and 99 each show a message-table box given the name EndGame.
                // Code 1 is handled apart, and any other code changes only the socket flag.
                switch ((uint)pak.iExitCode)
                {
                        // normal exit
                    case 0:

                        cnSystemMessageManager.SendSystemMessageBox(this.gameObject, (int)cnMessageCodeTable.Code.eMsg_GoBackToLogin, "EndGame");

                        break;

                        // duplicated exit
                    case 1:
						// For a duplicated exit, iExitType 10001 is changed to 11000 and nothing
						// else happens. Otherwise EndGame runs unless bTimeOut is set, which
						// SyncEpElement sets after sending its own exit and showing its own box.
						if (iExitType == 10001)
							iExitType = 11000;
						else if(!bTimeOut)
						{
							EndGame();
						}
                        break;

                        // encryption failure
                    case 2:

                        cnSystemMessageManager.SendSystemMessageBox(this.gameObject, (int)cnMessageCodeTable.Code.eMsg_EncryptionFailure, "EndGame");

                        break;

                    case 3:

                        cnSystemMessageManager.SendSystemMessageBox(this.gameObject, (int)cnMessageCodeTable.Code.eMsg_CryptError, "EndGame");

                        break;

                    case 4:

                        cnSystemMessageManager.SendSystemMessageBox(this.gameObject, (int)cnMessageCodeTable.Code.eMsg_PacketIDError, "EndGame");

                        break;
						
                    case 5:

                        cnSystemMessageManager.SendSystemMessageBox(this.gameObject, (int)cnMessageCodeTable.Code.eMsg_TimeOut, "EndGame");

                        break;
					
					case 6:
						cnSystemMessageManager.SendSystemMessageBox(this.gameObject, (int)cnMessageCodeTable.Code.eMsg_MissTmpValue, "EndGame");
					break;
						
					case 99:

                        cnSystemMessageManager.SendSystemMessageBox(this.gameObject, (int)cnMessageCodeTable.Code.eMsg_UnknownError, "EndGame");

                        break;
                }

                break;
            }
            // Exit failure has no handling and is not passed to the mode.
            case (uint)csDefines.P_FE2CL_REP_PC_EXIT_FAIL:
            {
                break;
            }
            // A new player appearing nearby is added first and then looked up, so that the vehicle
            // state can be applied to the created transform.
            case (uint)csDefines.P_FE2CL_PC_NEW:
            {
				sP_FE2CL_PC_NEW pc = sSocketData.GetStructT<sP_FE2CL_PC_NEW>(0);
				
				UserContainer.AddPlayer(pc.PCAppearanceData);

                /*
                * Update the vehicle and the vehicle move speed.
                */
                sPCAppearanceData pcAppearanceData = pc.PCAppearanceData;
                // The ID from the appearance data is the key for the lookup just after the add.
                int iID = pcAppearanceData.iID;
                Transform player = UserContainer.SearchPlayer(iID);

                // If the add created no transform, the vehicle handling and the speed update are
                // skipped.
                if ((bool)player)
                {
                    cnAvatarAnimation anim = player.GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;
                    cnAvatarStatus avatarStatus = player.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;

                    // A riding player has the left pistol hidden and a vehicle type read from the
                    // vehicle table by equip slot 8. LoadVehicle then polls each frame until the
                    // vehicle prefabs and priority are ready.
                    if (pcAppearanceData.iPCState == (int)ePCState.eAVATAR_RIDING)
                    {
                        avatarStatus.actorSkin.LinkObjectActive(ActorSkinCombiner.AttachName.LeftPistol, false);
                        // The table row comes from equip slot 8 of the avatar status, so that slot
                        // must already hold the vehicle item when this runs.
                        ItemElement te = ((ItemElement)TableContainer.GetTableData((int)TableContainer.TableObject.VehicleItemTable, 0, avatarStatus.iEquipSlot[8]));

                        anim.iVehicle = te.m_iEquipType;
                        anim.AvatarMoveForce(0);
                        Logger.Log("Vehicle StartCoroutine" + pcAppearanceData.iID);
                        StartCoroutine(LoadVehicle(player));
                    }
                    else if (pcAppearanceData.iPCState == (int)ePCState.ePC_ON_BUS || pcAppearanceData.iPCState == (int)ePCState.ePC_ON_BUS_MOVE || pcAppearanceData.iPCState == (int)ePCState.ePC_ON_TRANSPORTATION || pcAppearanceData.iPCState == (int)ePCState.ePC_NORMAL)
                    {
                        // On a bus, on transport or in the normal state, the pistol is shown and
                        // the vehicle type is cleared. An existing vehicle object is destroyed; if
                        // there is none, StopCoroutine is called with the name LoadVehicle.
                        avatarStatus.actorSkin.LinkObjectActive(ActorSkinCombiner.AttachName.LeftPistol, true);
                        anim.iVehicle = 0;
                        anim.AvatarMoveForce(0);
						
						if (avatarStatus.VehicleObj)
                        {
                            Logger.Log("Vehicle Destroy");
                            Destroy(avatarStatus.VehicleObj);
                            avatarStatus.VehicleObj = null;
                        }
                        else
                        {
                            Logger.Log("Vehicle StopCoroutine");
                            StopCoroutine("LoadVehicle");
                        }
                    }
                    // The vehicle speed is recalculated for every state, including states that
                    // match neither branch above.
                    Status status = player.GetComponent(typeof(Status)) as Status;
                    status.UpdateVehicleSpd();
                }
				
                break;
            }
			// A leaving player is removed with a delay through DelayDeletePlayer rather than at
			// once.
			case (uint)csDefines.P_FE2CL_PC_EXIT:
            {
				sP_FE2CL_PC_EXIT pc = sSocketData.GetStructT<sP_FE2CL_PC_EXIT>(0);
                UserContainer.DelayDeletePlayer(pc.iID);
                break;
            }
            
			// The around packet lists iPCCnt appearance records after its header. Each record gets
			// the same add, lookup and vehicle handling as a single new player.
			case (uint)csDefines.P_FE2CL_PC_AROUND:
            {
				sP_FE2CL_PC_AROUND pc = sSocketData.GetStructT<sP_FE2CL_PC_AROUND>(0);
				
                for(int i=0 ; i<pc.iPCCnt ; i++)
                {
                    // The record offset is the header size plus i record sizes. For i = 2 that is
                    // SizeOf(header) + 2 * SizeOf(record).
                    sPCAppearanceData PCAppearanceData = sSocketData.GetStructT<sPCAppearanceData>
                                                         (Marshal.SizeOf(typeof(sPCAppearanceData))*(i)
                                                                         +Marshal.SizeOf(typeof(sP_FE2CL_PC_AROUND)));
                    // Each player is added before the lookup on the next lines, so the lookup
                    // finds the transform just made.
                    UserContainer.AddPlayer(PCAppearanceData);
                    /*
                    * Update the vehicle and the vehicle move speed.
                    */
					sPCAppearanceData pcAppearanceData = PCAppearanceData;
					int iID = pcAppearanceData.iID;
					Transform player = UserContainer.SearchPlayer(iID);
					
					// Players the add did not create are skipped for vehicle handling.
					if (player)
					{
						cnAvatarAnimation anim = player.GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;
						cnAvatarStatus avatarStatus = player.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
						
						// This is the riding branch, the same as for a single new player: pistol
						// hidden, vehicle type from equip slot 8, then LoadVehicle polls until
						// ready.
						if (pcAppearanceData.iPCState == (int)ePCState.eAVATAR_RIDING)
						{
							avatarStatus.actorSkin.LinkObjectActive(ActorSkinCombiner.AttachName.LeftPistol,false);
							ItemElement te = ((ItemElement)TableContainer.GetTableData((int)TableContainer.TableObject.VehicleItemTable, 0, avatarStatus.iEquipSlot[8]));
							
							anim.iVehicle = te.m_iEquipType;
							anim.AvatarMoveForce(0);
							Logger.Log("Vehicle StartCoroutine"+pcAppearanceData.iID);
							StartCoroutine(LoadVehicle(player));
						}
						else if (pcAppearanceData.iPCState == (int)ePCState.ePC_ON_BUS || pcAppearanceData.iPCState == (int)ePCState.ePC_ON_BUS_MOVE || pcAppearanceData.iPCState == (int)ePCState.ePC_ON_TRANSPORTATION || pcAppearanceData.iPCState == (int)ePCState.ePC_NORMAL)
						{
							// For bus, transport or normal state, the pistol is shown and the
							// vehicle cleared: the vehicle object is destroyed if present,
							// otherwise StopCoroutine is called by name.
							avatarStatus.actorSkin.LinkObjectActive(ActorSkinCombiner.AttachName.LeftPistol, true);	
							anim.iVehicle = 0;
							anim.AvatarMoveForce(0);
							if (avatarStatus.VehicleObj)
							{
								Logger.Log("Vehicle Destroy");
								Destroy(avatarStatus.VehicleObj);
								avatarStatus.VehicleObj = null;
							}
							else
							{
								Logger.Log("Vehicle StopCoroutine");
								StopCoroutine("LoadVehicle");
							}
						}
						// The vehicle speed is updated for each found player, whatever its state.
						Status status = player.GetComponent(typeof(Status)) as Status;
						status.UpdateVehicleSpd();
					}
                }
                break;
            }
            // Removed player IDs follow the header as 4-byte ints. For i = 3 the read offset is
            // SizeOf(header) + 12.
            case (uint)csDefines.P_FE2CL_AROUND_DEL_PC:
            {
				sP_FE2CL_AROUND_DEL_PC pc = sSocketData.GetStructT<sP_FE2CL_AROUND_DEL_PC>(0);
                for(int i=0 ; i<pc.iPCCnt ; ++i)
                {
                    int iPC_ID = sSocketData.GetStructT<int>(4*(i)
                                                             +Marshal.SizeOf(typeof(sP_FE2CL_AROUND_DEL_PC)));
                    // Each ID is delay-deleted, as for a single exiting player.
                    UserContainer.DelayDeletePlayer(iPC_ID);
                }
                break;
            }
			
			
			// Movement packets for the own avatar only sync time and elements, because local input
			// already moved it. Other players get the move applied and then the same sync.
			case (uint)csDefines.P_FE2CL_PC_MOVE:
			{
				sP_FE2CL_PC_MOVE pc = sSocketData.GetStructT<sP_FE2CL_PC_MOVE>(0);
				
				// The own ID leaves after the sync, without a lookup.
				if (pc.iID == mystatus.iID)
				{
					// With bForce false, SyncEpElement runs its client-ahead check on every call.
					// It syncs elements only when the EP sync cooltime allows.
					SyncEpElement(pc.iSvrTime, false);
					break;
				}
				// The result of SearchPlayer is used for GetComponent right away.
				Transform player = UserContainer.SearchPlayer(pc.iID);
				UserMoveController rm = player.GetComponent(typeof(UserMoveController)) as UserMoveController;
				// A transform without a UserMoveController gets no move, but the time sync after
				// it still runs.
				if (rm)
				{
					rm.Move(pc);
				}
				// The sync runs after the move, so both branches pass the packet's server time.
				SyncEpElement(pc.iSvrTime, false);
				break;
			}
			// Platform movement follows the same own/other split, with MovePlatform for other
			// players.
			case (uint)csDefines.P_FE2CL_PC_MOVEPLATFORM:
			{
				sP_FE2CL_PC_MOVEPLATFORM pc = sSocketData.GetStructT<sP_FE2CL_PC_MOVEPLATFORM>(0);
				
				// For the own avatar, only the time sync runs.
				if (pc.iPC_ID == mystatus.iID)
				{
					SyncEpElement(pc.iSvrTime, false);
					break;
				}
				Transform player = UserContainer.SearchPlayer(pc.iPC_ID);
				UserMoveController rm = player.GetComponent(typeof(UserMoveController)) as UserMoveController;
				if (rm)
				{
					// MovePlatform receives the whole packet.
					rm.MovePlatform(pc);
				}
				SyncEpElement(pc.iSvrTime, false);
				break;
			}
			// Transportation movement uses the same pattern, with MoveTransportation.
			case (uint)csDefines.P_FE2CL_PC_MOVETRANSPORTATION:
			{
				sP_FE2CL_PC_MOVETRANSPORTATION pc = sSocketData.GetStructT<sP_FE2CL_PC_MOVETRANSPORTATION>(0);
				
				if (pc.iPC_ID == mystatus.iID)
				{
					SyncEpElement(pc.iSvrTime, false);
					break;
				}
				Transform player = UserContainer.SearchPlayer(pc.iPC_ID);
				UserMoveController rm = player.GetComponent(typeof(UserMoveController)) as UserMoveController;
				if (rm)
				{
					// The other player's controller gets the transportation move.
					rm.MoveTransportation(pc);
				}
				SyncEpElement(pc.iSvrTime, false);
				break;
			}
			// Slope movement uses the same pattern, with MoveSlope.
			case (uint)csDefines.P_FE2CL_PC_SLOPE:
			{
				sP_FE2CL_PC_SLOPE pc = sSocketData.GetStructT<sP_FE2CL_PC_SLOPE>(0);
				
				if (pc.iPC_ID == mystatus.iID)
				{
					SyncEpElement(pc.iSvrTime, false);
					break;
				}
				Transform player = UserContainer.SearchPlayer(pc.iPC_ID);
				UserMoveController rm = player.GetComponent(typeof(UserMoveController)) as UserMoveController;
				if (rm)
				{
					rm.MoveSlope(pc);
				}
				SyncEpElement(pc.iSvrTime, false);
				break;
			}
			// A stop packet uses the same pattern, with Stop on other players.
			case (uint)csDefines.P_FE2CL_PC_STOP:
			{
				sP_FE2CL_PC_STOP pc = sSocketData.GetStructT<sP_FE2CL_PC_STOP>(0);
				
				if (pc.iID == mystatus.iID)
				{
					SyncEpElement(pc.iSvrTime, false);
					break;
				}
				Transform player = UserContainer.SearchPlayer(pc.iID);
				UserMoveController rm = player.GetComponent(typeof(UserMoveController)) as UserMoveController;
				if (rm)
				{
					rm.Stop(pc);
				}
				SyncEpElement(pc.iSvrTime, false);
				break;
			}
			// A jump uses the same pattern, with Jump.
			case (uint)csDefines.P_FE2CL_PC_JUMP:
			{
				sP_FE2CL_PC_JUMP pc = sSocketData.GetStructT<sP_FE2CL_PC_JUMP>(0);
				
				if (pc.iID == mystatus.iID)
				{
					SyncEpElement(pc.iSvrTime, false);
					break;
				}
				Transform player = UserContainer.SearchPlayer(pc.iID);
				UserMoveController rm = player.GetComponent(typeof(UserMoveController)) as UserMoveController;
				if (rm)
				{
					rm.Jump(pc);
				}
				SyncEpElement(pc.iSvrTime, false);
				break;
			}
			// A jump pad uses the same pattern, with JumpPad.
			case (uint)csDefines.P_FE2CL_PC_JUMPPAD:
			{
				sP_FE2CL_PC_JUMPPAD pc = sSocketData.GetStructT<sP_FE2CL_PC_JUMPPAD>(0);
				
				if (pc.iPC_ID == mystatus.iID)
				{
					SyncEpElement(pc.iSvrTime, false);
					break;
				}
				Transform player = UserContainer.SearchPlayer(pc.iPC_ID);
				UserMoveController rm = player.GetComponent(typeof(UserMoveController)) as UserMoveController;
				if (rm)
				{
					rm.JumpPad(pc);
				}
				SyncEpElement(pc.iSvrTime, false);
				break;
			}
			// Belt movement uses the same pattern, with MoveBelt.
			case (uint)csDefines.P_FE2CL_PC_BELT:
			{
				sP_FE2CL_PC_BELT pc = sSocketData.GetStructT<sP_FE2CL_PC_BELT>(0);
				
				if (pc.iPC_ID == mystatus.iID)
				{
					SyncEpElement(pc.iSvrTime, false);
					break;
				}
				Transform player = UserContainer.SearchPlayer(pc.iPC_ID);
				UserMoveController rm = player.GetComponent(typeof(UserMoveController)) as UserMoveController;
				if (rm)
				{
					rm.MoveBelt(pc);
				}
				SyncEpElement(pc.iSvrTime, false);
				break;
			}
			// Rope movement uses the same pattern, with MoveRope.
			case (uint)csDefines.P_FE2CL_PC_ROPE:
			{
				sP_FE2CL_PC_ROPE pc = sSocketData.GetStructT<sP_FE2CL_PC_ROPE>(0);
				
				if (pc.iPC_ID == mystatus.iID)
				{
					SyncEpElement(pc.iSvrTime, false);
					break;
				}
				Transform player = UserContainer.SearchPlayer(pc.iPC_ID);
				UserMoveController rm = player.GetComponent(typeof(UserMoveController)) as UserMoveController;
				if (rm)
				{
					rm.MoveRope(pc);
				}
				// Every movement case ends with the same non-forced sync, so the client-ahead
				// check sees a steady stream of server times.
				SyncEpElement(pc.iSvrTime, false);
				break;
			}
			// Another player's regeneration goes to that player's element as function 5, with the
			// ID at index 0 and the packet at index 1.
			case (uint)csDefines.P_FE2CL_PC_REGEN:
            {
                sP_FE2CL_PC_REGEN pc = sSocketData.GetStructT<sP_FE2CL_PC_REGEN>(0);

                cnEvent subEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToElement, 5);
                subEvent[0] = pc.PCRegenDataForOtherPC.iPC_ID;
                subEvent[1] = pc;
                cnEvent.SendEvent(subEvent);

                break;
            }
			// NPC enter and NPC new are handled the same way: each adds its single appearance
			// record.
			case (uint)csDefines.P_FE2CL_NPC_ENTER:
            {
				sP_FE2CL_NPC_ENTER pc = sSocketData.GetStructT<sP_FE2CL_NPC_ENTER>(0);
                NpcContainer.AddNpc(pc.NPCAppearanceData);
                break;
            }
			case (uint)csDefines.P_FE2CL_NPC_NEW:
            {
				sP_FE2CL_NPC_NEW pc = sSocketData.GetStructT<sP_FE2CL_NPC_NEW>(0);
                NpcContainer.AddNpc(pc.NPCAppearanceData);
				

                break;
            }
            // A leaving NPC is removed with a delay, as leaving players are.
            case (uint)csDefines.P_FE2CL_NPC_EXIT:
            {
				sP_FE2CL_NPC_EXIT pc = sSocketData.GetStructT<sP_FE2CL_NPC_EXIT>(0);
                NpcContainer.DelayDeleteNpc(pc.iNPC_ID);
                break;
            }
            // The NPC around packet lists iNPCCnt appearance records after its header, read at
            // header size plus i record sizes.
            case (uint)csDefines.P_FE2CL_NPC_AROUND:
            {
				sP_FE2CL_NPC_AROUND pc = sSocketData.GetStructT<sP_FE2CL_NPC_AROUND>(0);


                for(int i=0 ; i<pc.iNPCCnt ; ++i)
                {
                    sNPCAppearanceData NPCAppearanceData = sSocketData.GetStructT<sNPCAppearanceData>
                                                           (Marshal.SizeOf(typeof(sNPCAppearanceData))*(i)
                                                            +Marshal.SizeOf(typeof(sP_FE2CL_NPC_AROUND)));

                    NpcContainer.AddNpc(NPCAppearanceData);
                }
                break;
            }
            // Removed NPC IDs are 4-byte ints after the header, each delay-deleted.
            case (uint)csDefines.P_FE2CL_AROUND_DEL_NPC:
            {
				sP_FE2CL_AROUND_DEL_NPC pc = sSocketData.GetStructT<sP_FE2CL_AROUND_DEL_NPC>(0);
                for(int i=0 ; i<pc.iNPCCnt ; ++i)
                {
                    int iNPC_ID = sSocketData.GetStructT<int>(4*(i)
                                                              +Marshal.SizeOf(typeof(sP_FE2CL_AROUND_DEL_NPC)));
                    
                    NpcContainer.DelayDeleteNpc(iNPC_ID);
                }
                break;
            }
			
			// An NPC move looks up the NPC and passes the packet to its NpcMoveController. There
			// is no own/other split and no time sync here.
			case (uint)csDefines.P_FE2CL_NPC_MOVE:
			{
				sP_FE2CL_NPC_MOVE pc = sSocketData.GetStructT<sP_FE2CL_NPC_MOVE>(0);
				
				Transform npc = NpcContainer.SearchNpc(pc.iNPC_ID);
				NpcMoveController rm = npc.GetComponent(typeof(NpcMoveController)) as NpcMoveController;
				rm.Move(pc);
				break;
			}
			
            // Shiny enter, new and around all call AddShiny with appearance data.
            case (uint)csDefines.P_FE2CL_SHINY_ENTER:
            {
				sP_FE2CL_SHINY_ENTER pc = sSocketData.GetStructT<sP_FE2CL_SHINY_ENTER>(0);
				
                cnShinyContainer.AddShiny(pc.ShinyAppearanceData);
                break;
            }
			case (uint)csDefines.P_FE2CL_SHINY_NEW:
            {
				sP_FE2CL_SHINY_NEW pc = sSocketData.GetStructT<sP_FE2CL_SHINY_NEW>(0);
				
                cnShinyContainer.AddShiny(pc.ShinyAppearanceData);
                break;
            }
            // A leaving shiny is deleted at once with DeleteShiny, while players and NPCs use
            // delayed deletes.
            case (uint)csDefines.P_FE2CL_SHINY_EXIT:
            {
				sP_FE2CL_SHINY_EXIT pc = sSocketData.GetStructT<sP_FE2CL_SHINY_EXIT>(0);
                cnShinyContainer.DeleteShiny(pc.iShinyID);
                break;
            }
            case (uint)csDefines.P_FE2CL_SHINY_AROUND:
            {
				sP_FE2CL_SHINY_AROUND pc = sSocketData.GetStructT<sP_FE2CL_SHINY_AROUND>(0);


                for(int i=0 ; i<pc.iShinyCnt ; ++i)
                {
                    // Here the offset is written header first and then records, which gives the
                    // same sum as in the player and NPC around cases.
                    sShinyAppearanceData Data = sSocketData.GetStructT<sShinyAppearanceData>
                                                (Marshal.SizeOf(typeof(sP_FE2CL_SHINY_AROUND))
                                                 +Marshal.SizeOf(typeof(sShinyAppearanceData))*(i));

                    cnShinyContainer.AddShiny(Data);
                }
                break;
            }
            case (uint)csDefines.P_FE2CL_AROUND_DEL_SHINY:
            {
				sP_FE2CL_AROUND_DEL_SHINY pc = sSocketData.GetStructT<sP_FE2CL_AROUND_DEL_SHINY>(0);
                for(int i=0 ; i<pc.iShinyCnt ; ++i)
                {
                    // Removed shiny IDs are 4-byte ints after the header.
                    int iShinyID = sSocketData.GetStructT<int>(Marshal.SizeOf(typeof(sP_FE2CL_AROUND_DEL_SHINY))
                                                               +4*(i));
                    cnShinyContainer.DeleteShiny(iShinyID);
                }
                break;
            }
            // A pickup success is routed to the world mode as function 21. Index 0 names the mode,
            // the same form DuplicateOut uses, and SendToMode removes that index before calling
            // the mode handler.
            case (uint)csDefines.P_FE2CL_REP_SHINY_PICKUP_SUCC:
            {
				sP_FE2CL_REP_SHINY_PICKUP_SUCC pc = sSocketData.GetStructT<sP_FE2CL_REP_SHINY_PICKUP_SUCC>(0);
                cnEvent subEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 21);
                subEvent[0] = (int)eGameMode.MainGame; // static is not generic for other currency use. but its ok for now.
                subEvent[1] = (sP_FE2CL_REP_SHINY_PICKUP_SUCC)pc;
                cnEvent.SendEvent(subEvent);
                
                break;
            }
            // Pickup failure has no handling.
            case (uint)csDefines.P_FE2CL_REP_SHINY_PICKUP_FAIL:
            {
                break;
            }
            // Transportation enter, new, exit and around all act only on buses; other transport
            // types are ignored.
            case (uint)csDefines.P_FE2CL_TRANSPORTATION_ENTER:
            {
				sP_FE2CL_TRANSPORTATION_ENTER pc = sSocketData.GetStructT<sP_FE2CL_TRANSPORTATION_ENTER>(0);
				if (pc.AppearanceData.eTT == eTransportationType.eTT_Bus)
					cnBusContainer.AddBus(pc.AppearanceData);
				
                break;
            }
            case (uint)csDefines.P_FE2CL_TRANSPORTATION_NEW:
            {
				sP_FE2CL_TRANSPORTATION_NEW pc = sSocketData.GetStructT<sP_FE2CL_TRANSPORTATION_NEW>(0);
				if (pc.AppearanceData.eTT == eTransportationType.eTT_Bus)
                	cnBusContainer.AddBus(pc.AppearanceData);
		
                break;
            }
            case (uint)csDefines.P_FE2CL_TRANSPORTATION_EXIT:
            {
				sP_FE2CL_TRANSPORTATION_EXIT pc = sSocketData.GetStructT<sP_FE2CL_TRANSPORTATION_EXIT>(0);
                
				// A bus leaving is removed with a delay.
				if (pc.eTT == eTransportationType.eTT_Bus)
					cnBusContainer.DelayDeleteBus(pc.iT_ID);
				
                break;
            }
            case (uint)csDefines.P_FE2CL_TRANSPORTATION_AROUND:
            {
				sP_FE2CL_TRANSPORTATION_AROUND pc = sSocketData.GetStructT<sP_FE2CL_TRANSPORTATION_AROUND>(0);


                for(int i=0 ; i<pc.iCnt ; ++i)
                {
                    // Around records follow the header, and only the bus records among them are
                    // added.
                    sTransportationAppearanceData Data = sSocketData.GetStructT<sTransportationAppearanceData>
                                                (Marshal.SizeOf(typeof(sTransportationAppearanceData))*(i)
                                                 +Marshal.SizeOf(typeof(sP_FE2CL_TRANSPORTATION_AROUND)));

                    if (Data.eTT == eTransportationType.eTT_Bus)
						cnBusContainer.AddBus(Data);
                }
                break;
            }
            case (uint)csDefines.P_FE2CL_AROUND_DEL_TRANSPORTATION:
            {
				sP_FE2CL_AROUND_DEL_TRANSPORTATION pc = sSocketData.GetStructT<sP_FE2CL_AROUND_DEL_TRANSPORTATION>(0);
                // Removal runs only when the packet's one transport type is bus and the count is
                // positive, so a whole packet of another type is ignored.
                if(pc.eTT == eTransportationType.eTT_Bus && pc.iCnt > 0)
				{
					for(int i=0 ; i<pc.iCnt ; ++i)
	                {
	                    // Removed bus IDs are 4-byte ints after the header.
	                    int iT_ID = sSocketData.GetStructT<int>(Marshal.SizeOf(typeof(sP_FE2CL_AROUND_DEL_TRANSPORTATION))
	                                                               +4*(i));
	                    cnBusContainer.DelayDeleteBus(iT_ID);
	                }
				}
                break;
            }
			
			// A bus move converts the server destination and speed to client units and hands them
			// to the bus's Goto.
			case (uint)csDefines.P_FE2CL_TRANSPORTATION_MOVE:
			{
				sP_FE2CL_TRANSPORTATION_MOVE pc = sSocketData.GetStructT<sP_FE2CL_TRANSPORTATION_MOVE>(0);
				
				if (pc.eTT == eTransportationType.eTT_Bus)
				{
					// The SearchBus result is used right away for Goto.
					cnBusMoveController cbus = cnBusContainer.SearchBus(pc.iT_ID);
					Vector3 dest = Vector3.zero;
					CoordUtil.ServerToClient(ref pc.iToX,ref pc.iToY,ref pc.iToZ,ref dest);
					float fspeed = CoordUtil.Distance_SToC(pc.iSpeed);
					cbus.Goto(dest, fspeed);
				}
				break;
			}
			
            // A nano equip success updates the own player (function 3), plays the sound, refreshes
            // the nano clothes and then notifies the mode.
            case (uint)csDefines.P_FE2CL_REP_NANO_EQUIP_SUCC:
            {
				sP_FE2CL_REP_NANO_EQUIP_SUCC pc = sSocketData.GetStructT<sP_FE2CL_REP_NANO_EQUIP_SUCC>(0);

                cnEvent subEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToPlayer, 3);
                subEvent[0] = pc;
                cnEvent.SendEvent(subEvent);
				SoundUtil.Playsound("Nano_Equipped");
				
                subEvent = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.SetNanoClothes);
                cnEvent.SendEvent(subEvent);

				ReceivePacketToMode(myEvent);		// first receive a packet mode;
                break;
            }

            // Nano unequip success goes to player function 4, then the mode; unlike equip, it does
            // not refresh the nano clothes.
            case (uint)csDefines.P_FE2CL_REP_NANO_UNEQUIP_SUCC:
            {
				sP_FE2CL_REP_NANO_UNEQUIP_SUCC pc = sSocketData.GetStructT<sP_FE2CL_REP_NANO_UNEQUIP_SUCC>(0);
				
				
                cnEvent subEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToPlayer, 4);
                subEvent[0] = pc;
                cnEvent.SendEvent(subEvent);
				SoundUtil.Playsound("Nano_Unequipped");
				
				ReceivePacketToMode(myEvent);		// first receive a packet mode;
                break;
            }

            // Unequip failure, like tune failure further down, has no handling.
            case (uint)csDefines.P_FE2CL_REP_NANO_UNEQUIP_FAIL:
            {
                break;
            }

            // After a tune, a nano that had no skill before is equipped into the first free nano
            // slot, unless it already sits in one. The clothes refresh, the player update and the
            // mode forwarding run in every case.
            case (uint)csDefines.P_FE2CL_REP_NANO_TUNE_SUCC:
            {
				sP_FE2CL_REP_NANO_TUNE_SUCC pc = sSocketData.GetStructT<sP_FE2CL_REP_NANO_TUNE_SUCC>(0);

				// aNanoBank is indexed directly by the packet's nano ID, and the skill is checked
				// before the player handler below applies the tune.
				if (myowstatus.aNanoBank[pc.iNanoID].iSkillID == 0) // if nano had no skill
				{
					// automatic nano equipping!
					bool bnoequip = true;
					// Scans every nano slot for the tuned nano; a match means no automatic equip.
					for (int a=0; a<(int)eEquipSlot.eEquipSlot_Nano; ++a)
					{
						if (myowstatus.iNanoSlot[a] == pc.iNanoID)
						{
							bnoequip = false;
							break;
						}
					}
					if (bnoequip)
						for (int b=0; b<(int)eEquipSlot.eEquipSlot_Nano; ++b)
						{
							// A slot value of 0 or less counts as empty. With slots {5, 0, 7} and
							// tuned nano 9, nano 9 is not found, so one equip request is sent for
							// slot 1 and the scan stops.
							if ((int)myowstatus.iNanoSlot[b] <= 0) // if empty nano slot found
							{
								sP_CL2FE_REQ_NANO_EQUIP pkt = new sP_CL2FE_REQ_NANO_EQUIP();
								pkt.iNanoID = pc.iNanoID;
								pkt.iNanoSlotNum = (short)b;

								cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_NANO_EQUIP)), 
												   (uint)csDefines.P_CL2FE_REQ_NANO_EQUIP, pkt);
								break;
							}
						}
				}
				
                // The clothes refresh happens after any automatic equip request is sent, without
                // waiting for its reply.
                cnEvent subEvent = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.SetNanoClothes);
                cnEvent.SendEvent(subEvent);

                subEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToPlayer, 21);
                subEvent[0] = pc;
                cnEvent.SendEvent(subEvent);
				
				ReceivePacketToMode(myEvent);		// first receive a packet mode;
                break;
            }

            case (uint)csDefines.P_FE2CL_REP_NANO_TUNE_FAIL:
            {
                break;
            }

            // Nano activation success goes to the own player as function 5, then to the mode.
            case (uint)csDefines.P_FE2CL_REP_NANO_ACTIVE_SUCC:
            {
				sP_FE2CL_REP_NANO_ACTIVE_SUCC pc = sSocketData.GetStructT<sP_FE2CL_REP_NANO_ACTIVE_SUCC>(0);
                cnEvent subEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToPlayer, 5);
                subEvent[0] = pc;
                cnEvent.SendEvent(subEvent);
				
                ReceivePacketToMode(myEvent);		// first receive a packet mode;
                break;
            }
			
			// Another player's nano activation goes to that player's element as function 7, with
			// the ID and the packet.
			case (uint)csDefines.P_FE2CL_NANO_ACTIVE:
            {
				sP_FE2CL_NANO_ACTIVE pc = sSocketData.GetStructT<sP_FE2CL_NANO_ACTIVE>(0);
                cnEvent subEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToElement, 7);
                subEvent[0] = pc.iPC_ID;
                subEvent[1] = pc;
                cnEvent.SendEvent(subEvent);
				break;
			}

			// Nano creation marks the free-tuning mode's fusion flag and updates the own player.
			// It then writes the new nano into its slot and either checks nano missions or sends
			// an automatic tune.
			case (uint)csDefines.P_FE2CL_REP_PC_NANO_CREATE_SUCC:
            {
				sP_FE2CL_REP_PC_NANO_CREATE_SUCC pc = sSocketData.GetStructT<sP_FE2CL_REP_PC_NANO_CREATE_SUCC>(0);
				
				
				// The free-tuning mode object is read from GameModes whether or not that mode is
				// active.
				GameObject nanomode = GameModes[(int)eGameMode.NanoFreeTuning] as GameObject;
				NanoFreeTuningMode nf = nanomode.GetComponent(typeof(NanoFreeTuningMode)) as NanoFreeTuningMode;
				nf.bKilledFusion = true;
				
                cnEvent subEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToPlayer, 20);
                subEvent[0] = pc;
                cnEvent.SendEvent(subEvent);
				

                subEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 2);
                subEvent[0] = (int)eItemLocation.eIL_Nano;
                subEvent[1] = 0;
                // The slot index is the nano ID minus one, the same shift the nano book uses.
                subEvent[2] = pc.Nano.iID - 1;
                subEvent[3] = pc.Nano;
                subEvent[4] = 0;
                cnEvent.SendEvent(subEvent);
				
				// When bNanoUp is false, the mission manager is asked whether this was a nano
				// mission. Otherwise a tune request is sent while iMaxNano is at least the
				// player's level.
				if (bNanoUp == false)
				{
					subEvent = new cnEvent((int)cnEvent.ManagerType.Mission, (int)cnMissionManager.FuncType.IsNanoMission);
					cnEvent.SendEvent(subEvent);
				}
				else if (iMaxNano >= mystatus.iLevel)
				{
					cnNanoDisplayInfo cNanoData = new cnNanoDisplayInfo();
					// The display info is filled for the new nano and the player's level. Its
					// first tune entry supplies the tune ID for the request.
					cNanoData.SetData(19, pc.Nano.iID, 0, mystatus.iLevel, false);
					
					sP_CL2FE_REQ_NANO_TUNE pkt = new sP_CL2FE_REQ_NANO_TUNE();
					pkt.iNanoID = (short)cNanoData.iID;
					pkt.iTuneID = (short)cNanoData.arrTuneInfo[0].iTuneNum;
					
					// This request goes through the network manager's SendPacket function, with a
					// packet built by hand, instead of through cnEvent.SendPacket.
					cnEvent SubEvent = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);
					csSocketData PacketDataX = new csSocketData();
					
					PacketDataX.InitPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_NANO_TUNE)),
									(uint)csDefines.P_CL2FE_REQ_NANO_TUNE);
                	PacketDataX.SetStruct(pkt, 0);
				
					SubEvent[0] = PacketDataX;
					cnEvent.SendEvent(SubEvent);
					// bNanoUp is cleared only when iMaxNano equals the level. With iMaxNano 10 at
					// level 10 the tune is sent and the flag cleared; at level 11 neither happens.
					if (iMaxNano == mystatus.iLevel)
						bNanoUp = false;
				}
				ReceivePacketToMode(myEvent);		// first receive a packet mode;
                break;
            }
            
            // A stamina charge goes to the own player as function 6, then to the mode.
            case (uint)csDefines.P_FE2CL_REP_CHARGE_NANO_STAMINA:
            {
				sP_FE2CL_REP_CHARGE_NANO_STAMINA pc = sSocketData.GetStructT<sP_FE2CL_REP_CHARGE_NANO_STAMINA>(0);
				
                cnEvent subEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToPlayer, 6);
                subEvent[0] = pc;
                cnEvent.SendEvent(subEvent);
				
				ReceivePacketToMode(myEvent);		// first receive a packet mode;
                break;
            }

            // PCTick updates the own status from the periodic tick; the mode receives the packet
            // afterwards.
            case (uint)csDefines.P_FE2CL_REP_PC_TICK:
            {
				sP_FE2CL_REP_PC_TICK pc = sSocketData.GetStructT<sP_FE2CL_REP_PC_TICK>(0);
                myowstatus.PCTick(pc);
				
				// A mission reset flag only produces an error log; no reset is done here.
				if (pc.bResetMissionFlag > 0)
				{
                    Logger.LogError("Broken code path. Mission manager does not exist on the Journal Prefab assigned to GameModes[(int)eGameMode.MissionSystem]");
				}
				
				ReceivePacketToMode(myEvent);		// first receive a packet mode;
                break;
            }

            // Both announcement types are read with the same struct. The display time is passed to
            // the message manager as a float.
            case (uint)csDefines.P_FE2CL_ANNOUNCE_MSG:
            case (uint)csDefines.P_FE2CL_ANNOUNCE_MSG2:
            {
				sP_FE2CL_ANNOUNCE_MSG pc = sSocketData.GetStructT<sP_FE2CL_ANNOUNCE_MSG>(0);
				
                cnEvent subEvent = new cnEvent((int)cnEvent.ManagerType.SysMessage, (int)cnSystemMessageManager.FuncType.AdminMessage);
                subEvent[0] = pc.szAnnounceMsg;
                subEvent[1] = (float)pc.iDuringTime;
                cnEvent.SendEvent(subEvent);

                break;
            }

            // A goto reply moves the own avatar to a new position. The steps run in order: release
            // focus, load the area at the target, move the player, clear all world objects, reset
            // rings and re-enable position sending.
            case (uint)csDefines.P_FE2CL_REP_PC_GOTO_SUCC:
            {
				sP_FE2CL_REP_PC_GOTO_SUCC pc = sSocketData.GetStructT<sP_FE2CL_REP_PC_GOTO_SUCC>(0);
				
				
                cnSystemMessageManager.SetFocusOUt(false);
                Vector3 c_pos = new Vector3();
                // ServerToClient converts the server coordinates into c_pos through its ref
                // parameters.
                CoordUtil.ServerToClient(ref pc.iX, ref pc.iY, ref pc.iZ, ref c_pos);
				
				// Loading for the target position is requested before the avatar is moved there.
				JalvelorLoader.LoadPosition(c_pos);
				
				cnEvent Event = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToPlayer, 8);
                Event[0] = c_pos;
                cnEvent.SendEvent(Event);
				
                // Players, NPCs, buses and shinies are cleared, so that the around packets for the
                // new spot fill them again.
                Event = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.RemoveAll);
                cnEvent.SendEvent(Event);

                Event = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.RemoveAll);
                cnEvent.SendEvent(Event);

                Event = new cnEvent((int)cnEvent.ManagerType.Bus, (int)cnBusContainer.FuncType.RemoveAll);
                cnEvent.SendEvent(Event);

                Event = new cnEvent((int)cnEvent.ManagerType.Shiny, (int)cnShinyContainer.FuncType.RemoveAll);
                cnEvent.SendEvent(Event);

				// Rings are reset around the new position only when no ring race is running.
				if (!myowstatus.bRingRace) GameFrameEpContainer.ResetRings(c_pos);
				
				mymove.bEnableSendPacket  = true;
                break;
            }

            // A transport warp stays on the same map, so there is no area load, and shinies are
            // kept. Players, NPCs and buses are cleared, and the warp bus is added back from the
            // packet.
            case (uint)csDefines.P_FE2CL_REP_PC_TRANSPORT_WARP_SUCC:
            {
				sP_FE2CL_REP_PC_TRANSPORT_WARP_SUCC pc = sSocketData.GetStructT<sP_FE2CL_REP_PC_TRANSPORT_WARP_SUCC>(0);
                // no loading needed, same map..

                cnEvent subEvent;

                subEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.RemoveAll);
                cnEvent.SendEvent(subEvent);

                subEvent = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.RemoveAll);
                cnEvent.SendEvent(subEvent);

                subEvent = new cnEvent((int)cnEvent.ManagerType.Bus, (int)cnBusContainer.FuncType.RemoveAll);
                cnEvent.SendEvent(subEvent);

                cnBusContainer.RemoveAddBus(pc.TransportationAppearanceData);

                Vector3 c_pos = new Vector3();
                // The packet position is relative to the bus. A local (1, 0, 2) with the bus at
                // (100, 5, 50) puts the avatar at (101, 5, 52).
                CoordUtil.ServerToClient(ref pc.iLcX, ref pc.iLcY, ref pc.iLcZ, ref c_pos);
                cnBusMoveController statbus = cnBusContainer.SearchBus(pc.TransportationAppearanceData.iT_ID);
                if (statbus)
                {
                    c_pos += statbus.transform.position;
                    mymove.transform.position = c_pos;

                    // The avatar's collision state is tied to the bus and its current position, so
                    // the avatar moves along with it.
                    mymove.enCol.currentBus = statbus;
                    mymove.enCol.busPosition = statbus.transform.position;

                }

                // Sending is re-enabled even when the bus was not found and the position was left
                // unchanged.
                mymove.bEnableSendPacket = true;
                break;
            }

            // A warp by transportation relocates and clears the world only for the warp type. The
            // candy update, the ring reset and the mode forwarding happen for every type.
            case (uint)csDefines.P_FE2CL_REP_PC_WARP_USE_TRANSPORTATION_SUCC:
            {
				sP_FE2CL_REP_PC_WARP_USE_TRANSPORTATION_SUCC pc = sSocketData.GetStructT<sP_FE2CL_REP_PC_WARP_USE_TRANSPORTATION_SUCC>(0);
                cnEvent subEvent;

                subEvent = null;

                Vector3 c_pos = new Vector3();
                CoordUtil.ServerToClient(ref pc.iX, ref pc.iY, ref pc.iZ, ref c_pos);

                // For the warp type the area is loaded, the avatar moved and all four containers
                // cleared, the same order as a goto.
                if (pc.eTT == eTransportationType.eTT_Warp)
                {
                    JalvelorLoader.LoadPosition(c_pos);

                    subEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToPlayer, 8);
                    subEvent[0] = c_pos;
                    cnEvent.SendEvent(subEvent);

                    subEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.RemoveAll);
                    cnEvent.SendEvent(subEvent);

                    subEvent = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.RemoveAll);
                    cnEvent.SendEvent(subEvent);

                    subEvent = new cnEvent((int)cnEvent.ManagerType.Bus, (int)cnBusContainer.FuncType.RemoveAll);
                    cnEvent.SendEvent(subEvent);

                    subEvent = new cnEvent((int)cnEvent.ManagerType.Shiny, (int)cnShinyContainer.FuncType.RemoveAll);
                    cnEvent.SendEvent(subEvent);
                }
                
                mymove.bEnableSendPacket = true;

                // The new candy total goes to the own player as function 9.
                subEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToPlayer, 9);
                subEvent[0] = pc.iCandy;
                cnEvent.SendEvent(subEvent);
				
				// Rings are reset around the converted packet position, even when the avatar was
				// not moved there.
				GameFrameEpContainer.ResetRings(c_pos);

                ReceivePacketToMode(myEvent);		// first receive a packet mode;
                break;
            }

            // An NPC warp relocates the avatar and clears the world. It also drops any instance
            // state and updates the candy, the item slot and the rings.
            case (uint)csDefines.P_FE2CL_REP_PC_WARP_USE_NPC_SUCC:
            {
				sP_FE2CL_REP_PC_WARP_USE_NPC_SUCC pc = sSocketData.GetStructT<sP_FE2CL_REP_PC_WARP_USE_NPC_SUCC>(0);

                Vector3 c_pos = new Vector3();

                CoordUtil.ServerToClient(ref pc.iX, ref pc.iY, ref pc.iZ, ref c_pos);

				JalvelorLoader.LoadPosition(c_pos);

                cnEvent subEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToPlayer, 8);
                subEvent[0] = c_pos;
                cnEvent.SendEvent(subEvent);

                subEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.RemoveAll);
                cnEvent.SendEvent(subEvent);

                subEvent = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.RemoveAll);
                cnEvent.SendEvent(subEvent);

                subEvent = new cnEvent((int)cnEvent.ManagerType.Bus, (int)cnBusContainer.FuncType.RemoveAll);
                cnEvent.SendEvent(subEvent);

                subEvent = new cnEvent((int)cnEvent.ManagerType.Shiny, (int)cnShinyContainer.FuncType.RemoveAll);
                cnEvent.SendEvent(subEvent);

				// LeaveInstance is sent while bInsMap is still true, because the flag and the
				// instance number are cleared just below.
				if (myowstatus.bInsMap)
				{
					subEvent = new cnEvent((int)cnEvent.ManagerType.Mission, (int)cnMissionManager.FuncType.LeaveInstance);
					cnEvent.SendEvent(subEvent);
				}
                
				// Taros come from the packet, and the RX com, instance and ring-race state are
				// reset for the new map.
				myowstatus.iTaros = pc.iCandy;
				myowstatus.iRXCom = 0;
				myowstatus.bInsMap = false;
				myowstatus.iInsMapNum = 0;
				myowstatus.bRingRace = false;

                // eIL__End means the warp changed no item, so no slot is written.
                if(pc.eIL != eItemLocation.eIL__End)
                {
                    subEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 2);
                    subEvent[0] = pc.eIL;
                    subEvent[1] = 0;
                    subEvent[2] = pc.iItemSlotNum;
                    subEvent[3] = pc.Item;
                    cnEvent.SendEvent(subEvent);
                }

				Logger.Log("Receive Warp Npc packet");
				
				// Rings reset around the avatar's current transform position, not the converted
				// packet position.
				GameFrameEpContainer.ResetRings(mymove.transform.position);

                ReceivePacketToMode(myEvent);		// first receive a packet mode;
                break;
            }

            // A failed NPC warp sets the ready flag and re-enables sending, so the avatar is not
            // left frozen while waiting for a warp.
            case (uint)csDefines.P_FE2CL_REP_PC_WARP_USE_NPC_FAIL:
            {
				sP_FE2CL_REP_PC_WARP_USE_NPC_FAIL pc = sSocketData.GetStructT<sP_FE2CL_REP_PC_WARP_USE_NPC_FAIL>(0);

				bJalvelorReadySucc = true;
				Logger.Log("warp fail "+pc.iErrorCode);
				mymove.bEnableSendPacket = true;
				ReceivePacketToMode(myEvent);		// first receive a packet mode;
                break;
            }

            // The own attack on NPCs sets the weapon battery, enters combat and then goes through
            // each result. A found NPC gets its result applied, and each result gets a damage
            // number.
            case (uint)csDefines.P_FE2CL_PC_ATTACK_NPCs_SUCC:
            {
                sP_FE2CL_PC_ATTACK_NPCs_SUCC battack_npc = sSocketData.GetStructT<sP_FE2CL_PC_ATTACK_NPCs_SUCC>(0);
				
				myowstatus.iBatteryWpn = battack_npc.iBatteryW;
				// SendCombatMode sends the combat-begin packet only when combat is not already
				// set. It then restarts the end timer from the current time.
				SendCombatMode();
                for (int i = 0; i < battack_npc.iNPCCnt; ++i)
                {
                    // Result records follow the header at header size plus i record sizes.
                    sAttackResult attack_npc_result =
                        sSocketData.GetStructT<sAttackResult>
                    (Marshal.SizeOf(typeof(sP_FE2CL_PC_ATTACK_NPCs_SUCC))
                     + Marshal.SizeOf(typeof(sAttackResult)) * i);
					
                    Transform NPC = NpcContainer.SearchNpc(attack_npc_result.iID);
                    if (NPC)
                    {
						NpcMoveController NPCMove = NPC.GetComponent(typeof(NpcMoveController)) as NpcMoveController;
						NPCMove.AttackResult(attack_npc_result);
                	}
						
					// set bullet damage
					BulletGenData bgd = new BulletGenData();
					// The damage record goes from the own avatar to the NPC transform; the NPC is
					// null when it was not found.
					bgd.pSrcObject = myuser;
					bgd.pDstObject = NPC;
					
					bgd.m_bDamageNumber = true;
					bgd.m_iPriority = 0;
					// The bomb-style bit must be fully set in iHitFlag. Then the damage type is 7,
					// otherwise 0; every damage record in this method uses the same test.
					if ((attack_npc_result.iHitFlag & (byte)csDefines.AttackResOpt.ATTACK_RESOPT_BOMBSTYLE) == (byte)csDefines.AttackResOpt.ATTACK_RESOPT_BOMBSTYLE)
					{
						bgd.m_iDamageType = 7;
					}
					else
					{
						bgd.m_iDamageType = 0;
					}
					bgd.m_iDamageValue = (int)attack_npc_result.iDamage;
					
					// SetDamage is used for damage that the own avatar deals. Damage taken by the
					// own avatar goes through BulletContainer.Add further down.
					BulletContainer.SetDamage(bgd);
                }

                break;
            }

            // The own attack on mixed targets works like the NPC version, but each result is
            // routed by eCT: NPC results to the NPC container, all other types to the player
            // container.
            case (uint)csDefines.P_FE2CL_PC_ATTACK_CHARs_SUCC:
            {
                sP_FE2CL_PC_ATTACK_CHARs_SUCC battack = sSocketData.GetStructT<sP_FE2CL_PC_ATTACK_CHARs_SUCC>(0);
				myowstatus.iBatteryWpn = battack.iBatteryW;
				SendCombatMode();
                for (int i = 0; i < battack.iTargetCnt; ++i)
                {
                    sAttackResult attack_result =
                        sSocketData.GetStructT<sAttackResult>
                    (Marshal.SizeOf(typeof(sP_FE2CL_PC_ATTACK_CHARs_SUCC))
                     + Marshal.SizeOf(typeof(sAttackResult)) * i);

					// The target stays null when not found, and the damage record is still made
					// with that null destination.
					Transform target = null;
					if (attack_result.eCT == (int)eCharType.eCT_NPC)
					{
						target = NpcContainer.SearchNpc(attack_result.iID);
						if (target)
						{
							NpcMoveController NPCMove = target.GetComponent(typeof(NpcMoveController)) as NpcMoveController;
							NPCMove.AttackResult(attack_result);
						}
					}
					else
					{
						target = UserContainer.SearchPlayer(attack_result.iID);
						if (target)
						{
							UserMoveController NPCMove = target.GetComponent(typeof(UserMoveController)) as UserMoveController;
							NPCMove.AttackResult(attack_result);
						}
					}


					BulletGenData bgd = new BulletGenData();
					bgd.pSrcObject = myuser;
					bgd.pDstObject = target;
					
					bgd.m_bDamageNumber = true;
					bgd.m_iPriority = 0;
					if ((attack_result.iHitFlag & (byte)csDefines.AttackResOpt.ATTACK_RESOPT_BOMBSTYLE) == (byte)csDefines.AttackResOpt.ATTACK_RESOPT_BOMBSTYLE)
					{
						bgd.m_iDamageType = 7;
					}
					else
					{
						bgd.m_iDamageType = 0;
					}
					bgd.m_iDamageValue = (int)attack_result.iDamage;
					
					BulletContainer.SetDamage(bgd);
                }

                break;
            }

            // Another player's attack: on the first result the attacker is looked up and Attack
            // returns a bullet style, which is reused for every later target. If the attacker is
            // missing, the style stays 0 and the source stays null.
            case (uint)csDefines.P_FE2CL_PC_ATTACK_CHARs:
            {
                sP_FE2CL_PC_ATTACK_CHARs attackresult = sSocketData.GetStructT<sP_FE2CL_PC_ATTACK_CHARs>(0);


                Transform Player = null;
				int style = 0;
                for (int i = 0; i < attackresult.iTargetCnt; ++i)
                {
                    sAttackResult ar = sSocketData.GetStructT<sAttackResult>(Marshal.SizeOf(typeof(sP_FE2CL_PC_ATTACK_CHARs))
                                                                             + Marshal.SizeOf(typeof(sAttackResult)) * i);

                    if (i == 0)
                    {
                        Player = UserContainer.SearchPlayer(attackresult.iPC_ID);
                        if (Player)
                        {
							UserMoveController av = Player.GetComponent(typeof(UserMoveController)) as UserMoveController;
							style = av.Attack(ar, (int)AI.CombatDice.CombatResult.eCR_ATTACK_HITMELEE);
                        }
                    }
					
					
					// NPC targets get the result and a bullet of kind 2 from the attacker.
					if (ar.eCT == (int)eCharType.eCT_NPC)
					{
						Transform enemy = NpcContainer.SearchNpc(ar.iID);
						if (enemy)
						{
							NpcMoveController NPCMove = enemy.GetComponent(typeof(NpcMoveController)) as NpcMoveController;
							NPCMove.AttackResult(ar);
							
							AvatarUtil.MakeBullet(Player, enemy, style, 2);
						}
					}
                    else if (mystatus.iID == ar.iID)
                    {
						BulletGenData bgd = new BulletGenData();
						bgd.iBulletType = style;
						bgd.pSrcObject = Player;
						bgd.pDstObject = myuser;
						
						bgd.m_bDamageNumber = true;
						bgd.m_iDamageEvent = (int)DAMAGE_EVENT.BULLET_HIT;
						bgd.m_iPriority = 0;
						if ((ar.iHitFlag & (byte)csDefines.AttackResOpt.ATTACK_RESOPT_BOMBSTYLE) == (byte)csDefines.AttackResOpt.ATTACK_RESOPT_BOMBSTYLE)
						{
							bgd.m_iDamageType = 7;
						}
						else
						{
							bgd.m_iDamageType = 0;
						}
						bgd.m_iDamageValue = (int)ar.iDamage;
						
						BulletContainer.Add(bgd);
						
						SendCombatMode();
						
                        cnEvent subevent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToPlayer, 11);
                        subevent[0] = ar;
                        cnEvent.SendEvent(subevent);
                    }
					else
                    {
						// Other player targets get the result and a bullet of kind 3.
						Transform enemy = UserContainer.SearchPlayer(ar.iID);
						if (enemy)
						{
							UserMoveController av = enemy.GetComponent(typeof(UserMoveController)) as UserMoveController;
							av.AttackResult(ar);
							
							AvatarUtil.MakeBullet(Player, enemy, style, 3);
						}
                    }
                }

                break;
            }
            // Another player's attack on NPCs uses the same first-result style lookup; every
            // target is searched among NPCs only.
            case (uint)csDefines.P_FE2CL_PC_ATTACK_NPCs:
            {
                sP_FE2CL_PC_ATTACK_NPCs attackresult = sSocketData.GetStructT<sP_FE2CL_PC_ATTACK_NPCs>(0);


                Transform Player = null;
				int style = 0;
                for (int i = 0; i < attackresult.iNPCCnt; ++i)
                {
                    sAttackResult ar = sSocketData.GetStructT<sAttackResult>(Marshal.SizeOf(typeof(sP_FE2CL_PC_ATTACK_NPCs))
                                                                             + Marshal.SizeOf(typeof(sAttackResult)) * i);

                    if (i == 0)
                    {
                        Player = UserContainer.SearchPlayer(attackresult.iPC_ID);
                        if (Player)
                        {
							UserMoveController av = Player.GetComponent(typeof(UserMoveController)) as UserMoveController;
							style = av.Attack(ar, (int)AI.CombatDice.CombatResult.eCR_ATTACK_HITMELEE);
							
                        }
                    }

                    Transform enemy = NpcContainer.SearchNpc(ar.iID);
                    if (enemy)
                    {
						NpcMoveController NPCMove = enemy.GetComponent(typeof(NpcMoveController)) as NpcMoveController;
						NPCMove.AttackResult(ar); 
						
						AvatarUtil.MakeBullet(Player, enemy, style, 2);
                    }

                }


                break;
            }
            // An NPC attacking players takes its style from Attack with the success result. The
            // own avatar is hit through a queued damage record; other players get the result and a
            // bullet.
            case (uint)csDefines.P_FE2CL_NPC_ATTACK_PCs:
            {
                sP_FE2CL_NPC_ATTACK_PCs attackresult = sSocketData.GetStructT<sP_FE2CL_NPC_ATTACK_PCs>(0);
				// The own ID is read once before the loop and compared with each target.
				int myID = mystatus.iID;
                cnEvent subEvent;
                Transform NPC = null;
                Transform player = null;
				int style = 0;
                for (int i = 0; i < attackresult.iPCCnt; ++i)
                {
                    sAttackResult ar = sSocketData.GetStructT<sAttackResult>(Marshal.SizeOf(typeof(sP_FE2CL_NPC_ATTACK_PCs))
                                                                             + Marshal.SizeOf(typeof(sAttackResult)) * i);

                    if (i == 0)
                    {
                        // The attacking NPC is found on the first result only, and the NPC and its
                        // style are kept for the rest.
                        NPC = NpcContainer.SearchNpc(attackresult.iNPC_ID);
                        if (NPC)
                        {
							NpcMoveController NPCMove = NPC.GetComponent(typeof(NpcMoveController)) as NpcMoveController;
							style = NPCMove.Attack(ar, (int)AI.CombatDice.CombatResult.eCR_ATTACK_SUCC);
                        }
                    }

                    if (myID == ar.iID)
                    {
						BulletGenData bgd = new BulletGenData();
						bgd.iBulletType = style;
						bgd.pSrcObject = NPC;
						bgd.pDstObject = myuser;
						
						bgd.m_bDamageNumber = true;
						bgd.m_iDamageEvent = (int)DAMAGE_EVENT.BULLET_HIT;
						bgd.m_iPriority = 0;
						if ((ar.iHitFlag & (byte)csDefines.AttackResOpt.ATTACK_RESOPT_BOMBSTYLE) == (byte)csDefines.AttackResOpt.ATTACK_RESOPT_BOMBSTYLE)
						{
							bgd.m_iDamageType = 7;
						}
						else
						{
							bgd.m_iDamageType = 0;
						}
						bgd.m_iDamageValue = (int)ar.iDamage;
						
						BulletContainer.Add(bgd);
						
						SendCombatMode();
						
                        subEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToPlayer, 11);
                        subEvent[0] = ar;
                        cnEvent.SendEvent(subEvent);
                    }
                    else
                    {
                        player = UserContainer.SearchPlayer(ar.iID);
                        if (player)
                        {
							UserMoveController av = player.GetComponent(typeof(UserMoveController)) as UserMoveController;
							av.AttackResult(ar); 
							
							AvatarUtil.MakeBullet(NPC, player, style, 3);
                        }
                    }

                }


                break;
            }

            // A character attacking characters: the attacker and every target are searched among
            // NPCs, and style is set from the first result.
            case (uint)csDefines.P_FE2CL_CHARACTER_ATTACK_CHARACTERs:
            {
                sP_FE2CL_CHARACTER_ATTACK_CHARACTERs cacc = sSocketData.GetStructT<sP_FE2CL_CHARACTER_ATTACK_CHARACTERs>(0);
                
                Transform owner = null;
				int style = 0;
                for (int i = 0; i < cacc.iTargetCnt; ++i)
                {
                    sAttackResult sar = sSocketData.GetStructT<sAttackResult>(Marshal.SizeOf(typeof(sP_FE2CL_CHARACTER_ATTACK_CHARACTERs))
                                                                              + Marshal.SizeOf(typeof(sAttackResult)) * i);

                    if (i == 0)
                    {
                        owner = NpcContainer.SearchNpc(cacc.iCharacterID);
                        if (owner)
                        {
							NpcMoveController NPCMove = owner.GetComponent(typeof(NpcMoveController)) as NpcMoveController;
							style = NPCMove.Attack(sar, (int)AI.CombatDice.CombatResult.eCR_ATTACK_HITMELEE);
                        }
                    }

					Transform enemy = NpcContainer.SearchNpc(sar.iID);
					if (enemy)
					{
						NpcMoveController NPCMove = enemy.GetComponent(typeof(NpcMoveController)) as NpcMoveController;
						NPCMove.AttackResult(sar); 
						
						AvatarUtil.MakeBullet(owner, enemy, style, 2);
					}

                }

                break;
            }
            // An NPC attacking mixed targets: the result type passed to Attack depends on the
            // first target, success for a player and melee hit otherwise. Later targets are then
            // routed by their own type.
            case (uint)csDefines.P_FE2CL_NPC_ATTACK_CHARs:
            {
                sP_FE2CL_NPC_ATTACK_CHARs attackresult = sSocketData.GetStructT<sP_FE2CL_NPC_ATTACK_CHARs>(0);
                int myID = mystatus.iID;
                Transform owner = null;
				int style = 0;
                for (int i = 0; i < attackresult.iTargetCnt; ++i)
                {
                    sAttackResult sar = sSocketData.GetStructT<sAttackResult>(Marshal.SizeOf(typeof(sP_FE2CL_NPC_ATTACK_CHARs))
                                                                              + Marshal.SizeOf(typeof(sAttackResult)) * i);

                    if (i == 0)
                    {
                        owner = NpcContainer.SearchNpc(attackresult.iNPC_ID);
                        if (owner)
                        {
							NpcMoveController NPCMove = owner.GetComponent(typeof(NpcMoveController)) as NpcMoveController;
							if(sar.eCT == (int)eCharType.eCT_PC)
								style = NPCMove.Attack(sar, (int)AI.CombatDice.CombatResult.eCR_ATTACK_SUCC);
							else
								style = NPCMove.Attack(sar, (int)AI.CombatDice.CombatResult.eCR_ATTACK_HITMELEE);
                        }
                    }
					
					// Player targets split into the own avatar, which gets a queued damage record,
					// combat and the player reaction, and other players, which get the result and
					// a bullet of kind 3.
					if (sar.eCT == (int)eCharType.eCT_PC)
					{
						if (sar.iID == myID)
						{
							BulletGenData bgd = new BulletGenData();
							bgd.iBulletType = style;
							bgd.pSrcObject = owner;
							bgd.pDstObject = myuser;
							
							bgd.m_bDamageNumber = true;
							bgd.m_iDamageEvent = (int)DAMAGE_EVENT.BULLET_HIT;
							bgd.m_iPriority = 0;
							if ((sar.iHitFlag & (byte)csDefines.AttackResOpt.ATTACK_RESOPT_BOMBSTYLE) == (byte)csDefines.AttackResOpt.ATTACK_RESOPT_BOMBSTYLE)
							{
								bgd.m_iDamageType = 7;
							}
							else
							{
								bgd.m_iDamageType = 0;
							}
							bgd.m_iDamageValue = (int)sar.iDamage;
							
							BulletContainer.Add(bgd);
							
							SendCombatMode();
							
	                        // hero hit from npc get recv react.
	                        cnEvent subevent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToPlayer, 11);
	                        subevent[0] = sar;
	                        cnEvent.SendEvent(subevent);
						}
						else
                    	{
							Transform player = UserContainer.SearchPlayer(sar.iID);
							if (player)
							{
								UserMoveController av = player.GetComponent(typeof(UserMoveController)) as UserMoveController;
								av.AttackResult(sar);
								
								AvatarUtil.MakeBullet(owner, player, style, 3);
							}
                    	}
					}
					else
					{
						// NPC targets get their result and a bullet of kind 2.
						Transform target = NpcContainer.SearchNpc(sar.iID);
						if(target)
						{
							NpcMoveController npc = target.GetComponent(typeof(NpcMoveController)) as NpcMoveController;
							npc.AttackResult(sar);
							
							AvatarUtil.MakeBullet(owner, target, style, 2);
						}
					}

                }


                break;
            }
            // The reply to the own rocket fire goes to the own player as function 12.
            case (uint)csDefines.P_FE2CL_REP_PC_ROCKET_STYLE_FIRE_SUCC:
            {
                sP_FE2CL_REP_PC_ROCKET_STYLE_FIRE_SUCC bsc = sSocketData.GetStructT<sP_FE2CL_REP_PC_ROCKET_STYLE_FIRE_SUCC>(0);


                cnEvent subevent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToPlayer, 12);
                subevent[0] = bsc;
                cnEvent.SendEvent(subevent);
                

                break;
            }
            // Another player's rocket fire goes to that player's element as function 10.
            case (uint)csDefines.P_FE2CL_PC_ROCKET_STYLE_FIRE:
            {
                sP_FE2CL_PC_ROCKET_STYLE_FIRE rsc = sSocketData.GetStructT<sP_FE2CL_PC_ROCKET_STYLE_FIRE>(0);

                cnEvent subevent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToElement, 10);
                subevent[0] = rsc.iPC_ID;
                subevent[1] = rsc;
                cnEvent.SendEvent(subevent);

                break;
            }
            // The own grenade fire reply goes to player function 13; another player's grenade goes
            // to element function 11.
            case (uint)csDefines.P_FE2CL_REP_PC_GRENADE_STYLE_FIRE_SUCC:
            {
                sP_FE2CL_REP_PC_GRENADE_STYLE_FIRE_SUCC gsc = sSocketData.GetStructT<sP_FE2CL_REP_PC_GRENADE_STYLE_FIRE_SUCC>(0);


                cnEvent subevent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToPlayer, 13);
                subevent[0] = gsc;
                cnEvent.SendEvent(subevent);
                

                break;
            }
            case (uint)csDefines.P_FE2CL_PC_GRENADE_STYLE_FIRE:
            {
                sP_FE2CL_PC_GRENADE_STYLE_FIRE gsc = sSocketData.GetStructT<sP_FE2CL_PC_GRENADE_STYLE_FIRE>(0);

                cnEvent subevent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToElement, 11);
                subevent[0] = gsc.iPC_ID;
                subevent[1] = gsc;
                cnEvent.SendEvent(subevent);

                break;
            }
            // For a rocket hit, the element event carries the shooter ID, the bullet ID and the
            // bullet at indexes 0 to 2. For shots from this client, the damage is applied here;
            // for other shooters, the targets are stored from index 3 and the event is sent at the
            // end.
            case (uint)csDefines.P_FE2CL_PC_ROCKET_STYLE_HIT:
            {
                // The own ID decides, per packet, whether this client fired the rocket.
                int ownerid = mystatus.iID;
                cnEvent subevent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToElement, 12);
                sP_FE2CL_PC_ROCKET_STYLE_HIT hitpacket = sSocketData.GetStructT<sP_FE2CL_PC_ROCKET_STYLE_HIT>(0);
                subevent[0] = hitpacket.iPC_ID;
                subevent[1] = (int)hitpacket.iBulletID;
                subevent[2] = hitpacket.Bullet;

                for (int i = 0; i < hitpacket.iTargetCnt; ++i)
                {
                    sAttackResult sourcedamage = sSocketData.GetStructT<sAttackResult>(Marshal.SizeOf(typeof(sP_FE2CL_PC_ROCKET_STYLE_HIT))
                                                                                       + Marshal.SizeOf(typeof(sAttackResult)) * i);

                    {
						Transform target = null;
						
                		// Targets are resolved by type: NPCs through the NPC container and players
                		// through the player container. Any other type leaves the target null.
                		if (sourcedamage.eCT == (int)eCharType.eCT_NPC)
						{
							target = NpcContainer.SearchNpc(sourcedamage.iID);
							if (target)
							{
								NpcMoveController NPCMove = target.GetComponent(typeof(NpcMoveController)) as NpcMoveController;
								NPCMove.AttackResult(sourcedamage); 
							}
						}
                		else if (sourcedamage.eCT == (int)eCharType.eCT_PC)
						{
							target = UserContainer.SearchPlayer(sourcedamage.iID);
							if (target)
							{
								UserMoveController av = target.GetComponent(typeof(UserMoveController)) as UserMoveController;
								av.AttackResult(sourcedamage);
							}
						}
						
						// Unfound targets are skipped, so their index 3 + i is never set. With
						// three targets and the second missing, only indexes 3 and 5 are filled.
						if (target == null)
							continue;
						
						
						// For this client's own shot, combat starts, the damage number is set, and
						// the hit is applied to the target's components right away.
						if (hitpacket.iPC_ID == ownerid)
						{
							SendCombatMode();
							
							BulletGenData bgd = new BulletGenData();
							bgd.pSrcObject = myuser;
							bgd.pDstObject = target;
							
							bgd.m_bDamageNumber = true;
							bgd.m_iPriority = 0;
							if ((sourcedamage.iHitFlag & (byte)csDefines.AttackResOpt.ATTACK_RESOPT_BOMBSTYLE) == (byte)csDefines.AttackResOpt.ATTACK_RESOPT_BOMBSTYLE)
							{
								bgd.m_iDamageType = 7;
							}
							else
							{
								bgd.m_iDamageType = 0;
							}
							bgd.m_iDamageValue = (int)sourcedamage.iDamage;
							
							BulletContainer.SetDamage(bgd);
							
                            SendCombatMode();
                            // The damage event holds the type, the value and the source avatar at
                            // indexes 0 to 2, and every Damage call below takes it.
                            cnEvent damage = new cnEvent
                                ();
                            damage[0] = bgd.m_iDamageType;
							damage[1] = bgd.m_iDamageValue;
                            damage[2] = myuser;
							
							if (target)
							{
								// NPC targets get Damage on both the move controller and
								// DamageMotion when present; player targets get Damage on
								// cnAvatarStatus.
								if (sourcedamage.eCT == (int)eCharType.eCT_NPC)
								{
		                            NpcMoveController nm = target.GetComponent(typeof(NpcMoveController)) as NpcMoveController;
		                            if (nm)
		                            {
		                                nm.Damage(damage);
		                            }
		                            DamageMotion dm = target.GetComponent(typeof(DamageMotion)) as DamageMotion;
		                            if (dm)
		                            {
		                                dm.Damage(damage);
		                            }
								}
								else if (sourcedamage.eCT == (int)eCharType.eCT_PC)
								{
									cnAvatarStatus av = target.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
									if (av)
									{
										av.Damage(damage);
									}
								}
							}
                        }
                        else
                        {
                            // Another shooter's hit stores the target after the three leading
                            // values, one index per result.
                            subevent[3 + i] = target;
                        }
                    }
                }


                // The element event is sent only for other shooters; the own hits were already
                // applied above.
                if (hitpacket.iPC_ID != ownerid)
                {
                    cnEvent.SendEvent(subevent);
                }
                break;
            }
            // A grenade hit follows the rocket-hit layout. Every target, whatever its type, is
            // resolved through the NPC container's element function 3.
            case (uint)csDefines.P_FE2CL_PC_GRENADE_STYLE_HIT:
            {

                int ownerid = mystatus.iID;
                sP_FE2CL_PC_GRENADE_STYLE_HIT hitpacket = sSocketData.GetStructT<sP_FE2CL_PC_GRENADE_STYLE_HIT>(0);
                cnEvent subevent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToElement, 12);
                subevent[0] = hitpacket.iPC_ID;
                subevent[1] = (int)hitpacket.iBulletID;
                subevent[2] = hitpacket.Bullet;

                for (int i = 0; i < hitpacket.iTargetCnt; ++i)
                {
                    sAttackResult sourcedamage = sSocketData.GetStructT<sAttackResult>(Marshal.SizeOf(typeof(sP_FE2CL_PC_GRENADE_STYLE_HIT))
                                                                                       + Marshal.SizeOf(typeof(sAttackResult)) * i);

                    // The element handler is given the ID and the result, and it returns the
                    // transform at index 0. An empty reply means no such NPC, and that target is
                    // skipped.
                    cnEvent getrealrhs = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.SendToElement, 3);
                    getrealrhs[0] = sourcedamage.iID;
                    getrealrhs[1] = sourcedamage;
                    cnEvent.SendEvent(getrealrhs);
					if (getrealrhs.GetCount() <= 0)
						continue;
                    Transform RealRHS = (Transform)getrealrhs[0];
                    
                    {
						// For this client's own grenade, the damage number is set and the hit is
						// applied here to the NPC components.
						if (hitpacket.iPC_ID == ownerid)
						{
							SendCombatMode();
							
							BulletGenData bgd = new BulletGenData();
							bgd.pSrcObject = myuser;
							bgd.pDstObject = RealRHS;
							
							bgd.m_bDamageNumber = true;
							bgd.m_iPriority = 0;
							if ((sourcedamage.iHitFlag & (byte)csDefines.AttackResOpt.ATTACK_RESOPT_BOMBSTYLE) == (byte)csDefines.AttackResOpt.ATTACK_RESOPT_BOMBSTYLE)
							{
								bgd.m_iDamageType = 7;
							}
							else
							{
								bgd.m_iDamageType = 0;
							}
							bgd.m_iDamageValue = (int)sourcedamage.iDamage;
							
							BulletContainer.SetDamage(bgd);
							
	                        	SendCombatMode();
	                        	cnEvent damage = new cnEvent();
	                            damage[0] = bgd.m_iDamageType;
								damage[1] = bgd.m_iDamageValue;
	                            damage[2] = myuser;
								
								if (RealRHS)
								{
		                            NpcMoveController nm = RealRHS.GetComponent(typeof(NpcMoveController)) as NpcMoveController;
		                            if (nm)
		                            {
		                                nm.Damage(damage);
		                            }
		                            DamageMotion dm = RealRHS.GetComponent(typeof(DamageMotion)) as DamageMotion;
		                            if (dm)
		                            {
		                                dm.Damage(damage);
		                            }
								}
                        }
                        else
                        {
                            // Another shooter's targets are stored at 3 + i for the element event
                            // sent below.
                            subevent[3 + i] = RealRHS;
                        }
                    }
                }


                if (hitpacket.iPC_ID != ownerid)
                {
                    cnEvent.SendEvent(subevent);
                }
                break;
            }

			// An item move updates the slots through function 10, plays equip or unequip sounds by
			// slot, and may ask to leave a vehicle. Finally it hides the pistol again while riding
			// and hands the packet to the mode.
			case (uint)csDefines.P_FE2CL_PC_ITEM_MOVE_SUCC:
			{
				sP_FE2CL_PC_ITEM_MOVE_SUCC pc = sSocketData.GetStructT<sP_FE2CL_PC_ITEM_MOVE_SUCC>(0);	
				cnEvent subev = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 10);
				
				subev[0] = pc;
				cnEvent.SendEvent(subev);
				
				
				bool bFrommyuser = false;
				Logger.Log("from : " + pc.FromSlotItem.iOpt + " To: " + pc.ToSlotItem.iOpt);
				// Unequip: moving from location value 0 into the inventory. The sound depends on
				// the slot left.
				if (pc.eTo == eItemLocation.eIL_Inven && (int)pc.eFrom == 0)
				{

					// Slots 0 and 7 play the weapon sound and 1 to 6 the clothing sound. Slot 8
					// plays the clothing sound and sends a vehicle-off request, and any other slot
					// plays nothing.
					switch((uint)pc.iFromSlotNum)
					{
					case (0):
					{
						SoundUtil.Playsound("Weapon_Unequipped");
						bFrommyuser = true;
						break;
					}
                    case (7):
                    {
                        SoundUtil.Playsound("Weapon_Unequipped");
						bFrommyuser = true;
						break;
                    }
					case (1):
					{
						SoundUtil.Playsound("Clothing_Unequipped");
						break;
					}
					case (2):
					{
						SoundUtil.Playsound("Clothing_Unequipped");
						break;
					}
					case (3):
					{
						SoundUtil.Playsound("Clothing_Unequipped");
						break;
					}
					case (4):
					{
						SoundUtil.Playsound("Clothing_Unequipped");
						break;
					}
					case (5):
					{
						SoundUtil.Playsound("Clothing_Unequipped");
						break;
					}
					case (6):
					{
						SoundUtil.Playsound("Clothing_Unequipped");
						break;
					}
					case (8):
					{ //jetpack
						SoundUtil.Playsound("Clothing_Unequipped");

                        // The vehicle-off request has no fields set; its reply is handled by the
                        // vehicle-off case further down.
                        sP_CL2FE_REQ_PC_VEHICLE_OFF pkt = new sP_CL2FE_REQ_PC_VEHICLE_OFF();

                        cnEvent.SendPacket(
                            Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_VEHICLE_OFF)),
                            (uint)csDefines.P_CL2FE_REQ_PC_VEHICLE_OFF, pkt);
				break;
					}
					}

					}


				// Equip: moving from the inventory into location value 0. Slot 8 has no case in
				// this direction, so equipping it plays no sound here.
				if ((int)pc.eTo == 0 && pc.eFrom == eItemLocation.eIL_Inven)
				{
					switch((uint)pc.iToSlotNum)
					{
					case (0):
					{
						SoundUtil.Playsound("Weapon_Equipped");
						bFrommyuser = true;
						break;
					}
                    case (7): // jetpack
					{
						SoundUtil.Playsound("Weapon_Equipped");
						bFrommyuser = true;
						break;
					}
					case (1):
					{
						SoundUtil.Playsound("Clothing_Equipped");
						Logger.Log("csDefines.EQUIP_SLOT_..");
						break;
					}
					case (2):
					{
						SoundUtil.Playsound("Clothing_Equipped");
						Logger.Log("csDefines.EQUIP_SLOT_..");
						break;
					}
					case (3):
					{
						SoundUtil.Playsound("Clothing_Equipped");
						Logger.Log("csDefines.EQUIP_SLOT_..");
						break;
					}
					case (4):
					{
						SoundUtil.Playsound("Clothing_Equipped");
						Logger.Log("csDefines.EQUIP_SLOT_..");
						break;
					}
					case (5):
					{
						SoundUtil.Playsound("Clothing_Equipped");
						Logger.Log("csDefines.EQUIP_SLOT_..");
						break;
					}
					case (6):
					{
						SoundUtil.Playsound("Clothing_Equipped");
						Logger.Log("csDefines.EQUIP_SLOT_..");
						break;
						}
					}
				}
				// UserContainer.GetPlayer gives the own avatar, whichever player the move was for.
				Transform player2 = UserContainer.GetPlayer();
				cnAvatarAnimation anim = player2.GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;
				cnAvatarStatus avatarStatus = player2.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
				// While the own avatar rides, the left pistol is hidden again after the slot
				// changes.
				if (anim.iVehicle > 0)
				{
					Logger.Log("jfkshfkjewjflewjfirwjflejfiweljfiewljfil1!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!D");
					avatarStatus.actorSkin.LinkObjectActive(ActorSkinCombiner.AttachName.LeftPistol,false);
				}

                ReceivePacketToMode(myEvent);		// first receive a packet mode;

                break;
			}
			
			
			// An item delete reads the old table ID first, because the slot is then overwritten
			// with a blank item. The old ID is passed to CheckUseQuickitem at the end.
			case (uint)csDefines.P_FE2CL_REP_PC_ITEM_DELETE_SUCC:
			{
				sP_FE2CL_REP_PC_ITEM_DELETE_SUCC pc = sSocketData.GetStructT<sP_FE2CL_REP_PC_ITEM_DELETE_SUCC>(0);
				cnEvent getslot = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 0);
				// The slot query takes location, 0 and slot number as arguments, and the entity
				// comes back at index 0.
				cnEvent.SendEvent(getslot, new object[]{(int)eItemLocation.eIL_Inven, 0, pc.iSlotNum});
				OCSlotEntity oldslot = (OCSlotEntity)getslot[0];
				int tableid = oldslot.Item.iItemTableID;

				// A blank item with iID 0 is what the slot is set to when it is cleared.
				sItemBase sApparent = new sItemBase();

				cnEvent subev = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 2);
				sApparent.iID = 0;
                // eIL__End means no slot to clear, but the weight update and the mode forwarding
                // still run.
                if (pc.eIL != eItemLocation.eIL__End)
                {
                    subev[0] = pc.eIL;
                    subev[1] = 0;
                    subev[2] = pc.iSlotNum;
                    subev[3] = sApparent;
                    cnEvent.SendEvent(subev);
                }

                // update weight
				subev = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.DeleteItem);
				cnEvent.SendEvent(subev);
                ReceivePacketToMode(myEvent);		// first receive a packet mode;
				InventoryManagerScript.CheckUseQuickitem(tableid);
				break;
			}

			// Giving an item writes it into the reported slot unless the location is eIL__End,
			// then hands the packet to the mode.
			case (uint)csDefines.P_FE2CL_REP_PC_GIVE_ITEM_SUCC:
			{
				sP_FE2CL_REP_PC_GIVE_ITEM_SUCC pc = sSocketData.GetStructT<sP_FE2CL_REP_PC_GIVE_ITEM_SUCC>(0);
                if(pc.eIL != eItemLocation.eIL__End)
                {
                    cnEvent subev = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 2);
                    subev[0] = pc.eIL;
                    subev[1] = 0;
                    subev[2] = pc.iSlotNum;
                    subev[3] = pc.Item;
                    Logger.Log("P_FE2CL_REP_PC_GIVE_ITEM_SUCC " + pc.iSlotNum + " " + pc.Item.iID + " " + pc.Item.iOpt);
                    cnEvent.SendEvent(subev);
                }
                ReceivePacketToMode(myEvent);		// first receive a packet mode;
				break;
			}
			
			case (uint)csDefines.P_FE2CL_REP_PC_GIVE_ITEM_FAIL:
			{
				break;
			}
			
			// A special-state reply is applied only when its ID is the own avatar's.
			case (uint)csDefines.P_FE2CL_REP_PC_SPECIAL_STATE_SWITCH_SUCC:
			{
				sP_FE2CL_REP_PC_SPECIAL_STATE_SWITCH_SUCC pc = sSocketData.GetStructT<sP_FE2CL_REP_PC_SPECIAL_STATE_SWITCH_SUCC>(0);
				if (mystatus.iID == pc.iPC_ID)
				{
					mystatus.ProcessSpecialState(pc.iSpecialState, pc.iReqSpecialStateFlag);
				}
				break;
			}
			
			case (uint)csDefines.P_FE2CL_REP_PC_SPECIAL_STATE_SWITCH_FAIL:
			{
				break;
			}

            // Getting on a vehicle: the pistol is hidden and the vehicle type is read from equip
            // slot 8. The effect plays, LoadVehicle starts polling, and the speed and clothes are
            // updated. An active nano is switched off by request, and two cooltimes are reset.
            case (uint)csDefines.P_FE2CL_PC_VEHICLE_ON_SUCC:
            {
				Transform player2 = UserContainer.GetPlayer();
                cnOwnAvatarStatus ownAvatarStatus = player2.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
				cnAvatarAnimation anim = player2.GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;
				cnAvatarStatus avatarStatus = player2.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
				avatarStatus.actorSkin.LinkObjectActive(ActorSkinCombiner.AttachName.LeftPistol,false);
				ItemElement te = ( (ItemElement) TableContainer.GetTableData ((int)TableContainer.TableObject.VehicleItemTable, 0, avatarStatus.iEquipSlot[8]) );
				
				anim.iVehicle = te.m_iEquipType;
				anim.AvatarMoveForce(0);
				
				GameObject lookatEffect = EffectController.InstantiateEffect(832, player2.position, player2.rotation);
				
                cnFirstUseSysManager.CheckCondition(72);
				StartCoroutine(LoadVehicle(player2));

				Status playerStatus = player2.GetComponent(typeof(Status)) as Status;
				playerStatus.UpdateVehicleSpd();
				
				
				cnEvent powerBar = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.SetAvatarClothes);
				cnEvent.SendEvent(powerBar);
				
				// Slot -1 in the nano-active request is sent only while a nano slot is active
				// (index 0 or more).
				sP_CL2FE_REQ_NANO_ACTIVE pkt = new sP_CL2FE_REQ_NANO_ACTIVE();
				
				pkt.iNanoSlotNum = -1;
				
				if (avatarStatus.iCurActiveNanoSlot >= 0)
				{
					cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_NANO_ACTIVE)),
					                   (uint)csDefines.P_CL2FE_REQ_NANO_ACTIVE, pkt);
				}

				
				GameCondition.SetUpdateCoolTime(9);//CT_EQUIPPED_NANO_COOL
				GameCondition.SetUpdateCoolTime(10);//CT_ACTIVE_NANO_COOL
				
				cnSystemMessageManager.SetFocusOUt(false);
				
				SoundUtil.Playsound("Vehicle_GetOn");
                break;
            }
            // A vehicle-on failure only releases focus so the player can act again, as does a
            // vehicle-off failure.
            case (uint)csDefines.P_FE2CL_PC_VEHICLE_ON_FAIL:
            {
				cnSystemMessageManager.SetFocusOUt(false);
                break;
            }

            // Getting off clears the vehicle type, plays the same effect and shows the pistol. It
            // destroys the vehicle object, or stops the loader by name if there is none, and then
            // stops the vehicle sound.
            case (uint)csDefines.P_FE2CL_PC_VEHICLE_OFF_SUCC:
            {
				Transform player2 = UserContainer.GetPlayer();
                cnAvatarAnimation anim = player2.GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;
				cnAvatarStatus avatarStatus = player2.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;

				anim.iVehicle = 0;
				anim.AvatarMoveForce(0);
				
				GameObject effect = EffectController.InstantiateEffect(832,player2.position,player2.rotation);
				
				avatarStatus.actorSkin.LinkObjectActive(ActorSkinCombiner.AttachName.LeftPistol, true);
				if (avatarStatus.VehicleObj)
				{
				    Logger.Log("Vehicle Destroy");
					Destroy(avatarStatus.VehicleObj);
					avatarStatus.VehicleObj = null;
				}
				else
				{
					Logger.Log("Vehicle StopCoroutine");
					StopCoroutine("LoadVehicle");
				}
				
				// The stored vehicle sound object is stopped, destroyed and cleared, so it is not
				// stopped twice.
				if (SoundObj)
				{
				    SoundObj.audio.Stop();
				    Destroy(SoundObj);
				    SoundObj = null;
				}
				
				
				// The speed is recalculated after the vehicle type has been cleared above.
				Status playerStatus = player2.GetComponent(typeof(Status)) as Status;
				playerStatus.UpdateVehicleSpd();
				
				
				cnEvent powerBar = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.SetAvatarClothes);
				cnEvent.SendEvent(powerBar);
				cnSystemMessageManager.SetFocusOUt(false);
				
				SoundUtil.Playsound("Vehicle_GetOff");
                break;
            }
            case (uint)csDefines.P_FE2CL_PC_VEHICLE_OFF_FAIL:
            {
				cnSystemMessageManager.SetFocusOUt(false);
                break;
            }
			// A state change for any player tells the user-store mode when that mode is current.
			// It sets inventory mode only for the store-ready state, records the store state, and
			// then applies vehicle changes.
			case (uint)csDefines.P_FE2CL_PC_STATE_CHANGE:
			{
                // Other player event : 0 : Normal, 3 : Sit , 6 : Player Shop, 8 : Taxi
                sP_FE2CL_PC_STATE_CHANGE pc = sSocketData.GetStructT<sP_FE2CL_PC_STATE_CHANGE>(0);

                Transform player = UserContainer.SearchPlayer(pc.iPC_ID);

                if (player)
                {
					// The store mode gets element function 7 with the player ID and the state.
					if (CurrentMode == GameModes[(int)eGameMode.UserStore])
					{
                        cnEvent subEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 7);
                        cnEvent.SendEvent(subEvent, pc.iPC_ID, (int)pc.iState);
					}

                    Status playerStatus = player.GetComponent(typeof(Status)) as Status;
                    cnAvatarAnimation anim = player.GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;
                    cnAvatarStatus avatarStatus = player.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
					// Any state other than store ready turns inventory mode off.
					if (pc.iState == (int)ePCState.ePC_STORE_READY)
					{
						anim.SetInvenMode(true);
					}
					else
					{
						anim.SetInvenMode(false);
					}
					
					playerStatus.SetStreetStore(pc.iState);

                    if (pc.iState == (int)ePCState.eAVATAR_RIDING)
                    {
                        Transform avatar = UserContainer.GetPlayer();
                        Status avatarRealStatus = avatar.GetComponent(typeof(Status)) as Status;

                        // The riding branch skips the own avatar, which the vehicle-on reply
                        // handles.
                        if (avatarRealStatus.iID != pc.iPC_ID)
                        {
                            avatarStatus.actorSkin.LinkObjectActive(ActorSkinCombiner.AttachName.LeftPistol, false);
                            ItemElement te = ((ItemElement)TableContainer.GetTableData((int)TableContainer.TableObject.VehicleItemTable, 0, avatarStatus.iEquipSlot[8]));

                            anim.iVehicle = te.m_iEquipType;
                            Logger.Log("Vehicle StartCoroutine" + pc.iPC_ID);
                            anim.AvatarMoveForce(0);
                            StartCoroutine(LoadVehicle(player));
                            playerStatus.UpdateVehicleSpd();
                        }
                    }
                    else if (pc.iState == (int)ePCState.ePC_NORMAL || pc.iState == (int)ePCState.eBODY_CONDITION_SITTING || pc.iState == (int)ePCState.eBODY_CONDITION_SITTING_CHAIR || pc.iState == (int)ePCState.eBODY_HIT)
                    {
                        avatarStatus.actorSkin.LinkObjectActive(ActorSkinCombiner.AttachName.LeftPistol, true);
                        anim.iVehicle = 0;
                        anim.AvatarMoveForce(0);
						
						if (avatarStatus.VehicleObj)
                        {
                            Logger.Log("Vehicle Destroy");
                            Destroy(avatarStatus.VehicleObj);
                            avatarStatus.VehicleObj = null;
                        }
                        else
                        {
                            Logger.Log("Vehicle StopCoroutine");
                            StopCoroutine("LoadVehicle");
                        }
                        playerStatus.UpdateVehicleSpd();
                    }
                }

                break;
            }
            // A special-state change for any player applies the state, then turns inventory mode
            // on exactly when the street-stall bit is set.
            case (uint)csDefines.P_FE2CL_PC_SPECIAL_STATE_CHANGE:
            {
                sP_FE2CL_PC_SPECIAL_STATE_CHANGE pc = sSocketData.GetStructT<sP_FE2CL_PC_SPECIAL_STATE_CHANGE>(0);

                Transform player = UserContainer.SearchPlayer(pc.iPC_ID);

                if (player)
                {
                    Status playerStatus = player.GetComponent(typeof(Status)) as Status;
					playerStatus.ProcessSpecialState(pc.iSpecialState, pc.iReqSpecialStateFlag);
					cnAvatarAnimation anim = player.GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;
					// For example, a state with the stall bit and others set still turns inventory
					// mode on; clearing only that bit turns it off.
					if ((pc.iSpecialState & (int)csDefines.CN_SPECIAL_STATE_FLAG__STREETSTALL) != 0)
					{
						anim.SetInvenMode(true);
					}
					else
					{
						anim.SetInvenMode(false);
					}

                }

                break;
            }

            // A GM set-value reply goes to the own player as function 15.
            case (uint)csDefines.P_FE2CL_GM_REP_PC_SET_VALUE:
            {
				sP_FE2CL_GM_REP_PC_SET_VALUE pc = sSocketData.GetStructT<sP_FE2CL_GM_REP_PC_SET_VALUE>(0);
                cnEvent cnevtOnLeveledUp = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToPlayer, 15);
                cnevtOnLeveledUp[0] = pc;
                cnEvent.SendEvent(cnevtOnLeveledUp);
				
                break;
            }

            // A GM change of another player's value handles only type 1, which writes iCurHP;
            // other types are ignored.
            case (uint)csDefines.P_FE2CL_GM_PC_CHANGE_VALUE:
            {
				sP_FE2CL_GM_PC_CHANGE_VALUE pc = sSocketData.GetStructT<sP_FE2CL_GM_PC_CHANGE_VALUE>(0);
				Transform player = UserContainer.SearchPlayer(pc.iPC_ID);

                if (player)
                {
                    Status playerStatus = player.GetComponent(typeof(Status)) as Status;
                    if (pc.iSetValueType == 1) playerStatus.iCurHP = pc.iSetValue;
                }
				
                break;
            }

            case (uint)csDefines.P_FE2CL_GM_REP_PC_LOCATION:
            {
				sP_FE2CL_GM_REP_PC_LOCATION pc = sSocketData.GetStructT<sP_FE2CL_GM_REP_PC_LOCATION>(0);
				
				// Server coordinates are scaled by 0.01 for the message, so iX 12345 shows as
				// 123.45.
				string deb = "UID: " + pc.iTargetPC_UID + " ID: " + pc.iTargetPC_ID + " Name: " + pc.szTargetPC_FirstName + " " + pc.szTargetPC_LastName + " Shard: " + pc.iShardID +
					" MapType: " + pc.iMapType + " MapID: " + pc.iMapID + " MapNum: " + pc.iMapNum + " Pos: " + (pc.iX * 0.01f).ToString() + "," + (pc.iY * 0.01f).ToString() + "," + (pc.iZ * 0.01f).ToString();

				cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, this.gameObject, "", "", deb);
                break;
            }
			
            // A level change for any found player sets its level. It then builds a local PC event,
            // id 2 for the US locale and 1 otherwise, and sends it to that player's element as
            // function 19.
            case (uint)csDefines.P_FE2CL_REP_PC_CHANGE_LEVEL:
            {
				sP_FE2CL_REP_PC_CHANGE_LEVEL pc = sSocketData.GetStructT<sP_FE2CL_REP_PC_CHANGE_LEVEL>(0);
				Transform player = UserContainer.SearchPlayer(pc.iPC_ID);

                if (player)
                {
                    Status playerStatus = player.GetComponent(typeof(Status)) as Status;
                    playerStatus.iLevel = pc.iPC_Level;

                    sP_FE2CL_PC_EVENT pkt = new sP_FE2CL_PC_EVENT();
                    pkt.iPC_ID = pc.iPC_ID;

                    if (localized.local == eLocal.US)
                        pkt.iEventID = 2;
                    else
                        pkt.iEventID = 1;

                    cnEvent cnevtOnPCEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToElement, 19);

                    cnEvent.SendEvent(cnevtOnPCEvent, pkt.iPC_ID, pkt);
                }
				
                break;
            }

            // The persist state is stored whatever the result. Result 1 logs success, and any
            // other result logs a warning.
            case (uint)csDefines.P_FE2CL_REP_PERSIST_CHAR:
            {
                sP_FE2CL_REP_PERSIST_CHAR pc = sSocketData.GetStructT<sP_FE2CL_REP_PERSIST_CHAR>(0);
				int mypcid = UserContainer.GetPlayerStatus().iID;

                UserContainer.GetPlayerContainer().SetPlayerPersistedState(pc.ResultCode);
				
				Logger.Log ("P_FE2CL_REP_PERSIST_CHAR: result="+pc.ResultCode+"pcid="+pc.PCID);
				
				if (pc.ResultCode == 1) { Logger.Log("My info has been persisted."); }
				else
				{
					Logger.LogWarning("Recv'd/ignoring other player's PERSIST_CHAR message (My PCID is" + mypcid + ").");
				}

                break;
            }
            // A reload stores its result state, and only result 1 applies the reload through
            // OnPlayerReload.
            case (uint)csDefines.P_FE2CL_REP_RELOAD_CHAR:
            {
                sP_FE2CL_REP_RELOAD_CHAR pc = sSocketData.GetStructT<sP_FE2CL_REP_RELOAD_CHAR>(0);

                UserContainer.GetPlayerContainer().SetPlayerReloadedState(pc.ResultCode);

				if (pc.ResultCode == 1)
				{
                	Logger.Log("P_FE2CL_REP_RELOAD_CHAR: result="+pc.ResultCode+" pcid=" + pc.PCID);
	                UserContainer.GetPlayerContainer().OnPlayerReload(pc);
				}
				else
				{
					Logger.LogError("FAILURE: P_FE2CL_REP_RELOAD_CHAR result="+pc.ResultCode+" pcid=" + pc.PCID);
				}
				
                break;
            }
            // An equipment change goes to the own avatar as EquipItem when the ID matches the own
            // status. Otherwise, or when no own status is found, it goes to that player's element
            // as EquipChange.
            case (uint)csDefines.P_FE2CL_PC_EQUIP_CHANGE:
            {
				sP_FE2CL_PC_EQUIP_CHANGE pc = sSocketData.GetStructT<sP_FE2CL_PC_EQUIP_CHANGE>(0);
				Logger.Log("... GameFrame: Recv'd EQUIP_CHANGE");

				int eventid = (int)UserContainer.FuncType.SendToElement;
				int caseid = (int)UserMoveController.FuncType.EquipChange;

				Status s = UserContainer.GetPlayerStatus();
				if ((bool)s)
				{
					Logger.Log("Found own status.");
					if (pc.iPC_ID == s.iID)
					{
						Logger.Log("The server has requested an EQUIP_CHANGE for the current user, altering event params.");
						eventid = (int)UserContainer.FuncType.SendToPlayer;
						caseid = (int)cnOwnAvatarStatus.FuncType.EquipItem;
					}
				}

                cnEvent subEvent = new cnEvent((int)cnEvent.ManagerType.User, eventid, caseid);

				subEvent[0] = pc.iPC_ID;
				subEvent[1] = pc;
				cnEvent.SendEvent(subEvent);

                break;
            }

			// Plot
            case (uint)csDefines.P_FE2CL_CHAR_TIME_BUFF_TIME_OUT:
            {
				// When a timed buff ends, the target's whole condition bit flag is replaced by the
				// packet's value, and then its buff display is updated.
				sP_FE2CL_CHAR_TIME_BUFF_TIME_OUT pc = sSocketData.GetStructT<sP_FE2CL_CHAR_TIME_BUFF_TIME_OUT>(0);
				if (pc.eCT == eCharType.eCT_PC)
				{
					Transform p = UserContainer.SearchPlayer(pc.iID);
					if((bool)p)
					{
						Status s = p.GetComponent(typeof( Status )) as Status;
						s.iSkillconditionBitFlag = pc.iConditionBitFlag;
						s.UpdateSkillBuff();
					}
				}
				else if (pc.eCT == eCharType.eCT_NPC)
				{
					
					Transform n = NpcContainer.SearchNpc(pc.iID);
					if((bool)n)
					{
						Status s = n.GetComponent(typeof( Status )) as Status;
						s.iSkillconditionBitFlag = pc.iConditionBitFlag;
						s.UpdateSkillBuff();
					}

				}
                break;
            }
			// Plot
            case (uint)csDefines.P_FE2CL_PC_BUFF_UPDATE:
            {
				// A buff update goes to the own player as function 16, a cash buff update as
				// function 22.
				sP_FE2CL_PC_BUFF_UPDATE pc = sSocketData.GetStructT<sP_FE2CL_PC_BUFF_UPDATE>(0);
                    
                cnEvent cnevtOnLeveledUp = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToPlayer, 16);
                cnevtOnLeveledUp[0] = pc;
                cnEvent.SendEvent(cnevtOnLeveledUp);
                    
                
                break;
            }
          
            case (uint)csDefines.P_FE2CL_PC_CASH_BUFF_UPDATE:
            {
				sP_FE2CL_PC_CASH_BUFF_UPDATE pc = sSocketData.GetStructT<sP_FE2CL_PC_CASH_BUFF_UPDATE>(0);
                
                cnEvent cnevtOnLeveledUp = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToPlayer, 22);
                cnevtOnLeveledUp[0] = pc;
                cnEvent.SendEvent(cnevtOnLeveledUp);

                break;
            }
			
			// plot
            case (uint)csDefines.P_FE2CL_CHAR_TIME_BUFF_TIME_TICK:
            {
				// A buff tick places the packet at index 0 of a bare event. For some buff ids, the
				// extra payload after the header goes at index 1. The event is passed to the
				// target's Status.BuffTimeTick, and then to the mode.
				sP_FE2CL_CHAR_TIME_BUFF_TIME_TICK pc = sSocketData.GetStructT<sP_FE2CL_CHAR_TIME_BUFF_TIME_TICK>(0);
                
                cnEvent cnevtOnPacket = new cnEvent();
                cnevtOnPacket[0] = pc;
				
				// eCT and the ID decide between the player and NPC containers below.
				int type = (int)pc.eCT;
				int id = pc.iID;
				if (pc.iTB_ID == 17) // TB_DOT_DAMAGE_HP; //sSkillResult_DotDamage
				{
                	// Buff ids 17, 19 and 24 read different result structs from just after the
                	// header; other ids send only the packet.
                	sSkillResult_DotDamage data =
	                    sSocketData.GetStructT<sSkillResult_DotDamage>(
						Marshal.SizeOf(typeof(sP_FE2CL_CHAR_TIME_BUFF_TIME_TICK)));
					cnevtOnPacket[1] = data;
				}
				if (pc.iTB_ID == 19) // TB_DOT_DAMAGE_STAMINA; //sSkillResult_Damage
				{
					sSkillResult_Damage data =
	                    sSocketData.GetStructT<sSkillResult_Damage>(
						Marshal.SizeOf(typeof(sP_FE2CL_CHAR_TIME_BUFF_TIME_TICK)));
					cnevtOnPacket[1] = data;
				}
				else if (pc.iTB_ID == 24) // TB_HEAL_OVERTIME; //  size:12  sSkillResult_Heal_HP
				{
					sSkillResult_Heal_HP data =
	                    sSocketData.GetStructT<sSkillResult_Heal_HP>(
						Marshal.SizeOf(typeof(sP_FE2CL_CHAR_TIME_BUFF_TIME_TICK)));
					cnevtOnPacket[1] = data;
				}
				
				// Type 1 is searched among players, types 2 and 4 among NPCs, and other types are
				// not applied.
				if (type == 1) // pc
				{
	                Transform p = UserContainer.SearchPlayer(id);
					if ((bool)p)
					{
	                    Status s = p.GetComponent(typeof(Status)) as Status;
	                    if (s != null)
							s.BuffTimeTick(cnevtOnPacket);
					}
				}
				else if (type == 2 || type == 4) // npc / mob
				{
	                Transform n = NpcContainer.SearchNpc(id);
					if ((bool)n)
					{
	                    Status s = n.GetComponent(typeof(Status)) as Status;
	                    if (s != null)
							s.BuffTimeTick(cnevtOnPacket);
					}
				}
                ReceivePacketToMode(myEvent);		// first receive a packet mode
                break;
            }
            // A barker shows mission string text as a chat bubble on the NPC. A missing NPC
            // returns at once.
            case (uint)csDefines.P_FE2CL_REP_BARKER:
            {
				sP_FE2CL_REP_BARKER pbark = sSocketData.GetStructT<sP_FE2CL_REP_BARKER>(0);
                
				Transform npc = NpcContainer.SearchNpc(pbark.iNPC_ID);
				if (npc == null)
					return;
				
                
				// The text is read from the mission table's string section by the packet's string
				// ID.
				NameStringElement pText = (NameStringElement)TableContainer.GetTableData((int)TableContainer.TableObject.MissionTable, (int)MissionTableScript.Type.String, pbark.iMissionStringID);
				
				PrintName pName = npc.GetComponent(typeof(PrintName)) as PrintName;
				pName.SetChatBubble(pText.m_pstrNameString,
									eChatbubbleType.Barker);
				
				break;
            }
			
			// Registering an RX com sends NPC element function 8 twice: first with the previous
			// map number, then with the new one. Registering map 7 after map 3 sends 3, then 7.
			case (uint)csDefines.P_FE2CL_REP_REGIST_RXCOM:
			{
				sP_FE2CL_REP_REGIST_RXCOM pak = sSocketData.GetStructT<sP_FE2CL_REP_REGIST_RXCOM>(0);
				int prevrx = myowstatus.iRXCom;
				myowstatus.iRXCom = pak.iMapNum;
				
				cnEvent rxcomevent = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.SendToElement, 8);
				rxcomevent[0] = prevrx;
				cnEvent.SendEvent(rxcomevent);
				
				rxcomevent = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.SendToElement, 8);
				rxcomevent[0] = pak.iMapNum;
				cnEvent.SendEvent(rxcomevent);
				
				break;
			}
			
			// A transport location registration copies the warp flag and all MAPNUM_BUFSIZ wyvern
			// flags, then hands the packet to the mode.
			case (uint)csDefines.P_FE2CL_REP_PC_REGIST_TRANSPORTATION_LOCATION_SUCC:
			{
				sP_FE2CL_REP_PC_REGIST_TRANSPORTATION_LOCATION_SUCC pak = sSocketData.GetStructT<sP_FE2CL_REP_PC_REGIST_TRANSPORTATION_LOCATION_SUCC>(0);
				
				myowstatus.iWarpLocationFlag = pak.iWarpLocationFlag;
				for (long i=0; i<csDefines.MAPNUM_BUFSIZ; ++i)
				{
					myowstatus.aWyvernLocationFlag[i] = pak.aWyvernLocationFlag[i];
				}
				
				ReceivePacketToMode(myEvent);		// first receive a packet mode;
				
				break;
			}
			
			// Transport tracking has no handling.
			case (uint)csDefines.P_FE2CL_REP_PC_TRACK_TRANSPORTATION:
			{
				break;
			}
			// A trade offer is refused outright when trading is off or the sender is blocked.
			// Otherwise it is shown to the player only on the world screen with the sender found;
			// in combat it is cancelled with a notice, and elsewhere it is cancelled silently.
			case (uint)csDefines.P_FE2CL_REP_PC_TRADE_OFFER:
			{
				sP_FE2CL_REP_PC_TRADE_OFFER pr = sSocketData.GetStructT<sP_FE2CL_REP_PC_TRADE_OFFER>(0);
				
				cnEvent getlocaltsrc = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.Search);
				getlocaltsrc[0] = pr.iID_From;
				// The Search event returns the sender's transform at index 0, or null when the
				// sender is not loaded.
				cnEvent.SendEvent(getlocaltsrc);
				
				// refuse the trade if trading is switched off or the sender is blocked
				if(!cnOption.socialOption.bTrade || IsBlocked(pr.iID_From))
				{
					sP_CL2FE_REQ_PC_TRADE_OFFER_REFUSAL request = new sP_CL2FE_REQ_PC_TRADE_OFFER_REFUSAL();
					request.iID_From = pr.iID_From;
					request.iID_To = pr.iID_To;
					request.iID_Request = mystatus.iID;
					cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_TRADE_OFFER_REFUSAL)), (uint)csDefines.P_CL2FE_REQ_PC_TRADE_OFFER_REFUSAL, request);
					break;
				}
				
				// i am normal, accept trade
				if (getlocaltsrc[0] != null &&
					iCurMode == (int)eGameMode.MainGame)
				{
					if (GameCondition.IsEventCondition(eCondition.eC_Combat))
					{
						Transform enemy = (Transform)getlocaltsrc[0]; // cur target
						cnAvatarStatus status = enemy.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
						// i am in combat,
						sP_CL2FE_REQ_PC_TRADE_OFFER_CANCEL request = new sP_CL2FE_REQ_PC_TRADE_OFFER_CANCEL();
						
						request.iID_From = pr.iID_From;
						request.iID_To = pr.iID_To;
						request.iID_Request = mystatus.iID;
						cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_TRADE_OFFER_CANCEL)), (uint)csDefines.P_CL2FE_REQ_PC_TRADE_OFFER_CANCEL, request);

						// The sender's first and last names fill the message's placeholder.
						cnGUINanocom.SendMessageBox(this.gameObject, 0, "%s wanted to trade with you, but you could not accept because you are in combat.", 1, null,"","", new string[] {status.szFirstName + " " + status.szLastName});
					}
					else
					{
						Transform enemy = (Transform)getlocaltsrc[0]; // cur target
						cnAvatarStatus status = enemy.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
						// The offer box gets the packet and the names TradeOffer_OK and
						// TradeOffer_Refusal for its two buttons.
						cnGUINanocom.SendMessageBox(this.gameObject, 0, (int)cnMessageCodeTable.Code.eMsg_Trade_Offer_String, (int)cnNanoMessage.NanoComType.eBtn_Trade, pr,"TradeOffer_OK", "TradeOffer_Refusal", new string[] {status.szFirstName + " " + status.szLastName});
					}
				}
				else
				{
	                sP_CL2FE_REQ_PC_TRADE_OFFER_CANCEL request = new sP_CL2FE_REQ_PC_TRADE_OFFER_CANCEL();
					request.iID_From = pr.iID_From;
					request.iID_To = pr.iID_To;
					request.iID_Request = mystatus.iID;
					cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_TRADE_OFFER_CANCEL)), (uint)csDefines.P_CL2FE_REQ_PC_TRADE_OFFER_CANCEL, request);
				}
				
				break;
			}
			
			// A refusal shows a message on the world screen unless this client made the request;
			// other screens get the packet instead.
			case (uint)csDefines.P_FE2CL_REP_PC_TRADE_OFFER_REFUSAL:
			{
				Logger.Log("P_FE2CL_REP_PC_TRADE_OFFER_REFUSAL: "+iCurMode);
				
				if (iCurMode == (int)eGameMode.MainGame)
				{
					sP_FE2CL_REP_PC_TRADE_OFFER_REFUSAL pr = sSocketData.GetStructT<sP_FE2CL_REP_PC_TRADE_OFFER_REFUSAL>(0);
					if (pr.iID_Request != mystatus.iID)
					{
						Transform player = UserContainer.SearchPlayer(pr.iID_To);
						if (player)
						{					
							cnAvatarStatus status = player.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
							cnGUINanocom.SendMessageBox(this.gameObject, 0, (int)cnMessageCodeTable.Code.eMsg_Trade_Refusal_String, 1, null,"","", new string[] {status.szFirstName + " " + status.szLastName});
						}
						else
						{
							// When the refusing player is not loaded, the name shown is "unknown".
							cnGUINanocom.SendMessageBox(this.gameObject, 0, (int)cnMessageCodeTable.Code.eMsg_Trade_Refusal_String, 1, null,"","", new string[] {"unknown"});
						}
					}
				}
				else
					ReceivePacketToMode(myEvent);		// first receive a packet mode;
				
				break;
			}
			
			// On the world screen a cancel shows a notice; in other modes the mode receives the
			// packet instead.
			case (uint)csDefines.P_FE2CL_REP_PC_TRADE_OFFER_CANCEL:
			{
				if (iCurMode == (int)eGameMode.MainGame)
				{
					Logger.Log("P_FE2CL_REP_PC_TRADE_CONFIRM_CANCEL");
					cnGUINanocom.SendMessageBox(this.gameObject, 0, "Trade cancelled.", 1, null,"","", null);
				}
				else
					ReceivePacketToMode(myEvent);		// first receive a packet mode;
				
				break;
			}
			
			// Confirm-cancel on the world screen is only logged; other modes get the packet.
			case (uint)csDefines.P_FE2CL_REP_PC_TRADE_CONFIRM_CANCEL:
			{
				if (iCurMode == (int)eGameMode.MainGame)
				{
					Logger.Log("P_FE2CL_REP_PC_TRADE_CONFIRM_CANCEL");
				}
				else
					ReceivePacketToMode(myEvent);		// first receive a packet mode;
				
				break;
			}
			
			// An abort always shows the notice. Outside the world screen the mode also gets the
			// packet.
			case (uint)csDefines.P_FE2CL_REP_PC_TRADE_OFFER_ABORT:
			{
				sP_FE2CL_REP_PC_TRADE_OFFER_ABORT pr = sSocketData.GetStructT<sP_FE2CL_REP_PC_TRADE_OFFER_ABORT>(0);
				Logger.Log("P_FE2CL_REP_PC_TRADE_OFFER_ABORT: " + pr.iErrorCode);
				cnGUINanocom.SendMessageBox(this.gameObject, 0, "Trade cancelled.", 1, null,"","", null);
				
				if (iCurMode != (int)eGameMode.MainGame)
					ReceivePacketToMode(myEvent);		// first receive a packet mode;
				
				break;
			}
			
			// A trade offer success on the world screen opens the trade mode and then sends it the
			// packet. If the trade mode is already open it receives the packet, and on any other
			// screen the trade is cancelled.
			case (uint)csDefines.P_FE2CL_REP_PC_TRADE_OFFER_SUCC:
			{
				if (iCurMode == (int)eGameMode.MainGame)
				{
					sP_FE2CL_REP_PC_TRADE_OFFER_SUCC tsucc = sSocketData.GetStructT<sP_FE2CL_REP_PC_TRADE_OFFER_SUCC>(0);
					// Index 0 names the mode, the layout CreateGameMode reads. Because the world
					// screen is current there, the world mode becomes the link, and ChangeGameMode
					// later returns to it.
					cnEvent getin = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
					getin[0] = (int)eGameMode.Pc2pc;
					cnEvent.SendEvent(getin);

					Logger.Log("P_FE2CL_REP_PC_TRADE_OFFER_SUCC");
					// SEND_TO_ELEMENT goes to the handler of the current mode, which is now the
					// trade mode, with the packet id and the struct.
					getin = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 1);
					cnEvent.SendEvent(getin, (int)csDefines.P_FE2CL_REP_PC_TRADE_OFFER_SUCC, tsucc);
				}
				else if (iCurMode == (int)eGameMode.Pc2pc)
				{
					ReceivePacketToMode(myEvent);		// first receive a packet mode;
				}
				else
				{
					 sP_FE2CL_REP_PC_TRADE_OFFER_SUCC tsucc = sSocketData.GetStructT<sP_FE2CL_REP_PC_TRADE_OFFER_SUCC>(0);
					Logger.Log("csDefines.P_FE2CL_REP_PC_TRADE_OFFER: "+tsucc.iID_From+" "+tsucc.iID_To);
					sP_CL2FE_REQ_PC_TRADE_OFFER_CANCEL request = new sP_CL2FE_REQ_PC_TRADE_OFFER_CANCEL();
					request.iID_From = tsucc.iID_From;
					request.iID_To = tsucc.iID_To;
					request.iID_Request = mystatus.iID;
					cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_TRADE_OFFER_CANCEL)), (uint)csDefines.P_CL2FE_REQ_PC_TRADE_OFFER_CANCEL, request);
				}
				
				break;
			}
			
			// buddy system
			case (uint)csDefines.P_FE2CL_REP_PC_BUDDYLIST_INFO_SUCC:
			{
				// Each buddy packet hands the original socket data, unchanged, to the buddy
				// manager at index 0, with the function type listed in its case.
				cnEvent buddyEvent = new cnEvent((int)cnEvent.ManagerType.Buddy, (int)cnBuddySystemManager.FuncType.FE2CL_PC_BUDDYLIST_INFO_SUCC);
				buddyEvent[0] = myEvent[0];
				cnEvent.SendEvent(buddyEvent);
				break;
			}
			case (uint)csDefines.P_FE2CL_REP_REQUEST_MAKE_BUDDY_SUCC:
			{
				cnEvent buddyEvent = new cnEvent((int)cnEvent.ManagerType.Buddy, (int)cnBuddySystemManager.FuncType.FE2CL_REQUEST_MAKE_BUDDY_SUCC);
				buddyEvent[0] = myEvent[0];
				cnEvent.SendEvent(buddyEvent);
				break;
			}
			case (uint)csDefines.P_FE2CL_REP_REQUEST_MAKE_BUDDY_SUCC_TO_ACCEPTER:
			{
				cnEvent buddyEvent = new cnEvent((int)cnEvent.ManagerType.Buddy, (int)cnBuddySystemManager.FuncType.FE2CL_REQUEST_MAKE_BUDDY_SUCC_TO_ACCEPTER);
				buddyEvent[0] = myEvent[0];
				cnEvent.SendEvent(buddyEvent);
				break;
			}
			case (uint)csDefines.P_FE2CL_REP_REQUEST_MAKE_BUDDY_FAIL:
			{
				cnEvent buddyEvent = new cnEvent((int)cnEvent.ManagerType.Buddy, (int)cnBuddySystemManager.FuncType.FE2CL_REQUEST_MAKE_BUDDY_FAIL);
				buddyEvent[0] = myEvent[0];
				cnEvent.SendEvent(buddyEvent);
				break;
			}
			case (uint)csDefines.P_FE2CL_REP_GET_BUDDY_STYLE_SUCC:
			{
				cnEvent buddyEvent = new cnEvent((int)cnEvent.ManagerType.Buddy, (int)cnBuddySystemManager.FuncType.FE2CL_GET_BUDDY_STYLE_SUCC);
				buddyEvent[0] = myEvent[0];
				cnEvent.SendEvent(buddyEvent);
				break;
			}
			case (uint)csDefines.P_FE2CL_REP_SEND_BUDDY_MENUCHAT_MESSAGE_SUCC:
			{
				cnEvent buddyEvent = new cnEvent((int)cnEvent.ManagerType.Buddy, (int)cnBuddySystemManager.FuncType.FE2CL_SEND_BUDDY_MENUCHAT_MESSAGE_SUCC);
				buddyEvent[0] = myEvent[0];
				cnEvent.SendEvent(buddyEvent);
				break;
			}
			case (uint)csDefines.P_FE2CL_REP_SEND_BUDDY_MENUCHAT_MESSAGE_FAIL:
			{
				cnEvent buddyEvent = new cnEvent((int)cnEvent.ManagerType.Buddy, (int)cnBuddySystemManager.FuncType.FE2CL_SEND_BUDDY_FREECHAT_MESSAGE_FAIL);
				buddyEvent[0] = myEvent[0];
				cnEvent.SendEvent(buddyEvent);
				break;
			}
			case (uint)csDefines.P_FE2CL_REP_REMOVE_BUDDY_SUCC:
			{
				cnEvent buddyEvent = new cnEvent((int)cnEvent.ManagerType.Buddy, (int)cnBuddySystemManager.FuncType.FE2CL_REMOVE_BUDDY_SUCC);
				buddyEvent[0] = myEvent[0];
				cnEvent.SendEvent(buddyEvent);
				break;
			}
			case (uint)csDefines.P_FE2CL_REP_REMOVE_BUDDY_FAIL:
			{
				cnEvent buddyEvent = new cnEvent((int)cnEvent.ManagerType.Buddy, (int)cnBuddySystemManager.FuncType.FE2CL_REMOVE_BUDDY_FAIL);
				buddyEvent[0] = myEvent[0];
				cnEvent.SendEvent(buddyEvent);
				break;
			}
			case (uint)csDefines.P_FE2CL_REP_GET_BUDDY_STATE_SUCC:
			{
				cnEvent buddyEvent = new cnEvent((int)cnEvent.ManagerType.Buddy, (int)cnBuddySystemManager.FuncType.FE2CL_GET_BUDDY_STATE_SUCC);
				buddyEvent[0] = myEvent[0];
				cnEvent.SendEvent(buddyEvent);
				break;
			}
			case (uint)csDefines.P_FE2CL_REP_SET_BUDDY_BLOCK_SUCC:
			{
				cnEvent buddyEvent = new cnEvent((int)cnEvent.ManagerType.Buddy, (int)cnBuddySystemManager.FuncType.FE2CL_SET_BUDDY_BLOCK_SUCC);
				buddyEvent[0] = myEvent[0];
				cnEvent.SendEvent(buddyEvent);
				break;
			}
			case (uint)csDefines.P_FE2CL_REP_SET_PC_BLOCK_SUCC:
			{
				cnEvent buddyEvent = new cnEvent((int)cnEvent.ManagerType.Buddy, (int)cnBuddySystemManager.FuncType.FE2CL_SET_PC_BLOCK_SUCC);
				buddyEvent[0] = myEvent[0];
				cnEvent.SendEvent(buddyEvent);
				break;
			}
			case (uint)csDefines.P_FE2CL_REP_ACCEPT_MAKE_BUDDY_SUCC:
			{
				cnEvent buddyEvent = new cnEvent((int)cnEvent.ManagerType.Buddy, (int)cnBuddySystemManager.FuncType.FE2CL_ACCEPT_MAKE_BUDDY_SUCC);
				buddyEvent[0] = myEvent[0];
				cnEvent.SendEvent(buddyEvent);
				break;
			}
			case (uint)csDefines.P_FE2CL_REP_SEND_BUDDY_FREECHAT_MESSAGE_SUCC:
			{
				cnEvent buddyEvent = new cnEvent((int)cnEvent.ManagerType.Buddy, (int)cnBuddySystemManager.FuncType.FE2CL_SEND_BUDDY_FREECHAT_MESSAGE_SUCC);
				buddyEvent[0] = myEvent[0];
				cnEvent.SendEvent(buddyEvent);
				break;
			}
			case (uint)csDefines.P_FE2CL_REP_SEND_BUDDY_FREECHAT_MESSAGE_FAIL:
			{
				cnEvent buddyEvent = new cnEvent((int)cnEvent.ManagerType.Buddy, (int)cnBuddySystemManager.FuncType.FE2CL_SEND_BUDDY_FREECHAT_MESSAGE_FAIL);
				buddyEvent[0] = myEvent[0];
				cnEvent.SendEvent(buddyEvent);
				break;
			}
			case (uint)csDefines.P_FE2CL_REP_RECV_BUDDY_FREECHAT_MESSAGE:
			{
				cnEvent buddyEvent = new cnEvent((int)cnEvent.ManagerType.Buddy, (int)cnBuddySystemManager.FuncType.FE2CL_REQUEST_MAKE_BUDDY_SUCC_TO_ACCEPTER);
				buddyEvent[0] = myEvent[0];
				cnEvent.SendEvent(buddyEvent);
				break;
			}
			case (uint)csDefines.P_FE2CL_REP_ACCEPT_MAKE_BUDDY_FAIL:
			{
				cnEvent buddyEvent = new cnEvent((int)cnEvent.ManagerType.Buddy, (int)cnBuddySystemManager.FuncType.FE2CL_ACCEPT_MAKE_BUDDY_FAIL);
				buddyEvent[0] = myEvent[0];
				cnEvent.SendEvent(buddyEvent);
				break;
			}
			case (uint)csDefines.P_FE2CL_REP_SET_BUDDY_BLOCK_FAIL:
			{
				cnEvent buddyEvent = new cnEvent((int)cnEvent.ManagerType.Buddy, (int)cnBuddySystemManager.FuncType.FE2CL_GET_BUDDY_STATE_FAIL);
				buddyEvent[0] = myEvent[0];
				cnEvent.SendEvent(buddyEvent);
				break;
			}
			case (uint)csDefines.P_FE2CL_REP_RECV_BUDDY_MENUCHAT_MESSAGE:
			{
				cnEvent buddyEvent = new cnEvent((int)cnEvent.ManagerType.Buddy, (int)cnBuddySystemManager.FuncType.FE2CL_REMOVE_BUDDY_FAIL);
				buddyEvent[0] = myEvent[0];
				cnEvent.SendEvent(buddyEvent);
				break;
			}
			case (uint)csDefines.P_FE2CL_REP_PC_BUDDY_WARP_SUCC:
			{
				cnEvent buddyEvent = new cnEvent((int)cnEvent.ManagerType.Buddy, (int)cnBuddySystemManager.FuncType.FE2CL_SET_PC_BLOCK_SUCC);
				buddyEvent[0] = myEvent[0];
				cnEvent.SendEvent(buddyEvent);
				break;
			}
			case (uint)csDefines.P_FE2CL_REP_PC_BUDDY_WARP_FAIL:
			{
				cnEvent buddyEvent = new cnEvent((int)cnEvent.ManagerType.Buddy, (int)cnBuddySystemManager.FuncType.FE2CL_PC_BUDDY_WARP_FAIL);
				buddyEvent[0] = myEvent[0];
				cnEvent.SendEvent(buddyEvent);
				
				// A failed buddy warp also clears the warp cooltime and its check time, so another
				// warp can be tried at once.
				GameObject objbud = GlobalManager.GetManager(14);
				cnBuddySystemManager bud = objbud.GetComponent(typeof(cnBuddySystemManager)) as cnBuddySystemManager;
				bud.m_iBuddyWarpCooltime = 0;
				bud.fCooltimeChk = 0.0f;
				break;
			}
			case (uint)csDefines.P_FE2CL_REP_PC_FIND_NAME_MAKE_BUDDY_FAIL:
			{
				cnEvent buddyEvent = new cnEvent((int)cnEvent.ManagerType.Buddy, (int)cnBuddySystemManager.FuncType.P_FE2CL_REP_PC_FIND_NAME_MAKE_BUDDY_FAIL);
				buddyEvent[0] = myEvent[0];
				cnEvent.SendEvent(buddyEvent);
				break;
			}
			case (uint)csDefines.P_FE2CL_REP_PC_FIND_NAME_MAKE_BUDDY_SUCC:
			{
				cnEvent buddyEvent = new cnEvent((int)cnEvent.ManagerType.Buddy, (int)cnBuddySystemManager.FuncType.P_FE2CL_REP_PC_FIND_NAME_MAKE_BUDDY_SUCC);
				buddyEvent[0] = myEvent[0];
				cnEvent.SendEvent(buddyEvent);
				break;
			}
			case (uint)csDefines.P_FE2CL_REP_PC_FIND_NAME_ACCEPT_BUDDY_FAIL:
			{
				cnEvent buddyEvent = new cnEvent((int)cnEvent.ManagerType.Buddy, (int)cnBuddySystemManager.FuncType.P_FE2CL_REP_PC_FIND_NAME_ACCEPT_BUDDY_FAIL);
				buddyEvent[0] = myEvent[0];
				cnEvent.SendEvent(buddyEvent);
				break;
			}
			case (uint)csDefines.P_FE2CL_REP_PC_FIND_NAME_ACCEPT_BUDDY_SUCC:
			{
				cnEvent buddyEvent = new cnEvent((int)cnEvent.ManagerType.Buddy, (int)cnBuddySystemManager.FuncType.FE2CL_SEND_ALL_GROUP_FREECHAT_MESSAGE_FAIL);
				buddyEvent[0] = myEvent[0];
				cnEvent.SendEvent(buddyEvent);
				break;
			}
			case (uint)csDefines.P_FE2CL_REP_PC_BUDDY_EMAIL_FAIL:
			{
				cnEvent buddyEvent = new cnEvent((int)cnEvent.ManagerType.Buddy, (int)cnBuddySystemManager.FuncType.FE2CL_SEND_ANY_GROUP_MENUCHAT_MESSAGE_SUCC);
				buddyEvent[0] = myEvent[0];
				cnEvent.SendEvent(buddyEvent);
				break;
			}
			case (uint)csDefines.P_FE2CL_REP_PC_BUDDY_EMAIL_SUCC:
			{
				cnEvent buddyEvent = new cnEvent((int)cnEvent.ManagerType.Buddy, (int)cnBuddySystemManager.FuncType.FE2CL_SEND_ANY_GROUP_FREECHAT_MESSAGE_SUCC);
				buddyEvent[0] = myEvent[0];
				cnEvent.SendEvent(buddyEvent);
				break;
			}
			case (uint)csDefines.P_FE2CL_REP_PC_BUDDY_BLOCK_LIST_FAIL:
			{
				cnEvent buddyEvent = new cnEvent((int)cnEvent.ManagerType.Buddy, (int)cnBuddySystemManager.FuncType.FE2CL_SEND_ANY_GROUP_MENUCHAT_MESSAGE_FAIL);
				buddyEvent[0] = myEvent[0];
				cnEvent.SendEvent(buddyEvent);
				break;
			}
			case (uint)csDefines.P_FE2CL_REP_PC_BUDDY_BLOCK_LIST_SUCC:
			{
				cnEvent buddyEvent = new cnEvent((int)cnEvent.ManagerType.Buddy, (int)cnBuddySystemManager.FuncType.FE2CL_SEND_ANY_GROUP_FREECHAT_MESSAGE_FAIL);
				buddyEvent[0] = myEvent[0];
				cnEvent.SendEvent(buddyEvent);
				break;
			}
			case (uint)csDefines.P_FE2CL_REP_PC_BUDDY_CHANNEL_INFO:
			{
				cnEvent buddyEvent = new cnEvent((int)cnEvent.ManagerType.Buddy, (int)cnBuddySystemManager.FuncType.P_FE2CL_REP_PC_FIND_NAME_MAKE_BUDDY_SUCC);
				buddyEvent[0] = myEvent[0];
				cnEvent.SendEvent(buddyEvent);
				break;
			}
			case (uint)csDefines.P_FE2CL_REP_PC_BUDDY_CHANNEL_NUM:
			{
				cnEvent buddyEvent = new cnEvent((int)cnEvent.ManagerType.Buddy, (int)cnBuddySystemManager.FuncType.P_FE2CL_REP_PC_FIND_NAME_MAKE_BUDDY_FAIL);
				buddyEvent[0] = myEvent[0];
				cnEvent.SendEvent(buddyEvent);
				break;
			}
			case (uint)csDefines.P_FE2CL_REP_PC_WARP_CHANNEL_SUCC:
			{
				cnEvent buddyEvent = new cnEvent((int)cnEvent.ManagerType.Buddy, (int)cnBuddySystemManager.FuncType.P_FE2CL_REP_PC_FIND_NAME_ACCEPT_BUDDY_FAIL);
				buddyEvent[0] = myEvent[0];
				cnEvent.SendEvent(buddyEvent);
				break;
			}
			case (uint)csDefines.P_FE2CL_REP_PC_WARP_CHANNEL_FAIL:
			{
				cnEvent buddyEvent = new cnEvent((int)cnEvent.ManagerType.Buddy, (int)cnBuddySystemManager.FuncType.P_FE2CL_REP_PC_BUDDY_WARP_SAME_SHARD_SUCC);
				buddyEvent[0] = myEvent[0];
				cnEvent.SendEvent(buddyEvent);
				break;
			}
			
			// group system
			case (uint)csDefines.P_FE2CL_PC_GROUP_INVITE:
			case (uint)csDefines.P_FE2CL_PC_GROUP_INVITE_FAIL:
			case (uint)csDefines.P_FE2CL_PC_GROUP_INVITE_REFUSE:
			case (uint)csDefines.P_FE2CL_PC_GROUP_JOIN:
			case (uint)csDefines.P_FE2CL_PC_GROUP_JOIN_FAIL:
			case (uint)csDefines.P_FE2CL_PC_GROUP_JOIN_SUCC:
			case (uint)csDefines.P_FE2CL_PC_GROUP_LEAVE:
			case (uint)csDefines.P_FE2CL_PC_GROUP_LEAVE_FAIL:
			case (uint)csDefines.P_FE2CL_PC_GROUP_LEAVE_SUCC:
			case (uint)csDefines.P_FE2CL_PC_GROUP_MEMBER_INFO:
			{
				// Group packets are mapped by their distance from GROUP_INVITE, plus 4. A packet
				// three after the invite reaches group function 7, so the ten constants must stay
				// consecutive and in this order.
				int iGroupPacket = (int)sSocketData.GetPacketType() - (int)(uint)csDefines.P_FE2CL_PC_GROUP_INVITE;
				Logger.Log("Group packet " + iGroupPacket);
				cnEvent groupEvent = new cnEvent((int)cnEvent.ManagerType.Group, 4 + iGroupPacket);
				groupEvent[0] = myEvent[0];
				cnEvent.SendEvent(groupEvent);
				break;
			}
			case (uint)csDefines.P_FE2CL_REP_SEND_ALL_GROUP_FREECHAT_MESSAGE_SUCC:
			{
				cnEvent buddyEvent = new cnEvent((int)cnEvent.ManagerType.Buddy, (int)cnBuddySystemManager.FuncType.FE2CL_SEND_ALL_GROUP_FREECHAT_MESSAGE_SUCC);
				buddyEvent[0] = myEvent[0];
				cnEvent.SendEvent(buddyEvent);
				break;
			}
			case (uint)csDefines.P_FE2CL_REP_SEND_ALL_GROUP_FREECHAT_MESSAGE_FAIL:
			{
				cnEvent buddyEvent = new cnEvent((int)cnEvent.ManagerType.Buddy, (int)cnBuddySystemManager.FuncType.FE2CL_SEND_ALL_GROUP_FREECHAT_MESSAGE_FAIL);
				buddyEvent[0] = myEvent[0];
				cnEvent.SendEvent(buddyEvent);
				break;
			}
			case (uint)csDefines.P_FE2CL_REP_SEND_ALL_GROUP_MENUCHAT_MESSAGE_SUCC:
			{
				cnEvent buddyEvent = new cnEvent((int)cnEvent.ManagerType.Buddy, (int)cnBuddySystemManager.FuncType.FE2CL_SEND_ALL_GROUP_MENUCHAT_MESSAGE_SUCC);
				buddyEvent[0] = myEvent[0];
				cnEvent.SendEvent(buddyEvent);
				break;
			}
			case (uint)csDefines.P_FE2CL_REP_SEND_ALL_GROUP_MENUCHAT_MESSAGE_FAIL:
			{
				cnEvent buddyEvent = new cnEvent((int)cnEvent.ManagerType.Buddy, (int)cnBuddySystemManager.FuncType.FE2CL_SEND_ALL_GROUP_MENUCHAT_MESSAGE_FAIL);
				buddyEvent[0] = myEvent[0];
				cnEvent.SendEvent(buddyEvent);
				break;
			}
			// Member state and group buff updates use named group functions instead of the offset.
			case (uint)csDefines.P_FE2CL_PC_GROUP_MEMBER_STATE:
			{
				cnEvent groupEvent = new cnEvent((int)cnEvent.ManagerType.Group, (int)cnGroupManager.FuncType.MemberState);
				groupEvent[0] = myEvent[0];
				cnEvent.SendEvent(groupEvent);
				break;
			}
			case (uint)csDefines.P_FE2CL_PC_GROUP_BUFF_UPDATE:
			{
				cnEvent groupEvent = new cnEvent((int)cnEvent.ManagerType.Group, (int)cnGroupManager.FuncType.BuffUpdate);
				groupEvent[0] = myEvent[0];
				cnEvent.SendEvent(groupEvent);
				break;
			}
            // An emote from the own avatar goes to player function 19; emotes from others go to
            // the sender's element as function 14.
            case (uint)csDefines.P_FE2CL_REP_PC_AVATAR_EMOTES_CHAT:
            {
				sP_FE2CL_REP_PC_AVATAR_EMOTES_CHAT pak = sSocketData.GetStructT<sP_FE2CL_REP_PC_AVATAR_EMOTES_CHAT>(0);
				Logger.Log("sP_FE2CL_REP_PC_AVATAR_EMOTES_CHAT");
				if (pak.iID_From == mystatus.iID)
				{
					cnEvent emote = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToPlayer, 19);
	            	emote[0] = pak;
	            	cnEvent.SendEvent(emote);
				}
				else
				{
					cnEvent emote = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToElement, 14);
					emote[0] = pak.iID_From;
					emote[1] = pak;
					cnEvent.SendEvent(emote);
				}
                break;
            }

            // Task start, end and stop replies each go to the mission manager with the packet, and
            // then to the mode.
            case (uint)csDefines.P_FE2CL_REP_PC_TASK_START_SUCC:
            {
				sP_FE2CL_REP_PC_TASK_START_SUCC pak = sSocketData.GetStructT<sP_FE2CL_REP_PC_TASK_START_SUCC>(0);
				cnEvent sub = new cnEvent((int)cnEvent.ManagerType.Mission, (int)cnMissionManager.FuncType.TaskStartSucc); // msg task start success
				sub[0]= pak;
				cnEvent.SendEvent(sub);
				
				ReceivePacketToMode(myEvent);
                break;
            }
			
			// Plot
            case (uint)csDefines.P_FE2CL_REP_PC_TASK_START_FAIL:
            {
				sP_FE2CL_REP_PC_TASK_START_FAIL pak = sSocketData.GetStructT<sP_FE2CL_REP_PC_TASK_START_FAIL>(0);
				cnEvent sub = new cnEvent((int)cnEvent.ManagerType.Mission, (int)cnMissionManager.FuncType.TaskStartFail); // msg task start fail
				sub[0] = pak;
				cnEvent.SendEvent(sub);

                ReceivePacketToMode(myEvent);
                break;
            }

            case (uint)csDefines.P_FE2CL_REP_PC_TASK_END_SUCC:
            {
				sP_FE2CL_REP_PC_TASK_END_SUCC pak = sSocketData.GetStructT<sP_FE2CL_REP_PC_TASK_END_SUCC>(0);
				cnEvent sub = new cnEvent((int)cnEvent.ManagerType.Mission, (int)cnMissionManager.FuncType.TaskEndSucc); // msg task end success
				sub[0] = pak;
				cnEvent.SendEvent(sub);
				
                ReceivePacketToMode(myEvent);
                break;
            }
			
			
            case (uint)csDefines.P_FE2CL_REP_PC_TASK_END_FAIL:
            {
				sP_FE2CL_REP_PC_TASK_END_FAIL pak = sSocketData.GetStructT<sP_FE2CL_REP_PC_TASK_END_FAIL>(0);
				cnEvent sub = new cnEvent((int)cnEvent.ManagerType.Mission, (int)cnMissionManager.FuncType.TaskEndFail); // msg task end fail
				sub[0] = pak;
				cnEvent.SendEvent(sub);
				
                ReceivePacketToMode(myEvent);
                break;
            }
			
			
			// plot
            case (uint)csDefines.P_FE2CL_REP_PC_TASK_STOP_SUCC:
            {
				sP_FE2CL_REP_PC_TASK_STOP_SUCC pak = sSocketData.GetStructT<sP_FE2CL_REP_PC_TASK_STOP_SUCC>(0);
				cnEvent sub = new cnEvent((int)cnEvent.ManagerType.Mission, (int)cnMissionManager.FuncType.TaskStopSucc); // msg mission list remove single mission success
				sub[0] = pak;
				cnEvent.SendEvent(sub);
				
                ReceivePacketToMode(myEvent);
                break;
            }
			
			// plot
            case (uint)csDefines.P_FE2CL_REP_PC_TASK_STOP_FAIL:
            {
				sP_FE2CL_REP_PC_TASK_STOP_FAIL pak = sSocketData.GetStructT<sP_FE2CL_REP_PC_TASK_STOP_FAIL>(0);
				cnEvent sub = new cnEvent((int)cnEvent.ManagerType.Mission, (int)cnMissionManager.FuncType.TaskStopFail); // msg mission list remove single mission fail
				sub[0] = pak;
				cnEvent.SendEvent(sub);
				
                ReceivePacketToMode(myEvent);
                break;
            }
			
			// plot
			case (uint)csDefines.P_FE2CL_REP_PC_KILL_QUEST_NPCs_SUCC:
			{
				// A quest kill reply sends only the NPC ID to the mission manager, and the mode
				// does not get it.
				sP_FE2CL_REP_PC_KILL_QUEST_NPCs_SUCC pak = sSocketData.GetStructT<sP_FE2CL_REP_PC_KILL_QUEST_NPCs_SUCC>(0);
                cnEvent sub = new cnEvent((int)cnEvent.ManagerType.Mission, (int)cnMissionManager.FuncType.KillQuestNpc); // msg debug kill
                sub[0] = pak.iNPCID;
                cnEvent.SendEvent(sub);
				
                break;
            }
			
			
			// Returning to the mission map lifts the recall lock and re-enables position sending
			// on the own avatar.
			case (uint)csDefines.P_FE2CL_REP_PC_RECOVERY_RETURN_CURRENT_MISSION_MAP:
			{
				
				Transform p = UserContainer.GetPlayer();
				if((bool)p)
				{
					Status s = p.GetComponent(typeof( Status )) as Status;
					cnOwnAvatarStatus oas = p.GetComponent(typeof( cnOwnAvatarStatus )) as cnOwnAvatarStatus;
					oas.bRecallLock = false;
					cnAvatarThirdPersonMove atm = p.GetComponent(typeof( cnAvatarThirdPersonMove )) as cnAvatarThirdPersonMove;
					atm.bEnableSendPacket = true;
				}
				
				break;
			}
			
            // Two nano skill types share one struct. The first applies the effect only to other
            // players; the second applies it to any player found and also reaches the mode. Target
            // results are distributed for both.
            case (uint)csDefines.P_FE2CL_NANO_SKILL_USE_SUCC:
            case (uint)csDefines.P_FE2CL_NANO_SKILL_USE_SUCC1:
            {
				sP_FE2CL_NANO_SKILL_USE_SUCC pc = sSocketData.GetStructT<sP_FE2CL_NANO_SKILL_USE_SUCC>(0);
                
				Transform player = UserContainer.SearchPlayer(pc.iPC_ID);

				if ((bool)player)
				{
					Transform myplayer = UserContainer.GetPlayer();
					// The second type, or the first type from another player, reaches
					// NanoSkillUseSucc. The first type from the own avatar skips it.
					if ((player != myplayer && 
						(uint)csDefines.P_FE2CL_NANO_SKILL_USE_SUCC == sSocketData.GetPacketType()) || 
						 (uint)csDefines.P_FE2CL_NANO_SKILL_USE_SUCC1 == sSocketData.GetPacketType())
					{
						cnEvent SkillEvent = new cnEvent();
	                    SkillEvent[0] = pc;
	
						cnAvatarStatus avatarStatus = player.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
						avatarStatus.NanoSkillUseSucc(SkillEvent);
						
					}
				}

				if ((uint)csDefines.P_FE2CL_NANO_SKILL_USE_SUCC1 == sSocketData.GetPacketType())
				{
					ReceivePacketToMode(myEvent);		// first receive a packet mode
				}
				
                // SkillResultDistributor is called with the packet type only when there are
                // targets.
                if (pc.iTargetCnt > 0)
					SkillResultDistributor((int)sSocketData.GetPacketType(), sSocketData); 
                break;
            }

            // A failed nano activation only hands the packet to the mode.
            case (uint)csDefines.P_FE2CL_REP_NANO_ACTIVE_FAIL:
            {
				ReceivePacketToMode(myEvent);		// first receive a packet mode
				break;
			}
			
            // NPC skill ready goes to the NPC element as function 5; corruption ready uses
            // function 6.
            case (uint)csDefines.P_FE2CL_NPC_SKILL_READY:
            {
				sP_FE2CL_NPC_SKILL_READY pc = sSocketData.GetStructT<sP_FE2CL_NPC_SKILL_READY>(0);
                cnEvent SkillEvent = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.SendToElement, 5);
                SkillEvent[0] = pc.iNPC_ID;
                SkillEvent[1] = pc;
                cnEvent.SendEvent(SkillEvent);
				break;
			}
			
            // An NPC skill hit plays on the NPC's move controller when both exist. Target results
            // are distributed, and the mode always gets the packet.
            case (uint)csDefines.P_FE2CL_NPC_SKILL_HIT:
			{
				sP_FE2CL_NPC_SKILL_HIT pc = sSocketData.GetStructT<sP_FE2CL_NPC_SKILL_HIT>(0);
				Transform npc = NpcContainer.SearchNpc(pc.iNPC_ID);
				if ((bool)npc)
				{
					NpcMoveController npcmove = npc.GetComponent(typeof(NpcMoveController)) as NpcMoveController;
					if ((bool)npcmove)
					{
						npcmove.SkillHit(pc);
					}
				}
				if (pc.iTargetCnt > 0)
					SkillResultDistributor((int)sSocketData.GetPacketType(), sSocketData);
				ReceivePacketToMode(myEvent);	// first recv'd packet mode;
				break;
			}
			
            case (uint)csDefines.P_FE2CL_NPC_SKILL_CORRUPTION_READY:
            {
				sP_FE2CL_NPC_SKILL_CORRUPTION_READY pc = sSocketData.GetStructT<sP_FE2CL_NPC_SKILL_CORRUPTION_READY>(0);
                cnEvent SkillEvent = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.SendToElement, 6);
                SkillEvent[0] = pc.iNPC_ID;
                SkillEvent[1] = pc;
                cnEvent.SendEvent(SkillEvent);
				
				break;
			}         
            
			// also implements projectiles for nano-disabling skills
			case (uint)csDefines.P_FE2CL_NPC_SKILL_CORRUPTION_HIT:
			{
				// A corruption hit plays on the NPC element, function 7. Each target then gets its
				// condition updated and a skill bullet whose effect depends on the target type and
				// the hit flags.
				sP_FE2CL_NPC_SKILL_CORRUPTION_HIT pc = sSocketData.GetStructT<sP_FE2CL_NPC_SKILL_CORRUPTION_HIT>(0);
				Transform npc = NpcContainer.SearchNpc(pc.iNPC_ID);
				// enemy starts as this transform and is replaced by each target lookup.
				Transform enemy = this.transform;
				
				int skillid = pc.iSkillID;
				int style = 2; // bullet style ; 0 : straight , 1 : height curve, 2 : distance curve, 3 : quick
				
				if ((bool)npc)
				{
					cnEvent SkillEvent = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.SendToElement, 7);
                	SkillEvent[0] = pc.iNPC_ID;
	                SkillEvent[1] = pc;
	                cnEvent.SendEvent(SkillEvent);
				}
				
				
				// The target records are sCAttackResult structs that follow the header.
				int datapos = Marshal.SizeOf(typeof(sP_FE2CL_NPC_SKILL_CORRUPTION_HIT));
				
				for (int i = 0; i < pc.iTargetCnt; ++i)
				{
					sCAttackResult ar = sSocketData.GetStructT<sCAttackResult>(datapos + i * Marshal.SizeOf(typeof(sCAttackResult)));
					
					// The bare event carries the result at index 0 for
					// ProcessCorruptionSkillResult.
					cnEvent SkillEvent = new cnEvent();
                	SkillEvent[0] = ar;
					
					if (ar.eCT == (int)eCharType.eCT_PC)
					{
						enemy = UserContainer.SearchPlayer(ar.iID);
						if (enemy != null)
						{
		
							Status status = enemy.GetComponent(typeof( Status )) as Status;
							
							// Update somebody's condition!
							status.ProcessCorruptionSkillResult(SkillEvent); 
							
							
							// Comparing unique IDs sets style 0 for the own avatar instead of the
							// default 2.
							if (status.iUniqueID == mystatus.iUniqueID)
							{
								style = 0;
							}
							
							// okay now set up damage bullet
							cnAvatarStatus avatarstatus = enemy.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
							if ((bool)avatarstatus)
							{
								// With an active nano, the block, parry and dodge bits choose
								// effects 38, 39 and 22, tested in that order. A flag of 0x14 has
								// both block and parry bits and gets 38, while a flag with none of
								// them makes no bullet.
								if (avatarstatus.iCurActiveNanoSlot >= 0)
								{
									// depending on the blocked flag, set different bullet effects.
									if ((ar.iHitFlag & 0x04/*BLOCK*/) != 0)
									{
										MakeCorruptionSkillBullet (npc,enemy,skillid,38, ar.eCT, pc.iNPC_ID, ar.iID, ar.iDamage, style, pc.iStyle);
									}
									else if ((ar.iHitFlag & 0x10/*PARRYING*/) != 0)
									{
										MakeCorruptionSkillBullet (npc,enemy,skillid,39, ar.eCT, pc.iNPC_ID, ar.iID, ar.iDamage, style, pc.iStyle);
									}
									else if ((ar.iHitFlag & 0x08/*DOGDE*/) != 0)
									{
										MakeCorruptionSkillBullet (npc,enemy,skillid,22, ar.eCT, pc.iNPC_ID, ar.iID, ar.iDamage, style, pc.iStyle);
									}
								}
								else
								{
									// With no active nano, effect 39 is used whatever the flags.
									MakeCorruptionSkillBullet (npc,enemy,skillid,39, ar.eCT, pc.iNPC_ID, ar.iID, ar.iDamage, style, pc.iStyle);
								}
							}
						}
					}
					else if (ar.eCT == (int)eCharType.eCT_MOB || ar.eCT == (int)eCharType.eCT_NPC)
					{
						// NPC and mob targets get their condition updated and always get effect
						// 22, through MakeSkillBullet.
						enemy = NpcContainer.SearchNpc(ar.iID);
						if (enemy != null)
						{

							// Update somebody's condition!
							Status status = enemy.GetComponent(typeof( Status )) as Status;
							status.ProcessCorruptionSkillResult(SkillEvent); 
							
							// okay now set up damage bullet
							MakeSkillBullet (npc,enemy,skillid,22, ar.eCT, pc.iNPC_ID, ar.iID, ar.iDamage, style);
						}
					}
					
				}
				
				
				
				ReceivePacketToMode(myEvent);	// first recv'd packet mode;
				break;
			}

			
            // An NPC bullet hit returns at once when the NPC is missing. Weapon bullets resolve
            // each target into the element event; skill bullets send the event with no targets and
            // distribute the results.
            case (uint)csDefines.P_FE2CL_NPC_BULLET_STYLE_HIT:
            {
				sP_FE2CL_NPC_BULLET_STYLE_HIT pc = sSocketData.GetStructT<sP_FE2CL_NPC_BULLET_STYLE_HIT>(0);
				
				int ownerid = mystatus.iID;
				Transform NPC = NpcContainer.SearchNpc(pc.iNPC_ID);
				
				if (NPC == null)
					return;
				
                // Indexes 0 to 2 hold the NPC ID, the bullet ID and the bullet; targets go from
                // index 3.
                cnEvent subevent = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.SendToElement, 4);
                subevent[0]  = pc.iNPC_ID;
                subevent[1]  = (int)pc.iBulletID;
				subevent[2]  = pc.Bullet;

				if (pc.Bullet.eAT == eAttackType.eAT_Weapon)
				{
	                for (int i = 0; i < pc.iTargetCnt; ++i)
	                {
	                    sAttackResult sourcedamage =
							sSocketData.GetStructT<sAttackResult>(Marshal.SizeOf(typeof(sP_FE2CL_NPC_BULLET_STYLE_HIT))
	                        + Marshal.SizeOf(typeof(sAttackResult)) * i);

						if (sourcedamage.eCT == (int)eCharType.eCT_PC)
						{
							// When the own avatar is hit, the player reaction and the damage
							// number come first, then combat, then the avatar is stored as the
							// target.
							if (ownerid == sourcedamage.iID)
							{
								// send bullet and damage first, then check if we need to send companion
								cnEvent sub = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToPlayer, 11);
								sub[0] = sourcedamage;
								cnEvent.SendEvent(sub);
								
								BulletGenData bgd = new BulletGenData();
								bgd.pSrcObject = myuser;
								bgd.pDstObject = NPC;
								
								bgd.m_bDamageNumber = true;
								bgd.m_iPriority = 0;
								if ((sourcedamage.iHitFlag & (byte)csDefines.AttackResOpt.ATTACK_RESOPT_BOMBSTYLE) == (byte)csDefines.AttackResOpt.ATTACK_RESOPT_BOMBSTYLE)
								{
									bgd.m_iDamageType = 7;
								}
								else
								{
									bgd.m_iDamageType = 0;
								}
								bgd.m_iDamageValue = (int)sourcedamage.iDamage;
								
								BulletContainer.SetDamage(bgd);
								
								SendCombatMode();
								
								subevent[3 + i] = myuser;
							}
							else
							{
								// For other players, element function 9 returns a companion
								// transform at index 0; an empty reply leaves that index unset.
								cnEvent getCompanion = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToElement, 9);
			                    getCompanion[0]  = sourcedamage;
			                    cnEvent.SendEvent(getCompanion);
								if (getCompanion.GetCount() > 0)
								{
									Transform helper = (Transform)getCompanion[0];
									
									subevent[3 + i] = helper;
								}
		                    }
						}
	                    else if (sourcedamage.eCT == (int)eCharType.eCT_NPC || sourcedamage.eCT == (int)eCharType.eCT_MOB)
	                    {
	                        // NPC and mob targets are resolved through NPC element function 3, as
	                        // in the grenade hit.
	                        cnEvent getrealrhs = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.SendToElement, 3);
	                        getrealrhs[0] = sourcedamage.iID;
	                        getrealrhs[1] = sourcedamage;
	                        cnEvent.SendEvent(getrealrhs);
							if (getrealrhs.GetCount() > 0)
							{
								Transform RealRHS = (Transform)getrealrhs[0];
							
								subevent[3 + i] = RealRHS;
							}
						}
					}
					cnEvent.SendEvent(subevent);
				}
				else if (pc.Bullet.eAT == eAttackType.eAT_Skill)
				{
					cnEvent.SendEvent(subevent);
					if (pc.iTargetCnt > 0)
						SkillResultDistributor((int)sSocketData.GetPacketType(), sSocketData);
				}
                break;
            }
            // An item use reads the slot's table ID before the slot is overwritten with the
            // remaining item. When cash items are on, it also posts a chat message, checks the
            // item cool time and, for a ticket, opens the user store.
            case (uint)csDefines.P_FE2CL_REP_PC_ITEM_USE_SUCC:
                {
				
				
						sP_FE2CL_REP_PC_ITEM_USE_SUCC lpPacketShopBuyItemSucc = sSocketData.GetStructT<sP_FE2CL_REP_PC_ITEM_USE_SUCC>(0);
						cnEvent Event = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 0);
						// The slot query passes 1 and 0 ahead of the slot number; the entity
						// returns at index 0.
						cnEvent.SendEvent(Event,1,0,lpPacketShopBuyItemSucc.iSlotNum);
						OCSlotEntity css = (OCSlotEntity)Event[0];
						int lidexx = css.Item.iItemTableID;
						if(localized.cashitem == eUseCashItem.eUse)
						{
                            Event = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 0);
                            cnEvent.SendEvent(Event, 1, 0, lpPacketShopBuyItemSucc.iSlotNum);
                            OCSlotEntity ocslotent = (OCSlotEntity)Event[0];

                            Event = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
                            cnEvent.SendEvent(Event, TableContainer.TableObject.MessageTable);
                            MessageTableScript messagescript = (MessageTableScript)Event[0];

                            cnItemDisplayInfo itemDisplay = new cnItemDisplayInfo();
                            itemDisplay.SetData(ocslotent.Item.iItemType, ocslotent.Item.iItemTableID, ocslotent.Item.iItemOpt);

                            // The success message fills the item's display name into the message
                            // table string.
                            string messe = AvatarUtil.PrintF(((MessageElement)messagescript.GetAt(0, (int)cnMessageCodeTable.Code.MSG_CashItemSucc)).m_szString, new string[] { itemDisplay.Name });
                            CnGuiChat.AddEventString(4, messe);

                            Event = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
                            cnEvent.SendEvent(Event, TableContainer.TableObject.GeneralItemTable);
                            GeneralItemTableScript itemTable = (GeneralItemTableScript)Event[0];

                            GeneralItemElement itemEle = (GeneralItemElement)itemTable.GetAt(0, ocslotent.Item.iItemTableID);
                            GameCondition.IsItemCoolTime(itemEle.m_iLinkSkill);
                            if (itemEle.m_iItemType == (int)eGIType.eGI_Ticket)
                            {
                                // An open user store gets element function 4 before the store mode
                                // is created again.
                                if(CurrentMode == GameModes[(int)eGameMode.UserStore])
                                {
                                    Event = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 4);
                                    cnEvent.SendEvent(Event);
                                }

                                Event = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
                                cnEvent.SendEvent(Event, (int)eGameMode.UserStore);

                                // The new store mode gets element function 0 with 0 and null.
                                Event = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 0);
                                cnEvent.SendEvent(Event, 0, null);
                            }
						}
						// The remaining item is written to the slot after the table ID was taken.
						Event = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 2);
						Event[0] = lpPacketShopBuyItemSucc.eIL;
						Event[1] = 0;
						Event[2] = lpPacketShopBuyItemSucc.iSlotNum;
						Event[3] = lpPacketShopBuyItemSucc.RemainItem;
						cnEvent.SendEvent(Event);
				
						if (lpPacketShopBuyItemSucc.iTargetCnt > 0)
							SkillResultDistributor((int)sSocketData.GetPacketType(), sSocketData); 
						ReceivePacketToMode(myEvent);		// first receive a packet mode
						// The quick-item check uses the table ID read before the slot changed.
						InventoryManagerScript.CheckUseQuickitem(lidexx);
						break;
				}
				// Another player's item use only distributes its target results.
				case (uint)csDefines.P_FE2CL_PC_ITEM_USE:
				{
					sP_FE2CL_PC_ITEM_USE pc = sSocketData.GetStructT<sP_FE2CL_PC_ITEM_USE>(0);

					if (pc.iTargetCnt > 0)
						SkillResultDistributor((int)sSocketData.GetPacketType(), sSocketData); 
					break;
				}
				/// Plot
                case (uint)csDefines.P_FE2CL_REP_REWARD_ITEM:
                {
                    // A reward fills each item slot and tells the mode or the missions. It then
                    // works out the earned fusion matter and taros by subtracting the stored
                    // totals, shows fatigue warnings, sends the earned amounts, and only then
                    // stores the new totals.
                    cnEvent subEvent = null;
                    sP_FE2CL_REP_REWARD_ITEM pak = sSocketData.GetStructT<sP_FE2CL_REP_REWARD_ITEM>(0);
					bool bailmission = false;

                    for (int i = 0; i < pak.iItemCnt; ++i)
                    {
                        // Reward records follow the header at header size plus i record sizes.
                        sItemReward pc = sSocketData.GetStructT<sItemReward>(Marshal.SizeOf(typeof(sP_FE2CL_REP_REWARD_ITEM))
                                                                                   + Marshal.SizeOf(typeof(sItemReward)) * i);

						Logger.Log("item reward : "+pc.sItem.iType+" id: "+pc.sItem.iID);
						subEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 2);
						subEvent[0] = pc.eIL;
						subEvent[1] = 0;
						subEvent[2] = pc.iSlotNum;
						subEvent[3] = pc.sItem;
						cnEvent.SendEvent(subEvent);
						
						// A quest item triggers a task check. With an NPC type it also sends
						// world-mode function 22 with the item ID, and it sets bailmission so the
						// generic notice below is skipped.
						if (pc.sItem.iType == (int)eItemType.eItemType_Quest) // quest item.
						{
							Logger.Log("Quest item receive : "+pc.sItem.iID+",npc id "+pak.iNPC_TypeID+",Task id "+pak.iTaskID);

							subEvent = new cnEvent((int)cnEvent.ManagerType.Mission, (int)cnMissionManager.FuncType.CheckTaskUpdate); // msg check task update by tasktype
							subEvent[0] = pc.sItem.iID;
							cnEvent.SendEvent(subEvent);
							if (pak.iNPC_TypeID > 0)
							{
								subEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 22);
		                        subEvent[0] = (int)eGameMode.MainGame;
		                        subEvent[1] = pak.iNPC_TypeID; 
		                        subEvent[2] = (int)pc.sItem.iID; 
									subEvent[3] = pak.iTaskID; 
		                        cnEvent.SendEvent(subEvent);
							}
							bailmission = true;
						}
						else
						{
							// Other items send world-mode function 14 with the reward. Hand items
							// play the weapon sound, and types up to back play the clothing sound.
							subEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 14);
							subEvent[0] = (int)eGameMode.MainGame;
							subEvent[1] = pc; 
							cnEvent.SendEvent(subEvent);
							cnFirstUseSysManager.CheckCondition(2);
							if (pc.sItem.iType == (int)eItemType.eItemType_Hand)
							{
								SoundUtil.Playsound("Weapon_Unequipped");
							}
							else if (pc.sItem.iType <= (int)eItemType.eItemType_Back)
							{
								SoundUtil.Playsound("Clothing_Unequipped");
							}
						}
                    }

                    // The NPC notice with item -1 is sent only when no quest item was in the
                    // packet.
                    if (!bailmission && pak.iNPC_TypeID > 0)
                    {
						subEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 22);
                        subEvent[0] = (int)eGameMode.MainGame;
                        subEvent[1] = pak.iNPC_TypeID; 
                        subEvent[2] = -1; 
							subEvent[3] = pak.iTaskID; 
						
						cnEvent.SendEvent(subEvent);
					}


                    if (pak.m_iCandy > 0)
					{
						cnFirstUseSysManager.CheckCondition(26);
					}
					
                    // The new total minus the stored total gives the amount earned, for example
                    // 1350 - 1200 = 150.
                    int fissionmatterearned = pak.m_iFusionMatter - myowstatus.iFusionMatter;
                    if (0 < fissionmatterearned)
                    {
                        cnFirstUseSysManager.CheckCondition(85);
                    }
					
					// Both warnings compare with the stored fatigue values, so they must run
					// before those values are overwritten below.
					if (myowstatus.iFatigureLevel != pak.iFatigue_Level && pak.iFatigue_Level == 2)
					{
						cnGUINanocom.SendMessageBox(this.gameObject, (int)cnMessageCodeTable.Code.eMsg_FatigueLv2,
                                       "Warning: your NanoCom is low on energy. You will begin to collect less Fusion Matter and fewer Taros. Take a break from playing to recharge your NanoCom.",
                                       (int)cnNanoMessage.NanoComType.eBtn_OK);
					}
					// The second warning appears when the stored fatigue was above 0 and the
					// packet brings 0.
					if (myowstatus.iFatigureValue > 0 && pak.iFatigue == 0)
					{
						cnGUINanocom.SendMessageBox(this.gameObject, (int)cnMessageCodeTable.Code.eMsg_FatigueLv2,
                                       "Warning: your NanoCom is about to lose its charge. You will no longer be able to collect Fusion Matter and Taros. Take abreak from playing to recharge your NanoCom.",
                                       (int)cnNanoMessage.NanoComType.eBtn_OK);
					}
					
					myowstatus.iFatigureLevel = pak.iFatigue_Level; // int iFatigue_Level; - short fatigue %
					myowstatus.iFatigureValue = pak.iFatigue; // int iFatigue; - how many minutes you've played, must be sent back every minute or bar turns to 0.
					
					sP_FE2CL_REP_REWARD_ITEM earned = pak;	// the notice shows what was earned, the packet holds the new totals
					earned.m_iFusionMatter = fissionmatterearned;
					// Taros earned are the packet total minus the stored total, for example 500 -
					// 420 = 80, taken before iTaros is replaced below.
					earned.m_iCandy = pak.m_iCandy - myowstatus.iTaros;
					subEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 15);
					subEvent[0] = (int)eGameMode.MainGame;
					subEvent[1] = earned;
					cnEvent.SendEvent(subEvent);

					// The totals and both batteries are stored only after the earned amounts were
					// worked out from the old values.
					myowstatus.iTaros         = pak.m_iCandy;
					myowstatus.iFusionMatter  = pak.m_iFusionMatter;
					myowstatus.iBatteryNano   = pak.m_iBatteryN;
					myowstatus.iBatteryWpn    = pak.m_iBatteryW;

					if (pak.m_iBatteryN > 0)
						cnFirstUseSysManager.CheckCondition((int)cnFirstUseSysManager.eConditon.NanoPotions);
					
					if (pak.m_iBatteryW > 0)
						cnFirstUseSysManager.CheckCondition((int)cnFirstUseSysManager.eConditon.WeaponBoosts);
					
                    // The weight is updated after all the slots above have been written.
                    subEvent = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.DeleteItem);
                    cnEvent.SendEvent(subEvent);

                    break;
                }

            // A full inventory plays an alert and sends world-mode function 14 with only the mode
            // index, so the handler gets no reward value.
            case (uint)csDefines.P_FE2CL_REP_INVENTORY_FULL:
            {
				SoundUtil.Playsound("Inventory_Full_Alert");
                // show inven full msg
			
				cnEvent msg = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 14);
				msg[0] = (int)eGameMode.MainGame;
				cnEvent.SendEvent(msg);

                break;
            }
			
			// Instance map info sets the instance state and the ring area. The area bounds are
			// converted to client distances, and the IDs of switches that are on follow the header
			// as 4-byte ints.
			case (uint)csDefines.P_FE2CL_INSTANCE_MAP_INFO:
			{
				sP_FE2CL_INSTANCE_MAP_INFO pc = sSocketData.GetStructT<sP_FE2CL_INSTANCE_MAP_INFO>(0);
				Rect mapArea = new Rect();
				mapArea.xMin = CoordUtil.Distance_SToC(pc.iMapCoordX_Min);
				mapArea.xMax = CoordUtil.Distance_SToC(pc.iMapCoordX_Max);
				mapArea.yMin = CoordUtil.Distance_SToC(pc.iMapCoordY_Min);
				mapArea.yMax = CoordUtil.Distance_SToC(pc.iMapCoordY_Max);
				
				myowstatus.bInsMap = true;
				myowstatus.iInsMapNum = pc.iInstanceMapNum;
				myowstatus.iEp_ID = pc.iEP_ID;
				
				// The array takes its size from the switch count, so a count of 0 gives an empty
				// array for InitRings.
				int[] switchesOn = new int[pc.iEPSwitch_StatusON_Cnt];
				for (int i = 0; i < pc.iEPSwitch_StatusON_Cnt; ++i)
				{
					switchesOn[i] = sSocketData.GetStructT<int>(Marshal.SizeOf(typeof(sP_FE2CL_INSTANCE_MAP_INFO)) + 4*(i));
				}
				GameFrameEpContainer.InitRings(mapArea, switchesOn);
				break;
			}
			
			// A switch change searches near the own avatar for the switch trigger and turns it on
			// if it is found.
			case (uint)csDefines.P_FE2CL_REP_IM_CHANGE_SWITCH_STATUS:
			{
				sP_FE2CL_REP_IM_CHANGE_SWITCH_STATUS pc = sSocketData.GetStructT<sP_FE2CL_REP_IM_CHANGE_SWITCH_STATUS>(0);
				EpTrigger eptrigger = GameFrameEpContainer.SearchEpElement(myuser.position, EpTrigger.TriggerType.Switch, pc.iSwitchGID);
				if ((bool)eptrigger) eptrigger.SwitchOn();
				break;
			}
			
			// A race start sets the race flags, the ring count, the start time and the time limit,
			// then activates the rings around the avatar.
			case (uint)csDefines.P_FE2CL_REP_EP_RACE_START_SUCC:
			{
				sP_FE2CL_REP_EP_RACE_START_SUCC pc = sSocketData.GetStructT<sP_FE2CL_REP_EP_RACE_START_SUCC>(0);
				myowstatus.bRingRace = true;
				myowstatus.iInsRaceMode = 1;
				myowstatus.iRingNum = 0;
				myowstatus.fStartTime = Time.time;
				myowstatus.fRaceLimitTime = pc.iLimitTime;
				GameFrameEpContainer.ActivateRings(myuser.position);
				
				ReceivePacketToMode(myEvent);
				break;
			}
			
			// A failed race start deactivates the rings and hands the packet to the mode. A
			// failure because a race is already running also shows a message.
			case (uint)csDefines.P_FE2CL_REP_EP_RACE_START_FAIL:
			{
				
				GameFrameEpContainer.DeactivateRings(myuser.position);
				
				
				ReceivePacketToMode(myEvent);
				sP_FE2CL_REP_EP_RACE_START_FAIL pc = sSocketData.GetStructT<sP_FE2CL_REP_EP_RACE_START_FAIL>(0);
				
				if (pc.iErrorCode == (int)csDefines.EP_RESPONES_ERROE_CODE.EP_RESPONSE_RUN_ALREADY_RUNNING)
					cnSystemMessageManager.SendSystemMessageBox(this.gameObject, (int)cnMessageCodeTable.Code.eMsg_Ep_Already_Joined);
				
				break;
			}
			
			// Race end (failure or success) and time-up all clear the race flag, deactivate the
			// rings and hand the packet to the mode.
			case (uint)csDefines.P_FE2CL_REP_EP_RACE_END_FAIL:
			{
				
				
				myowstatus.bRingRace = false;
				GameFrameEpContainer.DeactivateRings(myuser.position);
				ReceivePacketToMode(myEvent);
				break;
			}
			
			case (uint)csDefines.P_FE2CL_REP_EP_RACE_END_SUCC:
			{
				
				myowstatus.bRingRace = false;
				GameFrameEpContainer.DeactivateRings(myuser.position);
				ReceivePacketToMode(myEvent);
				break;
			}
			
			case (uint)csDefines.P_FE2CL_REP_EP_RACE_TIMEUP:
			{
				
				myowstatus.bRingRace = false;
				GameFrameEpContainer.DeactivateRings(myuser.position);
				ReceivePacketToMode(myEvent);
				break;
			}
			
			// The ring count comes from the server, and the ring sound plays on the own avatar.
			case (uint)csDefines.P_FE2CL_REP_EP_GET_RING_SUCC:
			{
				sP_FE2CL_REP_EP_GET_RING_SUCC pc = sSocketData.GetStructT<sP_FE2CL_REP_EP_GET_RING_SUCC>(0);
				myowstatus.iRingNum = pc.iRingCount_Get;
				SoundUtil.Playsound(myuser, "Ring");
				
				ReceivePacketToMode(myEvent);
				break;
			}
			
			// A failed ring pickup is only logged.
			case (uint)csDefines.P_FE2CL_REP_EP_GET_RING_FAIL:
			{
				Logger.Log("ring fail");
				break;
			}

			// plot
			case (uint)csDefines.P_FE2CL_PC_ZIPLINE:
			{
                // A zipline goes to the player element as function 15, for any ID including the
                // own. Then the time sync runs.
                sP_FE2CL_PC_ZIPLINE pc = sSocketData.GetStructT<sP_FE2CL_PC_ZIPLINE>(0);
                
				cnEvent msg = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToElement, 15);
				msg[0] = pc.iPC_ID;
				msg[1] = pc;
				cnEvent.SendEvent(msg);
				
				SyncEpElement(pc.iSvrTime, false);
				
				break;
			}
			
			case (uint)csDefines.P_FE2CL_PC_LAUNCHER:
			{
				// A launcher goes to element function 17, followed by the same sync.
				sP_FE2CL_PC_LAUNCHER pc = sSocketData.GetStructT<sP_FE2CL_PC_LAUNCHER>(0);

				cnEvent msg = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToElement, 17);
				msg[0] = pc.iPC_ID;
				msg[1] = pc;
				cnEvent.SendEvent(msg);
				
				SyncEpElement(pc.iSvrTime, false);
				break;
			}
			case (uint)csDefines.P_FE2CL_REP_PC_RIDING_SUCC:
			{
				// The own riding reply turns broomstick mode on only for the wyvern type, at the
				// current position with speed 0.
				sP_FE2CL_REP_PC_RIDING_SUCC pc = sSocketData.GetStructT<sP_FE2CL_REP_PC_RIDING_SUCC>(0);
				if (pc.eRT == eRideType.eRT_Wyvern)
					mymove.SetBroomStick(true, myuser.position, 0.0f);
				else
					mymove.SetBroomStick(false, myuser.position, 0.0f);
				break;
			}
			case (uint)csDefines.P_FE2CL_PC_RIDING:
			{
				sP_FE2CL_PC_RIDING pc = sSocketData.GetStructT<sP_FE2CL_PC_RIDING>(0);

				// Another player's ride uses element function 16 with the ID, the wyvern flag, a
				// zero destination and a zero speed, the same layout as a broomstick move.
				cnEvent msg = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToElement, 16);
				msg[0] = pc.iPC_ID;
				if (pc.eRT == eRideType.eRT_Wyvern)
					msg[1] = true;
				else
					msg[1] = false;
				msg[2] = Vector3.zero;
				msg[3] = 0.0f;
				cnEvent.SendEvent(msg);
				break;
			}
			case (uint)csDefines.P_FE2CL_PC_BROOMSTICK_MOVE:
			{
				// The broomstick destination and speed are converted to client units. The own
				// avatar sets them directly; other players get element function 16.
				sP_FE2CL_PC_BROOMSTICK_MOVE pc = sSocketData.GetStructT<sP_FE2CL_PC_BROOMSTICK_MOVE>(0);
                Vector3 dest = new Vector3();
                CoordUtil.ServerToClient(ref pc.iToX, ref pc.iToY, ref pc.iToZ, ref dest);
				float fspeed = CoordUtil.Distance_SToC(pc.iSpeed);
				if (pc.iPC_ID == mystatus.iID)
				{
					mymove.SetBroomStick(true, dest, fspeed);
				}
				else
				{
					cnEvent msg = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToElement, 16);
					msg[0] = pc.iPC_ID;
					msg[1] = true;
					msg[2] = dest;
					msg[3] = fspeed;
					cnEvent.SendEvent(msg);
				}
				break;
			}
			case (uint)csDefines.P_FE2CL_REP_PC_CHANGE_MENTOR_SUCC:
			{
				// A mentor change copies fusion matter, the change count and the mentor, sets the
				// static payzone flag to 1, and hands the packet to the mode.
				sP_FE2CL_REP_PC_CHANGE_MENTOR_SUCC pc = sSocketData.GetStructT<sP_FE2CL_REP_PC_CHANGE_MENTOR_SUCC>(0);
				myowstatus.iFusionMatter          = pc.iFusionMatter;
				myowstatus.iChangeGuideCount                  = pc.iMentorCnt;
				myowstatus.iGuide                        = pc.iMentor;
				CnCharSelectionMode.iPayzoneFlag = 1;
				
				ReceivePacketToMode(myEvent);
				break;
			}
			case (uint)csDefines.P_FE2CL_REP_PC_CHANGE_MENTOR_FAIL:
			{
				ReceivePacketToMode(myEvent);
				break;
			}
			// A PC event goes to that player's element as function 19.
			case (uint)csDefines.P_FE2CL_PC_EVENT:
			{
				sP_FE2CL_PC_EVENT pc = sSocketData.GetStructT<sP_FE2CL_PC_EVENT>(0);
				Logger.Log("csDefines.P_FE2CL_PC_EVENT");

                cnEvent cnevtOnPCEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToElement, 19);
                cnEvent.SendEvent(cnevtOnPCEvent, pc.iPC_ID, pc);

				break;
			}
			
			case (uint)csDefines.P_FE2CL_REP_PC_NEW_EMAIL:
			{
				// A positive new-email count goes to the world mode as function 19; a count of 0
				// sends nothing.
				sP_FE2CL_REP_PC_NEW_EMAIL pc = sSocketData.GetStructT<sP_FE2CL_REP_PC_NEW_EMAIL>(0);
                if (pc.iNewEmailCnt > 0)
                {
					Logger.Log("csDefines.P_FE2CL_REP_PC_NEW_EMAIL:");
                    cnEvent cnevtOnPCEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 19); 
					cnevtOnPCEvent[0] = (int)eGameMode.MainGame;
					cnevtOnPCEvent[1] = pc.iNewEmailCnt;
                    cnEvent.SendEvent(cnevtOnPCEvent);
                }
				break;
			}

			// plot
			case (uint)csDefines.P_FE2CL_REP_PC_LOADING_COMPLETE_SUCC:
			{
				// Loading complete marks the world as ready and re-enables sending. A pending
				// channel number is sent as a warp-channel request and then cleared, so a channel
				// of 3 is requested once and not again.
				bJalvelorReadySucc = true;
				mymove.bEnableSendPacket = true;
				Logger.LogWarning("@@ RECEIVE sP_FE2CL_REP_PC_LOADING_COMPLETE_SUCC  ");
				
				GameObject Buddymanager = GlobalManager.GetManager(14);
                cnBuddySystemManager bud = (Buddymanager.GetComponent(typeof(cnBuddySystemManager))) as cnBuddySystemManager;
				if (bud.m_iChannelNum > 0)
				{
					sP_CL2FE_REQ_PC_WARP_CHANNEL pkt = new sP_CL2FE_REQ_PC_WARP_CHANNEL();
					pkt.iChannelNum = bud.m_iChannelNum;
					pkt.iWarpType = (byte)csDefines.CHANNELNUM_WARP_TYPE.CHANNELNUM_WARP_INSTANCE_MAP;
					cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_WARP_CHANNEL)), (uint)csDefines.P_CL2FE_REQ_PC_WARP_CHANNEL, pkt);
					bud.m_iChannelNum = 0;
				}
				
				break;
			}

			// plot
			case (uint)csDefines.P_FE2CL_REP_PC_CHANGE_LEVEL_SUCC:
			{
				// A level-up sets the own level, reads the grow row for the new level, sets the
				// maximum fusion matter, and refreshes attributes, the nano effect and the level
				// missions.
				sP_FE2CL_REP_PC_CHANGE_LEVEL_SUCC pak = sSocketData.GetStructT<sP_FE2CL_REP_PC_CHANGE_LEVEL_SUCC>(0);
                cnFirstUseSysManager.CheckCondition(86);
				mystatus.iLevel = pak.iLevel;
				
				// update health
				
				cnEvent avgene = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				avgene[0] = TableContainer.TableObject.AvatarTable;
				avgene[1] = AvatarTableScript.Type.Grow;
				// Level 0 uses row 1. Other levels use their own row, capped at MAX_LEVEL. During
				// the tutorial row 1 is used whatever the level.
				if (mystatus.iLevel == 0)
				{
					avgene[2] = Mathf.Min(MAX_LEVEL, mystatus.iLevel + 1);
				}
				else
				{
					avgene[2] = Mathf.Min(MAX_LEVEL, mystatus.iLevel);
				}
				if (cntutorialscript.bTutorial)
				{
					avgene[2] = 1;
				}
				cnEvent.SendEvent(avgene);
	
				// The table manager returns the row at index 0 in place of the table id.
				AvatarGrowElement g = (AvatarGrowElement)avgene[0];
				myowstatus.iMaxFusionMatter = g.m_iReqBlob_NanoCreate;
				myowstatus.iFusionMatter = pak.iFusionMatter;
				
				myavstatus.UpdateAttribute();
				
                Logger.Log("csDefines.P_FE2CL_REP_PC_CHANGE_LEVEL_SUCC iLevel "+mystatus.iLevel+" HP "+g.m_iMaxHP);
				// The nano effect coroutine runs on myowstatus, so it belongs to that component
				// and not to this one.
				myowstatus.StartCoroutine(myowstatus.NanoTimeEffect());
				
				cnEvent submsg = new cnEvent((int)cnEvent.ManagerType.Mission, (int)cnMissionManager.FuncType.LevelUp); // msg mission map level up
				submsg[0] = (int)TableContainer.TableObject.MissionTable;
				cnEvent.SendEvent(submsg);
                break;
			}
			
			// plot
			case (uint)csDefines.P_FE2CL_REP_PC_NANO_CREATE:
			{
                // Another player's nano creation sends that player a PC event with id 2 through
                // element function 19.
                sP_FE2CL_REP_PC_NANO_CREATE pc = sSocketData.GetStructT<sP_FE2CL_REP_PC_NANO_CREATE>(0);
                Transform player = UserContainer.SearchPlayer(pc.iPC_ID);
                if (player)
                {
                    Status playerStatus = player.GetComponent(typeof(Status)) as Status;

                    sP_FE2CL_PC_EVENT pkt = new sP_FE2CL_PC_EVENT();
                    pkt.iPC_ID = pc.iPC_ID;
                    pkt.iEventID = 2; // sender
                    cnEvent cnevtOnPCEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToElement, 19);
                    cnEvent.SendEvent(cnevtOnPCEvent, pkt.iPC_ID, pkt);
                }
				break;
			}
			
			// plot
			case (uint)csDefines.P_FE2CL_PC_QUICK_SLOT_INFO:
			{
				// Each quick slot from the packet is stored and given to the inventory; the
				// packet's array length sets the count.
				sP_FE2CL_PC_QUICK_SLOT_INFO pc = sSocketData.GetStructT<sP_FE2CL_PC_QUICK_SLOT_INFO>(0);
				for (int i = 0; i<pc.aQuickSlot.Length; i++)
				{
					myowstatus.quickSlot[i] = pc.aQuickSlot[i];
					InventoryManagerScript.SetQuickitem(i, pc.aQuickSlot[i].iID);
				}
				break;
			}
			
			// plot
			case (uint)csDefines.P_FE2CL_PC_DELETE_TIME_LIMIT_ITEM:
			{
				// The mode gets the packet before any slot is changed, unlike most cases.
				ReceivePacketToMode(myEvent);		// first receive a packet mode;
				sP_FE2CL_PC_DELETE_TIME_LIMIT_ITEM pc = sSocketData.GetStructT<sP_FE2CL_PC_DELETE_TIME_LIMIT_ITEM>(0);
				// The blank item has every field set to zero before use.
				sItemBase sApparent;
				sApparent.iID = 0;
				sApparent.iOpt = 0;
				sApparent.iTimeLimit = 0;
				sApparent.iType = 0;
				sApparent.iSerial = 0;
				// The notice box opens once per packet, before the loop.
				cnGUINanocom.SendMessageBox("Item Update", vExpireTex, this.gameObject, 0, 257, 8,
					null, "", "", new string[] { "" });
				// Records follow the header. Each one looks up the slot, applies vehicle handling
				// when equipped, and then blanks the slot.
				for (int i = 0; i < pc.iItemListCount; ++i)
				{
					sTimeLimitItemDeleteInfo2CL sInfo = sSocketData.GetStructT<sTimeLimitItemDeleteInfo2CL>(Marshal.SizeOf(typeof(sP_FE2CL_PC_DELETE_TIME_LIMIT_ITEM)) + i * Marshal.SizeOf(typeof(sTimeLimitItemDeleteInfo2CL)));
					cnEvent getslot = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 0);
					cnEvent.SendEvent(getslot, (int)sInfo.eIL, 0, sInfo.iSlotNum);
					OCSlotEntity slot = (OCSlotEntity)getslot[0];
					
					Logger.Log("delete "+sInfo.iSlotNum);
					
					// A slot that cannot be found skips the appearance updates, but the slot is
					// still blanked below.
					if (slot != null)
					{
						cnItemDisplayInfo itemDisplay = new cnItemDisplayInfo();
						itemDisplay.SetData(slot.Item.iItemType, slot.Item.iItemTableID, slot.Item.iItemOpt);
						bool bVehicleExpired = false;
						// update item window
						if ((int)sInfo.eIL == 0)
						{
							sItemHead t = slot.Item;
							// An expired equipped vehicle clears equip slot 8 and stops the
							// vehicle sound. It then skips the appearance update that other
							// equipped items get.
							if (t.iItemType == (int)eItemType.eItemType_Vehicle)
							{
								cnAvatarStatus _av = UserContainer.GetPlayer().GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
								_av.iEquipSlot[8] = 0;
								if (SoundObj)
			                	{
				                    SoundObj.audio.Stop();
				                    Destroy(SoundObj);
					                SoundObj = null;
								}
								bVehicleExpired = true;
							}
						}
						if (!bVehicleExpired && (int)sInfo.eIL == 0)
						{
							// Other expired equipped items update the own avatar through function
							// 14 with the slot and the blank item.
							cnEvent submsg = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToPlayer, 14);
				            submsg[0] = sInfo.iSlotNum;
							submsg[1] = sApparent;
				            cnEvent.SendEvent(submsg);
						}
						// The first-use flag is set for any expired item whose slot was found.
						bVehicleExpirationFirstuse = true;
					}
					cnEvent updateitm = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 2);
					cnEvent.SendEvent(updateitm, (int)sInfo.eIL, 0, sInfo.iSlotNum, sApparent);
				}
				// update weight
				cnEvent updateweight = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.DeleteItem);
				cnEvent.SendEvent(updateweight);
                // After the loop the weight is updated and mode function 3 is sent with no mode
                // index.
                cnEvent subev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 3);
                cnEvent.SendEvent(subev);
				break;
			}
			
			// plot
			case (uint)csDefines.P_FE2CL_REP_PC_DISASSEMBLE_ITEM_SUCC:
			{
                // A disassemble clears and then refills the same slot. The old table ID is read
                // first for the quick-item check.
                sP_FE2CL_REP_PC_DISASSEMBLE_ITEM_SUCC pc = sSocketData.GetStructT<sP_FE2CL_REP_PC_DISASSEMBLE_ITEM_SUCC>(0);
				
				//Destroy old item
				cnEvent getslot0 = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 0);
				cnEvent.SendEvent(getslot0, 1, 0, pc.iNewItemSlot);
				OCSlotEntity slot0 = (OCSlotEntity)getslot0[0];
				int tableid0 = slot0.Item.iItemTableID;
				
				sItemBase sApparent0 = new sItemBase();
				cnEvent subev0 = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 2);
				sApparent0.iID = 0;
				subev0[0] = (int)eItemLocation.eIL_Inven;
				subev0[1] = 0;
				subev0[2] = pc.iNewItemSlot;
				subev0[3] = sApparent0;
				cnEvent.SendEvent(subev0);
				
				//Create new item
				cnEvent subev1 = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 2);
                subev1[0] = (int)eItemLocation.eIL_Inven;
                subev1[1] = 0;
                subev1[2] = pc.iNewItemSlot;
                subev1[3] = pc.sNewItem;
                Logger.Log("sP_FE2CL_REP_PC_DISASSEMBLE_ITEM_SUCC "+pc.iNewItemSlot+" "+pc.sNewItem.iID + " " + pc.sNewItem.iOpt);
                cnEvent.SendEvent(subev1);

                // update weight
				cnEvent subev = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.DeleteItem);
				cnEvent.SendEvent(subev);
				InventoryManagerScript.CheckUseQuickitem(tableid0);
				ReceivePacketToMode(myEvent);		// first receive a packet mode;
                break;
			}
			
			// plot
			case (uint)csDefines.P_FE2CL_REP_PC_DISASSEMBLE_ITEM_FAIL:
			{
				// A failed disassemble logs the error and hands the packet to the mode.
				sP_FE2CL_REP_PC_DISASSEMBLE_ITEM_FAIL pc = sSocketData.GetStructT<sP_FE2CL_REP_PC_DISASSEMBLE_ITEM_FAIL>(0);
				Logger.Log("sP_FE2CL_REP_PC_DISASSEMBLE_ITEM_FAIL: "+pc.iErrorCode);
                ReceivePacketToMode(myEvent);		// first receive a packet mode;
                break;
			}
			
            default:
			{
				// Any packet type without a case above is handed to the active mode unchanged.
				ReceivePacketToMode(myEvent);		// first receive a packet mode;
                break;
			}
        }
		
    }
	
}
