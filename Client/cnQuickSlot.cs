/*
 * Shows an eight-slot quick bar of inventory items and turns number-key presses and button clicks
 * into UseQuick events for the inventory manager. Slot contents come from the static QuickItem and
 * QuickInfo arrays of InventoryManagerScript, where an id of 0 or less means an empty slot. The
 * GUI pass draws the bar through OnOwnGUI, whose flag decides whether clicks send events, and
 * Update handles the keys every frame.
 */
using UnityEngine;


public class cnQuickSlot : MonoBehaviour
{
private InventoryManagerScript mInventoryManagerScript;
public GameObject mInventoryManager;
public Rect QuickPanelRect;
public Rect EquippedContentRect;
public Rect RectQuickSlotBG;
public Texture QuickSlotBG;

	
/// <summary>
/// When bEnClick is false, the buttons are still drawn but clicking them does nothing.
/// </summary>
public void OnOwnGUI(bool bEnClick)
{
		DoQuick(bEnClick);
}

/// <summary>
/// Slot spacing and size; DoQuick sets them to 1 and 34 on every draw, replacing any other values.
/// </summary>
public int df;

public int bsize;

void Update()
{
	// While macro chat is in use and its key is held, no quick-slot key is read, so number keys
	// pressed with it use no items.
	if(localized.MacroChat == eMacroChat.eUse && Input.GetKey(localized.MacroChatKey))
		return;

	// Keys 5 to 0, then keypad minus and equals, map to slots 0 to 7, and a slot with no item
	// sends nothing. These events carry the zero-based slot index, as a click in DoQuick does.
	if(Input.GetKeyDown(KeyCode.Alpha5))
	{
		// The else-if chain handles only one key per frame, taking the first match in this order.
		if(InventoryManagerScript.QuickItem[0] <= 0)
			return;

		cnEvent newe = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.UseQuick);
		newe[0] = 0;
		cnEvent.SendEvent(newe);
		
		Logger.Log("UseQuick 1");
	}

	else if(Input.GetKeyDown(KeyCode.Alpha6))
	{
		if(InventoryManagerScript.QuickItem[1] <= 0)
			return;

		cnEvent newe = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.UseQuick);		
		newe[0] = 1;
		cnEvent.SendEvent(newe);
		Logger.Log("UseQuick 2");
	}

	else if(Input.GetKeyDown(KeyCode.Alpha7))
	{
		if(InventoryManagerScript.QuickItem[2] <= 0)
			return;

		cnEvent newe = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.UseQuick);		
		newe[0] = 2;
		cnEvent.SendEvent(newe);
		Logger.Log("UseQuick 3");
	}

	else if(Input.GetKeyDown(KeyCode.Alpha8))
	{
		if(InventoryManagerScript.QuickItem[3] <= 0)
			return;

		cnEvent newe = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.UseQuick);
		
		newe[0] = 3;
		cnEvent.SendEvent(newe);
		Logger.Log("UseQuick 4");
	}

	else if(Input.GetKeyDown(KeyCode.Alpha9))
	{
		if(InventoryManagerScript.QuickItem[4] <= 0)
			return;

		cnEvent newe = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.UseQuick);		
		newe[0] = 4;
		cnEvent.SendEvent(newe);
		Logger.Log("UseQuick 5");
	}

	else if(Input.GetKeyDown(KeyCode.Alpha0))
	{
		if(InventoryManagerScript.QuickItem[5] <= 0)
			return;

		cnEvent newe = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.UseQuick);		
		newe[0] = 5;
		cnEvent.SendEvent(newe);
	}

	else if(Input.GetKeyDown(KeyCode.KeypadMinus))
	{
		if(InventoryManagerScript.QuickItem[6] <= 0)
			return;

		cnEvent newe = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.UseQuick);		
		newe[0] = 6;
		cnEvent.SendEvent(newe);
	}

	else if(Input.GetKeyDown(KeyCode.KeypadEquals))
	{
		if(InventoryManagerScript.QuickItem[7] <= 0)
			return;

		cnEvent newe = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.UseQuick);		
		newe[0] = 7;
		cnEvent.SendEvent(newe);
	}
}

void DoQuick(bool bEnClick)
{
	// Drawn in the caller's coordinates before the groups open, so RectQuickSlotBG is not offset
	// by QuickPanelRect.
	GUI.DrawTexture (RectQuickSlotBG, QuickSlotBG); 
	
	//QuickSlot
	GUI.BeginGroup(QuickPanelRect);
	
	GUI.BeginGroup(EquippedContentRect);//start an absolute group used for positioning items in the quick slots

	df = 1;
	bsize = 34;
	
	// Slot i sits at x = i*35 inside EquippedContentRect, which is itself placed relative to
	// QuickPanelRect; slot 3 starts at 105.
	for(int i=0; i < 8; ++i)//loop through quick slots
	{
		if(InventoryManagerScript.QuickItem[i]>0)//if there's an item in the slot
		{
			if(InventoryManagerScript.QuickInfo[i].t!= null)//if the texture isn't null
			{
				GUIStyle mStyle = mInventoryManagerScript.FFSlot;
				
				// GUI.enabled is saved here and restored after the button, so an empty stack greys
				// out only its own slot and none of the GUI drawn after it.
				bool prevGUIEnabled = GUI.enabled;
				
				if(InventoryManagerScript.QuickInfo[i].bEmpty)//if the item is a stackable with none
				{
					GUI.enabled = false;//disable it
				}
				
				Rect kRect = new Rect(i*(bsize+df), 0, bsize, bsize);
				if(GUI.Button(kRect, new GUIContent(InventoryManagerScript.QuickInfo[i].t), mStyle))//draw it in the quickbar and if it's clicked
				{
					// The eight slot ids are logged before the event, which carries the zero-based
					// slot index i.
					if(bEnClick)
					{
					string str = "Qslot: ";
					for(int kk = 0 ; kk < 8 ; kk++)
						str += InventoryManagerScript.QuickItem[kk] + " ";
					Logger.Log(str);
					cnEvent newe = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.UseQuick);
					
					newe[0] = i;
					cnEvent.SendEvent(newe);
					}
				}
				
				GUI.enabled = prevGUIEnabled;
				
				// The cooldown overlay gets the button's rect inset by 1 pixel, 32 by 32.
				Rect cRect = new Rect(i*(bsize+df)+1, 1, bsize-2, bsize-2);
				GameCondition.QuickItemCool( cRect, InventoryManagerScript.QuickItem[i]);
			}
			else
			{
				// A slot with an id but no texture is drawn like an empty one, and clicking it
				// sends nothing.
				Rect kRect = new Rect(i*(bsize+df), 0, bsize, bsize);
				GUI.Button(kRect, new GUIContent(""), mInventoryManagerScript.FFSlotEmpty);
			}
		}
		else
		{
			Rect kRect = new Rect(i*(bsize+df), 0, bsize, bsize);
			GUI.Button(kRect, new GUIContent(""), mInventoryManagerScript.FFSlotEmpty);
		}
	}
	
	// Closes the two groups in reverse order of opening; each EndGroup matches a BeginGroup above.
	GUI.EndGroup();
	
	GUI.EndGroup();
}
}
