/*
 * Draws the local player's HUD panel: an optional fusion-matter bar along the top edge, then the
 * name, a two-digit level, an HP bar, a live portrait from a cloned camera and a free-chat icon.
 * After that it passes drawing to the buff, nano, monster, group and overheat panels, in that
 * order. SetAvatar binds the player's status components and fires an inventory event so the
 * inventory manager builds a fresh clothed avatar model, which the portrait camera then follows.
 * Update refreshes HP, level and chat state every frame and rebuilds the model whenever the
 * inventory manager's copy is gone. OnOwnGUI makes GUI calls, so it is meant to run inside another
 * component's GUI pass.
 */
using UnityEngine;

public class CnGuiCharacter_info : MonoBehaviour
{
	public GUISkin pMenuSkin;
	public Texture	DiskFrontTexture;
	public Texture	backTexture;
	public Texture	combatbackTexture;
	public Texture	barTexture;
    public Texture	FreeChatTexture;
    public Texture ExpBar;
    public Texture ExpBonusBar;
    public Texture ExpBonusBack;
    public Texture ExpCursor;
    
    public Rect		WindowRect;
	public Rect		character_nameRect;
	public string	character_nameString;
	public Rect		character_level_textRect;
	public string	character_level_textString;
	public Rect		character_hpRect;
	public float	character_hpValue;
	
	public Rect		user_characterRect;
    public Rect FreeChatRect;

    public Transform myuser;
    Status mystatus;
    bool bFreeChat;
    cnOwnAvatarStatus myOwnStatus;

    public GameObject PlayerCamera;
    public GameObject mInventoryManager;
    InventoryManagerScript mInventoryManagerScript;

    private bool bSetAvatar = false;
    /// <summary>
    /// The transform passed in is used for Status, the name and overheat setup, while myuser ends
    /// up pointing at the rebuilt inventory avatar instead.
    /// </summary>
    private void SetAvatar(Transform tr)
    {
        myuser = tr;
        mystatus = myuser.GetComponent(typeof(Status)) as Status;

        cnAvatarStatus st = myuser.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
        character_nameString = st.szFirstName + " " + st.szLastName;

        myOwnStatus = myuser.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
       
        mInventoryManager = GlobalManager.GetManager((int)cnEvent.ManagerType.Inventory);
        mInventoryManagerScript = (InventoryManagerScript)mInventoryManager.GetComponent(typeof(InventoryManagerScript));
        // The old model is destroyed and the reference cleared before SetAvatarClothes is sent, so
        // the inventory manager builds a new model rather than reusing the old one.
        if (mInventoryManagerScript.OwnAvatar != null)
        {
            Destroy(mInventoryManagerScript.OwnAvatar);
        }

        mInventoryManagerScript.OwnAvatar = null;

        cnEvent e = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.SetAvatarClothes);
        cnEvent.SendEvent(e);

        // Reading OwnAvatar right after SendEvent expects the inventory manager to have assigned
        // the new model while the event was being sent.
        myuser = mInventoryManagerScript.OwnAvatar.transform;

        PlayerCamera.SendMessage("SetAvatar", mInventoryManagerScript.OwnAvatar.transform);

        if (localized.WpnOverheat == eWpnOverheat.eUse)
        {
            overheat = GetComponent(typeof(CnGuiWpnOverheat)) as CnGuiWpnOverheat;
            if (overheat)
            {
                overheat.InitOverheat(tr);
            }
        }        
        bSetAvatar = false;
    }
    void Update () {
        if(mystatus)
        {
            // Clamped at 1 so extra HP cannot stretch the bar past its frame: 150/100 gives 1.0,
            // and 30/120 gives 0.25.
            character_hpValue = Mathf.Min (1.0f,(float)mystatus.iCurHP / (float)mystatus.iMaxHP );
            // The "00" format pads to two digits: level 7 shows "07", while 123 stays "123".
            character_level_textString = mystatus.iLevel.ToString("00");
            bFreeChat = !mystatus.CheckSpecialState((sbyte)csDefines.CN_SPECIAL_STATE_FLAG__MUTE_FREECHAT);
        }
        // mInventoryManagerScript is only set in SetAvatar, so this rebuild can happen only after
        // an avatar has been bound.
        if (mInventoryManagerScript && mInventoryManagerScript.OwnAvatar == null)
        {
            cnEvent e = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.SetAvatarClothes);
            cnEvent.SendEvent(e);
            myuser = mInventoryManagerScript.OwnAvatar.transform;

            PlayerCamera.SendMessage("SetAvatar", mInventoryManagerScript.OwnAvatar.transform);
        }
    }
// user status control
	void Awake()
	{
		// The prefab reference is replaced by a clone parented to this object, so later SetAvatar
		// messages reach the live camera instead of the asset.
		GameObject camera = (GameObject)Instantiate(PlayerCamera);
        PlayerCamera = camera;
		PlayerCamera.transform.parent = transform;
	}
	
	void Start()
	{
		// The panels are cached from the same GameObject, and OnOwnGUI calls the first four
		// without null checks, so those components are expected to be there.
		buffIcon = GetComponent(typeof(CnGuiSkillBuffIcon)) as CnGuiSkillBuffIcon;
		nanoInfo = GetComponent(typeof(CnGuiNano_info)) as CnGuiNano_info;
		mobInfo = GetComponent(typeof(CnGuiMonster_info)) as CnGuiMonster_info;
		groupInfo = GetComponent(typeof(CnGuiGroup_info)) as CnGuiGroup_info;
		overheat = GetComponent(typeof(CnGuiWpnOverheat)) as CnGuiWpnOverheat;
	}	
	
	void Destroy()
	{
	}
	
    bool BuggyCameraFrustum()
    {
        // Returns true only when both the device version and the device name match these exact
        // strings.
        if(SystemInfo.graphicsDeviceVersion == "OpenGL 1.2 [1.2 APPLE-1.5.24]" &&
           SystemInfo.graphicsDeviceName == "Intel GMA X3100 OpenGL Engine")
        {
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// When true, OnOwnGUI skips drawing the portrait camera.
    /// </summary>
    private bool bBuggyCamera = false;

    public void  OnOwnGUI (){

        // While a system popup is open the controls are disabled, and any event other than Repaint
        // returns after the skin is set, so drawing happens only once per repaint.
        if(!GameFrame.IsReadyForPlay())
            return ;

        if(cnSystemMessageManager.IsSysPopUp()){
            GUI.enabled = false;
        }else{
            GUI.enabled = true;
        }
      
        GUI.depth=10;
        GUI.skin = pMenuSkin;
        
        if(Event.current.type != EventType.Repaint){
            return;
        }
        // expbar
        if (localized.expBartype == eExpBar.eBarType)
        {
            Rect expRect = new Rect(0, 0, Screen.width, 7);
            GUI.Label(expRect, "", pMenuSkin.GetStyle("expbar"));
 


            if (this.myOwnStatus)
            {
                // Fill fraction clamped to 0..1, so 300 of 1000 gives 0.3.
                float fRate = Mathf.Max(0.0f, Mathf.Min(1.0f, (float)this.myOwnStatus.iFusionMatter / (float)this.myOwnStatus.iMaxFusionMatter));

                // When fatigue is positive, a bonus backing bar reaches (fusion + fatigue) / max,
                // the normal fill is drawn over it, and a cursor marks the bonus end. For example,
                // with a screen 1014 wide, fusion 300, fatigue 200 and max 1000, the back bar is
                // 500 wide, LimitWidth is 507 and the front bar is 300 wide.
                if (this.myOwnStatus.iFatigureValue > 0)
                {
                    float fFRate = Mathf.Max(0.0f, Mathf.Min(1.0f, (float)(this.myOwnStatus.iFusionMatter + this.myOwnStatus.iFatigureValue) / (float)this.myOwnStatus.iMaxFusionMatter));

                    Rect expbarRect = new Rect(7, 1, Screen.width - 14, 3);
                    Rect clonebarRect = expbarRect;

                    clonebarRect.width *= fFRate;
                    float LimitWidth = (clonebarRect.width + clonebarRect.x);
                    GUI.DrawTexture(clonebarRect, ExpBonusBack);

                    clonebarRect = expbarRect;
                    clonebarRect.width *= fRate;
                    GUI.DrawTexture(clonebarRect, ExpBonusBar);

                   
                    // The cursor x is clamped to the range 7 to Screen.width - 9, so it stays on
                    // the bar: the 507 above is kept as is.
                    Rect Expcursor = new Rect(Mathf.Max(7,Mathf.Min(LimitWidth, Screen.width - 7 - 2)), 0, 3, 5);

                    GUI.DrawTexture(Expcursor, ExpCursor);
                }
                else
                {
                    Rect expbarRect = new Rect(7, 1, Screen.width - 14, 3);
                    Rect clonebarRect = expbarRect;
                    clonebarRect.width *= fRate;
                    GUI.DrawTexture(clonebarRect, ExpBar);
                }
            }
        }
        // picture
        GUI.DrawTexture(WindowRect,backTexture);
		GUI.Label(character_nameRect,character_nameString);
		GUI.Label(character_level_textRect,character_level_textString);
		//hp
		Rect working_hp_nosiRect = character_hpRect;
		// The bar is scaled from the left by the HP fraction that Update computed.
		working_hp_nosiRect.width *=character_hpValue;
		GUI.DrawTexture(working_hp_nosiRect,barTexture);
		// character image
        if (!bBuggyCamera)
        {
            AvatarUtil.DrawCamera(user_characterRect, PlayerCamera.camera);
        }
 
		// The disk frame uses a fixed screen rect rather than an inspector field.
		Rect turbo_shatterRect = new Rect(1,49,69,23);
		GUI.DrawTexture(turbo_shatterRect,DiskFrontTexture);

        if (bFreeChat)
        {
            GUI.DrawTexture(FreeChatRect, FreeChatTexture);
        }


        // Each sub-panel gets GUI.enabled set to true and a white colour, which overrides the
        // popup disabling; the group panel checks for popups again by itself.
        GUI.enabled = true;
		GUI.color = Color.white;
		buffIcon.OnOwnGUI();
		
		GUI.enabled = true;
		GUI.color = Color.white;
		nanoInfo.OnOwnGUI();

		GUI.enabled = true;
		GUI.color = Color.white;       
		mobInfo.OnOwnGUI();
		
        GUI.enabled = true;
        GUI.color = Color.white;
		groupInfo.OnOwnGUI();

        // The overheat panel draws only when the localized setting turns it on, even though Start
        // fetches it in every case.
        if (localized.WpnOverheat == eWpnOverheat.eUse)
        {
            GUI.enabled = true;
            GUI.color = Color.white;
            overheat.OnOwnGUI();
        }
    }

	/// <summary>
	/// These are filled in Start and used in OnOwnGUI.
	/// </summary>
	CnGuiGroup_info		groupInfo;
	CnGuiMonster_info	mobInfo;
	CnGuiSkillBuffIcon	buffIcon;
    CnGuiNano_info nanoInfo;
    CnGuiWpnOverheat overheat;
}
