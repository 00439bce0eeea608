/*
 * Queues and draws modal message boxes and a timed admin announcement with Unity's immediate-mode
 * GUI. The static SendSystemMessageBox overloads pack their arguments into numbered cnEvent slots
 * and pass the event to the single instance's ReceiveEvent. ReceiveEvent dispatches on FuncNumber
 * to a handler, which builds an element, pushes it onto MsgBoxList and writes it back into slot 0
 * so the sender can return it. OnOwnGUI draws the stack, and a button press calls the target's
 * SendMessage and then sets a pop flag that Update handles on the next frame. Awake must run
 * before any static call, and pTable must be loaded by LoadAssets before a numbered message
 * arrives.
 */
using System;
using System.Collections;
using UnityEngine;

public class cnSystemMessageManager : MonoBehaviour
{
	/// <summary>
	/// Message table rows that the chat names by number.
	/// </summary>
	public enum eSysMsgType
	{
		Type212 = 212,
		Type213 = 213,
		Type214 = 214,
		Type215 = 215,
		Type219 = 219,
		Type220 = 220,
	}

	/// <summary>
	/// Besides disabling all GUI input in DrawAll, a true value makes IsSysPopUp report true even
	/// when no box is queued.
	/// </summary>
	public static void SetFocusOUt( bool focus )
	{
		bFocusOut = focus;
	}

	/// <summary>
	/// Shows a message from the table by number. Slot 1 gets a placeholder and slot 4 carries the
	/// format arguments. ReceiveMessageBox takes the table path only when iStrNum is greater than
	/// 0. The icon index is 0. The callback names default to "", which keeps the .Length checks in
	/// the button handlers from failing.
	/// </summary>
	public static cnSystemMessageElement SendSystemMessageBox( GameObject pMode, int iStrNum, string funcName1 = "", string funcName2 = "", params string[] stringlist )
	{
		Logger.Log( "SendSystemMessageBox " );
		cnEvent cnEvent = new cnEvent( (int)cnEvent.ManagerType.SysMessage, (int)cnSystemMessageManager.FuncType.MessageBox );
		cnEvent[0] = iStrNum;
		cnEvent[1] = " ";
		cnEvent[2] = funcName1;
		cnEvent[3] = funcName2;
		cnEvent[4] = stringlist;
		cnEvent[5] = pMode;
		cnEvent[6] = 0;
		ms_SystemMessageManager.ReceiveEvent( cnEvent );
		return cnEvent[0] as cnSystemMessageElement;
	}

	/// <summary>
	/// Same as the overload above, but the icon index goes into slot 6 and both callback names must
	/// be given.
	/// </summary>
	public static cnSystemMessageElement SendSystemMessageBox( GameObject pMode, int iStrNum, int iIconIndex, string funcName1, string funcName2, params string[] stringlist )
	{
		Logger.Log( "SendSystemMessageBox " );
		cnEvent cnEvent = new cnEvent( (int)cnEvent.ManagerType.SysMessage, (int)cnSystemMessageManager.FuncType.MessageBox );
		cnEvent[0] = iStrNum;
		cnEvent[1] = " ";
		cnEvent[2] = funcName1;
		cnEvent[3] = funcName2;
		cnEvent[4] = stringlist;
		cnEvent[5] = pMode;
		cnEvent[6] = iIconIndex;
		ms_SystemMessageManager.ReceiveEvent( cnEvent );
		return cnEvent[0] as cnSystemMessageElement;
	}

	/// <summary>
	/// Shows literal text. Slot 0 is set to -1 to force the literal path in ReceiveMessageBox.
	/// Types from eMsg_FaileOk through eMsg_FaileOkCancel are mapped down: FaileOk becomes Ok and
	/// every other value in that range becomes OkCancel. A failure sound also plays.
	/// Random.Range(0, 2) on ints returns 0 or 1, so the clip is "Action_Failure01" or
	/// "Action_Failure02".
	/// </summary>
	public static cnSystemMessageElement SendSystemMessageBox( cnSystemMessageElement.Type iButtontype, GameObject pMode, string funcName1, string funcName2, string outstring )
	{
		Logger.Log( "SendSystemMessageBox " );
		cnEvent cnEvent = new cnEvent( (int)cnEvent.ManagerType.SysMessage, (int)cnSystemMessageManager.FuncType.MessageBox );
		if ( iButtontype >= cnSystemMessageElement.Type.eMsg_FaileOk && iButtontype <= cnSystemMessageElement.Type.eMsg_FaileOkCancel )
		{
			if ( iButtontype == cnSystemMessageElement.Type.eMsg_FaileOk )
			{
				iButtontype = cnSystemMessageElement.Type.eMsg_Ok;
			}
			else
			{
				iButtontype = cnSystemMessageElement.Type.eMsg_OkCancel;
			}
			SoundUtil.Playsound( "Action_Failure0" + ( UnityEngine.Random.Range( 0, 2 ) + 1 ) );
		}
		cnEvent[0] = -1;
		cnEvent[1] = outstring;
		cnEvent[2] = funcName1;
		cnEvent[3] = funcName2;
		cnEvent[4] = (int)iButtontype;
		cnEvent[5] = pMode;
		cnEvent[6] = 0;
		ms_SystemMessageManager.ReceiveEvent( cnEvent );
		return cnEvent[0] as cnSystemMessageElement;
	}	
	
	/// <summary>
	/// Literal text with two caller-labelled buttons. Slots 7 to 10 carry the labels and widths,
	/// which ReceiveMessageBox copies only when the event holds more than seven slots. An empty
	/// label hides that button when drawn.
	/// </summary>
	public static cnSystemMessageElement SendSystemMessageBox(GameObject pMode, string funcName1, string funcName2, string outstring, string button1String, float button1Width, string button2String, float button2Width, Rect windowRect )
	{
		Logger.Log("SendSystemMessageBox ");
		cnEvent cnEvent = new cnEvent((int)cnEvent.ManagerType.SysMessage, (int)cnSystemMessageManager.FuncType.MessageBox);
		cnEvent[0] = -1;
		cnEvent[1] = outstring;
		cnEvent[2] = funcName1;
		cnEvent[3] = funcName2;
		cnEvent[4] = (int)cnSystemMessageElement.Type.eMsg_Custom;
		cnEvent[5] = pMode;
		cnEvent[6] = 0;
		cnEvent[7] = button1String;
		cnEvent[8] = button1Width;
		cnEvent[9] = button2String;
		cnEvent[10] = button2Width;
		ms_SystemMessageManager.ReceiveEvent(cnEvent);
		return cnEvent[0] as cnSystemMessageElement;
	}

	/// <summary>
	/// Same remapping and failure sound as the literal-text overload, with an explicit icon index
	/// in slot 6.
	/// </summary>
	public static cnSystemMessageElement SendSystemMessageBox( cnSystemMessageElement.Type iButtontype, int iIconIndex, GameObject pMode, string funcName1, string funcName2, string outstring )
	{
		Logger.Log( "SendSystemMessageBox " );
		cnEvent cnEvent = new cnEvent( (int)cnEvent.ManagerType.SysMessage, (int)cnSystemMessageManager.FuncType.MessageBox );
		if ( iButtontype >= cnSystemMessageElement.Type.eMsg_FaileOk && iButtontype <= cnSystemMessageElement.Type.eMsg_FaileOkCancel )
		{
			if ( iButtontype == cnSystemMessageElement.Type.eMsg_FaileOk )
			{
				iButtontype = cnSystemMessageElement.Type.eMsg_Ok;
			}
			else
			{
				iButtontype = cnSystemMessageElement.Type.eMsg_OkCancel;
			}
			SoundUtil.Playsound( "Action_Failure0" + ( UnityEngine.Random.Range( 0, 2 ) + 1 ) );
		}
		cnEvent[0] = -1;
		cnEvent[1] = outstring;
		cnEvent[2] = funcName1;
		cnEvent[3] = funcName2;
		cnEvent[4] = (int)iButtontype;
		cnEvent[5] = pMode;
		cnEvent[6] = iIconIndex;
		ms_SystemMessageManager.ReceiveEvent( cnEvent );
		return cnEvent[0] as cnSystemMessageElement;
	}

	/// <summary>
	/// Slot 0 must hold the text and slot 1 a boxed float, since the unboxing cast fails for other
	/// numeric types. The duration overwrites the public fMaxAdminMessageTime, so the last
	/// announcement decides the timeout that Update checks.
	/// </summary>
	private void ReceiveAdminMessage( cnEvent myevent )
	{
		strAdminMessage = ( string )myevent[0];
		fMaxAdminMessageTime = ( float )myevent[1];
		fAdminMessageTime = Time.time;
		bAdminMessage = true;
		SoundUtil.Playsound( "System_Announcement_Alert" );
	}

	/// <summary>
	/// True while any box is up (SetSysPopUp) or while focus is marked out.
	/// </summary>
	public static bool IsSysPopUp()
	{
		return bSysPopUp || bFocusOut;
	}

	/// <summary>
	/// Raising the flag also puts the local player's avatar into its stand animation, if a player
	/// exists.
	/// </summary>
	public static void SetSysPopUp( bool bFlag )
	{
		bSysPopUp = bFlag;
		if ( bSysPopUp )
		{
			Transform player = UserContainer.GetPlayer();
			if ( player )
			{
				cnAvatarAnimation cnAvatarAnimation = player.GetComponent( typeof( cnAvatarAnimation ) ) as cnAvatarAnimation;
				cnAvatarAnimation.AvatarStand();
			}
		}
	}

	/// <summary>
	/// Fills the dispatch table so the index equals the FuncType value: 0 for MessageBox, 1 for
	/// AdminMessage. It also stores this instance as the one every static method uses, so a later
	/// Awake replaces an earlier one.
	/// </summary>
	private void Awake()
	{
		base.transform.name = OwnName;
		arrayCallFunc[0] = ReceiveMessageBox;
		arrayCallFunc[1] = ReceiveAdminMessage;
		ms_SystemMessageManager = this;
	}

	/// <summary>
	/// Loads the message table that ReceiveMessageBox indexes by message number.
	/// </summary>
	private void LoadAssets()
	{
		pTable = ( MessageTableScript )TableContainer.GetTable(6);
	}

	/// <summary>
	/// Removal requested by a button is deferred here from the GUI pass, so MsgBoxList is not
	/// changed while DrawAll loops over it. Example: with boxes A then B queued, currentMessage is
	/// B. A click on B sets bPopFlag, and the next Update removes B. The count is 1, so the popup
	/// stays up and currentMessage becomes A. Only when the count reaches 0 is the popup cleared
	/// and the cursor lock put back to the state saved in that last element.
	/// </summary>
	private void Update()
	{
		if ( MsgBoxList.Count > 0 )
		{
			Screen.lockCursor = false;
		}
		if ( bPopFlag && MsgBoxList.Count > 0 && currentMessage != null )
		{
			bool bShowCursor = currentMessage.bShowCursor;
			MsgBoxList.Remove( currentMessage );
			bPopFlag = false;
			if ( MsgBoxList.Count == 0 )
			{
				SetSysPopUp( false );
				Screen.lockCursor = bShowCursor;
			}
		}
		// Ends the admin announcement once fMaxAdminMessageTime seconds have passed since it
		// arrived.
		if ( bAdminMessage && Time.time - fAdminMessageTime > fMaxAdminMessageTime )
		{
			bAdminMessage = false;
		}
		// DrawAll reads these cached values, not the list, so a box added after this point first
		// appears on the next frame.
		iPopMessageSize = MsgBoxList.Count;
		if ( iPopMessageSize > 0 )
		{
			currentMessage = ( MsgBoxList[iPopMessageSize - 1] as cnSystemMessageElement );
			return;
		}
		currentMessage = null;
	}

	/// <summary>
	/// FuncNumber indexes arrayCallFunc directly. The array has two entries, so any value outside 0
	/// to 1 throws IndexOutOfRangeException.
	/// </summary>
	public void ReceiveEvent( cnEvent myevent )
	{
		arrayCallFunc[myevent.FuncNumber]( myevent );
	}

	private void ReceiveMessageBox( cnEvent myevent )
	{
		cnSystemMessageElement cnSystemMessageElement = new cnSystemMessageElement();
		// A positive number selects the table path, where both the text and the button type come
		// from the table. Otherwise slot 1 is the text and slot 4 the button type.
		if ( 0 < ( int )myevent[0] )
		{
			string[] array = ( string[] )myevent[4];
			int num = ( int )myevent[0];
			int num2 = pTable.m_pMessageData[num].m_iButtonType;
			// Table button types 10 and 11 become 1 and 2, with the same failure sound the literal
			// overloads use for their fail types.
			if ( num > 0 && num2 >= 10 && num2 <= 11 )
			{
				if ( pTable.m_pMessageData[num].m_iButtonType == 10 )
				{
					num2 = 1;
				}
				else
				{
					num2 = 2;
				}
				SoundUtil.Playsound( "Action_Failure0" + ( UnityEngine.Random.Range( 0, 2 ) + 1 ) );
			}
			cnSystemMessageElement.pTargetGame = ( GameObject )myevent[5];
			cnSystemMessageElement.CallFuncName[0] = ( string )myevent[2];
			cnSystemMessageElement.CallFuncName[1] = ( string )myevent[3];
			cnSystemMessageElement.ButtonType = num2;
			string szString = pTable.m_pMessageData[num].m_szString;
			// Fills the format arguments from slot 4 into the table string.
			cnSystemMessageElement.OutString = AvatarUtil.PrintF( szString, array );
		}
		else
		{
			cnSystemMessageElement.ButtonType = (int)myevent[4];
			cnSystemMessageElement.OutString = ( string )myevent[1];
			cnSystemMessageElement.pTargetGame = ( GameObject )myevent[5];
			cnSystemMessageElement.CallFuncName[0] = ( string )myevent[2];
			cnSystemMessageElement.CallFuncName[1] = ( string )myevent[3];
			
				// Only the custom-button overload fills slots 7 to 10, so other events leave the
				// button label and width fields untouched.
				if (myevent.GetCount() > 7)
				{
					cnSystemMessageElement.buttonOneString = (string)myevent[7];
					cnSystemMessageElement.buttonOneWidth = (float)myevent[8];
					cnSystemMessageElement.buttonTwoString = (string)myevent[9];
					cnSystemMessageElement.buttonTwoWidth = (float)myevent[10];
				}
		}
		cnSystemMessageElement.IconIndex = ( int )myevent[6];
		// IconIndex must be within pIcon, which holds eight entries by default. A null texture
		// there means DrawAll draws no left icon.
		cnSystemMessageElement.IconTexture = pIcon[cnSystemMessageElement.IconIndex];
		// Saves the lock state before the cursor is unlocked, so Update can restore it when the
		// last box closes.
		cnSystemMessageElement.bShowCursor = Screen.lockCursor;
		MsgBoxList.Add( cnSystemMessageElement );
		SetSysPopUp( true );
		Screen.lockCursor = false;
		// The element is written back into slot 0 so the static sender can return it. It is the
		// same object DrawAll reads, so fields the caller sets on it later, such as IconTexture2,
		// IconTexture3 or iDeleteNums, show on screen.
		myevent[0] = cnSystemMessageElement;
		if ( cnSystemMessageElement.ButtonType == 14 )
		{
			SoundUtil.Playsound( "CrocPot_fail" );
			return;
		}
		SoundUtil.Playsound( "Affirmation_Screen_Popup" );
	}

	/// <summary>
	/// Only sets a flag; Update does the removal. Several button presses in one frame still remove
	/// just one element.
	/// </summary>
	private void PopElement()
	{
		bPopFlag = true;
	}

	/// <summary>
	/// Uses GUI calls, so this must be called from inside an OnGUI pass.
	/// </summary>
	public static void OnOwnGUI()
	{
		ms_SystemMessageManager.DrawAll();
	}

	private void DrawAll()
	{
		if ( bFocusOut )
		{
			GUI.enabled = false;
		}
		else
		{
			GUI.enabled = true;
		}
		// Centres the base window. On a 1280x720 screen: x = (1280 − 526) × 0.5 = 377 and y = (720
		// − 164) × 0.5 = 278.
		Rect position = WidowRect;
		position.x = ( ( float )Screen.width - position.width ) * 0.5f;
		position.y = ( ( float )Screen.height - position.height ) * 0.5f;
		int num = 0;
		GUI.skin = pMenuSkin;
		GUI.depth = 0;
		// Dims the whole screen with BlackTexture at 75% alpha behind any box or announcement.
		if ( iPopMessageSize > 0 || bAdminMessage )
		{
			Color color = Color.white;
			color.a = 0.75f;
			GUI.color = color;
			Rect position2 = new Rect( 0f, 0f, ( float )Screen.width, ( float )Screen.height );
			GUI.DrawTexture( position2, BlackTexture );
			GUI.color = Color.white;
		}
		// The announcement is drawn at the centred position with icon 0. Text with more than two
		// lines shows its first line as a heading and each further line in the "imagewindow"
		// style. One or two lines are drawn as a single label.
		if ( bAdminMessage )
		{
			GUI.depth = 1;
			GUI.BeginGroup( position );
			Rect rect = WidowRect;
			GUI.Box( WidowRect, "" );
			rect.x += 140f;
			rect.y += 20f;
			rect.width -= 180f;
			rect.height -= 60f;
			Rect position3 = new Rect( 60f, 27f, 62f, 62f );
			GUI.DrawTexture( position3, pIcon[0], ScaleMode.ScaleToFit );
			string[] array = strAdminMessage.Split( new char[]
			{
				'\n'
			} );
			if ( array.Length > 2 )
			{
				GUILayout.BeginArea( rect );
				GUILayout.Label( array[0], new GUILayoutOption[0] );
				GUILayout.Space( 10f );
				for ( int i = 1; i < array.Length; i++ )
				{
					GUILayout.Label( array[i], GUI.skin.GetStyle( "imagewindow" ), new GUILayoutOption[0] );
					GUILayout.Space( 5f );
				}
				GUILayout.EndArea();
			}
			else
			{
				GUI.Label( rect, strAdminMessage );
			}
			GUI.EndGroup();
		}
		// Each box is shifted 10 pixels before drawing, so three boxes sit at +10, +20 and +30
		// from centre. Only the last, which is currentMessage, gets content and buttons. The
		// earlier ones are drawn as empty frames behind it.
		for ( int j = 0; j < iPopMessageSize; j++ )
		{
			position.x += 10f;
			position.y += 10f;
			GUI.BeginGroup( position );
			if ( iPopMessageSize - 1 == num )
			{
				cnSystemMessageElement cnSystemMessageElement = currentMessage;
				Rect position4 = position;
				position4.x = 0f;
				position4.y = 0f;
				GUI.Box( position4, "" );
				position4.x += 140f;
				position4.y += 20f;
				position4.width -= 180f;
				position4.height -= 60f;
				// Type 12 draws the item frame, the icon and a count label when iDeleteNums is
				// positive. Type 15 draws the icon without a frame. Every other type draws the
				// frame and the icon.
				if ( cnSystemMessageElement.IconTexture )
				{
					if ( cnSystemMessageElement.ButtonType == 12 )
					{
						Rect position5 = new Rect( 60f, 27f, 62f, 62f );
						GUI.DrawTexture( position5, ItemBox, ScaleMode.ScaleToFit );
						Rect position6 = new Rect( 60f, 27f, 62f, 62f );
						GUI.DrawTexture( position6, cnSystemMessageElement.IconTexture, ScaleMode.ScaleToFit );
						if ( cnSystemMessageElement.iDeleteNums > 0 )
						{
							Rect position7 = new Rect( 65f, 32f, 62f, 62f );
							GUI.Label( position7, cnSystemMessageElement.iDeleteNums.ToString() );
						}
					}
					else if ( cnSystemMessageElement.ButtonType == 15 )
					{
						Rect position8 = new Rect( 60f, 27f, 62f, 62f );
						GUI.DrawTexture( position8, cnSystemMessageElement.IconTexture, ScaleMode.ScaleToFit );
					}
					else
					{
						Rect position9 = new Rect( 60f, 27f, 62f, 62f );
						GUI.DrawTexture( position9, ItemBox, ScaleMode.ScaleToFit );
						Rect position10 = new Rect( 60f, 27f, 62f, 62f );
						GUI.DrawTexture( position10, cnSystemMessageElement.IconTexture, ScaleMode.ScaleToFit );
					}
				}
				// The two right-hand icons are drawn only when both textures are set. Each can
				// carry a "combi" overlay in its lower-right corner.
				if ( cnSystemMessageElement.IconTexture2 != null && cnSystemMessageElement.IconTexture3 != null )
				{
					Rect position11 = new Rect( 371f, 27f, 62f, 62f );
					GUI.DrawTexture( position11, ItemBox, ScaleMode.ScaleToFit );
					Rect position12 = new Rect( 371f, 27f, 62f, 62f );
					GUI.DrawTexture( position12, cnSystemMessageElement.IconTexture2, ScaleMode.ScaleToFit );
					if ( cnSystemMessageElement.bIconCombi2 )
					{
						Rect position13 = new Rect( 405f, 61f, 26f, 26f );
						GUI.Label( position13, "", "combi" );
					}
					Rect position14 = new Rect( 444f, 27f, 62f, 62f );
					GUI.DrawTexture( position14, ItemBox, ScaleMode.ScaleToFit );
					Rect position15 = new Rect( 444f, 27f, 62f, 62f );
					GUI.DrawTexture( position15, cnSystemMessageElement.IconTexture3, ScaleMode.ScaleToFit );
					if ( cnSystemMessageElement.bIconCombi3 )
					{
						Rect position16 = new Rect( 478f, 61f, 26f, 26f );
						GUI.Label( position16, "", "combi" );
					}
				}
				if ( cnSystemMessageElement.ButtonType == 7 )
				{
					string[] array2 = cnSystemMessageElement.OutString.Split( new char[]
					{
						'\n'
					} );
					position4.width = 400f;
					GUILayout.BeginArea( position4 );
					GUILayout.BeginHorizontal( new GUILayoutOption[0] );
					GUILayout.Label( array2[0], new GUILayoutOption[]
					{
						GUILayout.Width( 55f ),
						GUILayout.Height( 10f )
					} );
					GUI.color = Color.yellow;
					GUILayout.Label( array2[1], new GUILayoutOption[]
					{
						GUILayout.Width( 350f ),
						GUILayout.Height( 20f )
					} );
					GUI.color = Color.white;
					GUILayout.EndHorizontal();
					GUILayout.Space( 20f );
					GUILayout.Label( array2[2], GUI.skin.GetStyle( "imagewindow" ), new GUILayoutOption[0] );
					GUILayout.Label( array2[3], GUI.skin.GetStyle( "imagewindow" ), new GUILayoutOption[0] );
					GUILayout.EndArea();
				}
				else if ( cnSystemMessageElement.ButtonType == 14 )
				{
					// Type 14 narrows the text area to 220 pixels, shows the first line in cyan,
					// and shows every further line in the "imagewindow" style.
					string[] array3 = cnSystemMessageElement.OutString.Split( new char[]
					{
						'\n'
					} );
					position4.width = 220f;
					GUILayout.BeginArea( position4 );
					Color c = new Color( 0f, 1f, 1f );
					GUI.color = c;
					GUILayout.Label( array3[0], new GUILayoutOption[0] );
					GUI.color = Color.white;
					GUILayout.Space( 10f );
					for ( int k = 1; k < array3.Length; k++ )
					{
						GUILayout.Label( array3[k], GUI.skin.GetStyle( "imagewindow" ), new GUILayoutOption[0] );
						GUILayout.Space( 5f );
					}
					GUILayout.EndArea();
				}
				else
				{
					string[] array4 = cnSystemMessageElement.OutString.Split( new char[]
					{
						'\n'
					} );
					// Text with a newline gets a cyan heading line followed by styled lines.
					// Single-line text is drawn as one plain label.
					if ( array4.Length >= 2 )
					{
						GUILayout.BeginArea( position4 );
						Color c2 = new Color( 0f, 1f, 1f );
						GUI.color = c2;
						GUILayout.Label( array4[0], new GUILayoutOption[0] );
						GUI.color = Color.white;
						GUILayout.Space( 10f );
						for ( int l = 1; l < array4.Length; l++ )
						{
							GUILayout.Label( array4[l], GUI.skin.GetStyle( "imagewindow" ), new GUILayoutOption[0] );
							GUILayout.Space( 5f );
						}
						GUILayout.EndArea();
					}
					else
					{
						GUI.Label( position4, cnSystemMessageElement.OutString );
					}
				}
				Rect position17 = position;
				position17.x = 40f;
				position17.width -= 80f;
				position17.y = 124f;
				position17.height = 30f;
				// Chooses the buttons by ButtonType. Types without a case here, such as 4 and 5,
				// draw no buttons.
				switch ( cnSystemMessageElement.ButtonType )
				{
				// Types 0, 1 and 14 show a single OK button, because SelectButton skips the second
				// button when its label is null.
				case 0:
				case 1:
					SelectButton( TextManager.GetStr( "OKAY" ), GUI.skin.button, null, null, cnSystemMessageElement );
					break;
				case 2:
					SelectButton( TextManager.GetStr( "OKAY" ), GUI.skin.button, TextManager.GetStr( "CANCEL" ), GUI.skin.GetStyle( "CancelButton" ), cnSystemMessageElement );
					break;
				case 3:
					SelectButton( TextManager.GetStr( "YES" ), GUI.skin.button, TextManager.GetStr( "NO" ), GUI.skin.button, cnSystemMessageElement );
					break;
				// Types 6, 7 and 12 repeat SelectButton's steps inline so they can use other
				// rectangles, styles or sounds.
				case 6:
					if ( GUI.Button( ExitCCRect, TextManager.GetStr( "EXIT CHARACTER CREATION" ), "RedButton" ) )
					{
						SoundUtil.Playsound( "Yes_Button" );
						if ( cnSystemMessageElement.pTargetGame && cnSystemMessageElement.CallFuncName[0].Length > 0 )
						{
							cnSystemMessageElement.pTargetGame.SendMessage( cnSystemMessageElement.CallFuncName[0] );
						}
						PopElement();
					}
					if ( GUI.Button( CancelRect, TextManager.GetStr( "CANCEL" ), GUI.skin.GetStyle( "CancelButton" ) ) )
					{
						SoundUtil.Playsound( "No_Button" );
						if ( cnSystemMessageElement.pTargetGame && cnSystemMessageElement.CallFuncName[1].Length > 0 )
						{
							cnSystemMessageElement.pTargetGame.SendMessage( cnSystemMessageElement.CallFuncName[1] );
						}
						PopElement();
					}
					break;
				case 7:
					if ( GUI.Button( ExitCCRect, TextManager.GetStr( "DELETE MISSION" ), GUI.skin.GetStyle( "RedButton" ) ) )
					{
						SoundUtil.Playsound( "Abandon_Mission" );
						if ( cnSystemMessageElement.pTargetGame && cnSystemMessageElement.CallFuncName[0].Length > 0 )
						{
							cnSystemMessageElement.pTargetGame.SendMessage( cnSystemMessageElement.CallFuncName[0] );
						}
						PopElement();
					}
					if ( GUI.Button( CancelRect, TextManager.GetStr( "CANCEL" ) ) )
					{
						SoundUtil.Playsound( "No_Button" );
						if ( cnSystemMessageElement.pTargetGame && cnSystemMessageElement.CallFuncName[1].Length > 0 )
						{
							cnSystemMessageElement.pTargetGame.SendMessage( cnSystemMessageElement.CallFuncName[1] );
						}
						PopElement();
					}
					break;
				case 8:
					SelectButton( TextManager.GetStr( "SKIP" ), GUI.skin.button, TextManager.GetStr( "CONTINUE" ), GUI.skin.button, cnSystemMessageElement );
					break;
				case 9:
					SelectButton( TextManager.GetStr( "LEAVE" ), GUI.skin.GetStyle( "RedButton" ), TextManager.GetStr( "CANCEL" ), GUI.skin.button, cnSystemMessageElement );
					break;
				case 12:
					if ( GUI.Button( OKRect, TextManager.GetStr( "DELETE" ), GUI.skin.GetStyle( "RedButton" ) ) )
					{
						SoundUtil.Playsound( "Yes_Button" );
						if ( cnSystemMessageElement.pTargetGame && cnSystemMessageElement.CallFuncName[0].Length > 0 )
						{
							cnSystemMessageElement.pTargetGame.SendMessage( cnSystemMessageElement.CallFuncName[0] );
						}
						PopElement();
					}
					if ( GUI.Button( CancelRect, TextManager.GetStr( "CANCEL" ), "CancelButton" ) )
					{
						SoundUtil.Playsound( "No_Button" );
						if ( cnSystemMessageElement.pTargetGame && cnSystemMessageElement.CallFuncName[1].Length > 0 )
						{
							cnSystemMessageElement.pTargetGame.SendMessage( cnSystemMessageElement.CallFuncName[1] );
						}
						PopElement();
					}
					break;
				case 13:
					SelectButton( TextManager.GetStr( "WARP" ), GUI.skin.button, TextManager.GetStr( "CANCEL" ), "CancelButton", cnSystemMessageElement );
					break;
				case 14:
					SelectButton( TextManager.GetStr( "OKAY" ), GUI.skin.button, null, null, cnSystemMessageElement );
					break;
				case 15:
					SelectButton( TextManager.GetStr( "CONTINUE" ), GUI.skin.button, TextManager.GetStr( "CANCEL" ), GUI.skin.button, cnSystemMessageElement );
					break;

				case 16:

					// The first button is left-aligned at CustomRect.x. The second is
					// right-aligned: x = 526 − (40 + width), so a width of 152 gives x = 334.
					// Heights come from CustomRect.
					Rect one = new Rect(CustomRect.x, CustomRect.y,cnSystemMessageElement.buttonOneWidth , CustomRect.height);
					Rect two = new Rect(WidowRect.width - ( CustomRect.x +cnSystemMessageElement.buttonTwoWidth), CustomRect.y , cnSystemMessageElement.buttonTwoWidth, CustomRect.height);

					// An empty label hides the button. The && short-circuits, so GUI.Button is
					// never called for it.
					if (cnSystemMessageElement.buttonOneString != "" && GUI.Button(one, TextManager.GetStr(cnSystemMessageElement.buttonOneString), GUI.skin.button))
					{
						SoundUtil.Playsound("Yes_Button");
						if (cnSystemMessageElement.pTargetGame && cnSystemMessageElement.CallFuncName[0].Length > 0)
						{
							cnSystemMessageElement.pTargetGame.SendMessage(cnSystemMessageElement.CallFuncName[0]);
						}
						PopElement();
					}
					if (cnSystemMessageElement.buttonTwoString != "" && GUI.Button(two, TextManager.GetStr(cnSystemMessageElement.buttonTwoString), GUI.skin.button))
					{
						SoundUtil.Playsound("Yes_Button");
						if (cnSystemMessageElement.pTargetGame && cnSystemMessageElement.CallFuncName[1].Length > 0)
						{
							cnSystemMessageElement.pTargetGame.SendMessage(cnSystemMessageElement.CallFuncName[1]);
						}
						PopElement();
					}
					break;

				}
			}
			else
			{
				// Boxes below the top one are drawn as empty frames.
				Rect position18 = position;
				position18.x = 0f;
				position18.y = 0f;
				GUI.Box( position18, "" );
			}
			GUI.EndGroup();
			num++;
		}
	}

	/// <summary>
	/// The first button sends CallFuncName[0] to the target, and the second, drawn only when NoStr
	/// is not null, sends CallFuncName[1]. A message is sent only when the target exists and the
	/// name is non-empty, and either press then queues a pop.
	/// </summary>
	private void SelectButton( string YesStr, GUIStyle YesStyle, string NoStr, GUIStyle NoStyle, cnSystemMessageElement el )
	{
		if ( GUI.Button( OKRect, YesStr, YesStyle ) )
		{
			SoundUtil.Playsound( "Yes_Button" );
			if ( el.pTargetGame && el.CallFuncName[0].Length > 0 )
			{
				el.pTargetGame.SendMessage( el.CallFuncName[0] );
			}
			PopElement();
		}
		if ( NoStr != null && GUI.Button( CancelRect, NoStr, NoStyle ) )
		{
			SoundUtil.Playsound( "No_Button" );
			if ( el.pTargetGame && el.CallFuncName[1].Length > 0 )
			{
				el.pTargetGame.SendMessage( el.CallFuncName[1] );
			}
			PopElement();
		}
	}

	/// <summary>
	/// Used as a stack: the last entry is the box on top and the one that receives input.
	/// </summary>
	private ArrayList MsgBoxList = new ArrayList();

	public GUISkin pMenuSkin;

	/// <summary>
	/// Set in Awake; every static method goes through this instance.
	/// </summary>
	private static cnSystemMessageManager ms_SystemMessageManager;

	public static string OwnName = "SystemMessageManager";

	private string strAdminMessage;

	private float fAdminMessageTime;

	/// <summary>
	/// Seconds an announcement stays up. ReceiveAdminMessage overwrites it with each message's own
	/// duration.
	/// </summary>
	public float fMaxAdminMessageTime = 5f;

	/// <summary>
	/// Two entries, matching the FuncType values before Max.
	/// </summary>
	private cnSystemMessageManager.ManagerFunc[] arrayCallFunc = new cnSystemMessageManager.ManagerFunc[2];

	public Texture BlackTexture;

	public Texture ItemBox;

	private bool bAdminMessage;

	/// <summary>
	/// Base size of every box. Its x and y are replaced by the centring in DrawAll.
	/// </summary>
	public static Rect WidowRect = new Rect( 0f, 0f, 526f, 164f );

	/// <summary>
	/// Coordinates are relative to the box's own GUI group.
	/// </summary>
	public static Rect OKRect = new Rect( 335f, 125f, 152f, 27f );

	public static Rect CancelRect = new Rect( 40f, 125f, 152f, 27f );

	public static Rect ExitCCRect = new Rect( 300f, 125f, 187f, 27f );

	/// <summary>
	/// Only x, y and height are used. Each custom button supplies its own width.
	/// </summary>
	public static Rect CustomRect = new Rect( 40f, 125f, 0f, 27f );

	/// <summary>
	/// Eight slots, matching the IconIndex values before IconIndex_Max. Slot 0 is also the
	/// announcement icon.
	/// </summary>
	public Texture[] pIcon = new Texture[8];

	/// <summary>
	/// Set by PopElement during GUI and cleared by Update after it removes currentMessage.
	/// </summary>
	private bool bPopFlag;

	private MessageTableScript pTable;

	private static bool bSysPopUp;

	private static bool bFocusOut;

	/// <summary>
	/// List count cached by Update, so DrawAll draws a stable count within a frame.
	/// </summary>
	private int iPopMessageSize;

	private cnSystemMessageElement currentMessage;

	/// <summary>
	/// Each value is an index into arrayCallFunc, and Max (2) equals that array's length.
	/// </summary>
	public enum FuncType
	{
		MessageBox,
		AdminMessage,
		Max
	}

	public enum IconIndex
	{
		IconIndex_warring,
		IconIndex_trade,
		IconIndex_buddy,
		IconIndex_group,
		IconIndex_monkey,
		IconIndex_scamp,
		IconIndex_ep,
		IconIndex_combi,
		IconIndex_Max
	}

	public delegate void ManagerFunc( cnEvent myevent );
}
