/*
 * Tracks and draws the overhead display for one character: name, colour, combat and skill icons, a
 * queue of chat bubbles, a shop sign and an HP bar. Other code stores state through the setters.
 * PositionUpdate turns the character's head position into screen rectangles. DrawAll and
 * DrawBarker then draw from those rectangles and must run inside Unity's OnGUI pass. Start must
 * run before SetChatBubble, since bubbles are measured with the style Start builds.
 */
using UnityEngine;
using System;
using System.Collections;

public partial class PrintName : MonoBehaviour{
    public GUISkin pBubbleSkin;
    /// <summary>
    /// The valid colour indexes run from 0 to 4, and indexes 0 and 1 hold the same blue. SetName
    /// and ChangeColor force index 0 for the player's own avatar.
    /// </summary>
    static Color[] namecolors = new Color[]{
        new Color(0.23f,0.57f,0.78f,1f),
        new Color(0.23f,0.57f,0.78f,1f),
        new Color(0.25f,0.63f,0.08f,1f),
        new Color(1f,0.78f,0f,1f),
        new Color(0.89f,0.17f,0.17f,1f)
    };
    
    public Texture[] CombatIcon = new Texture[5];
    /// <summary>
    /// The indexes into CombatIcon that SetCombatIcon takes; clear hides the icon.
    /// </summary>
    /// <summary>
    /// The colour indexes that UserContainer sets on other players: Normal for anyone, Modal for a
    /// member of the player's group.
    /// </summary>
    public enum ColorType { Normal = 1, Modal = 2 }
    public enum CombatIconType { clear = -1, attack = 0, attack_other, talk, npc_talk, target_execpt }
    /// <summary>
    /// The state past the icons that SetCombatIcon checks for the first-use tip.
    /// </summary>
    public enum eAttackState { AS_DEAD = 5 }
    public int iRenderCombatIcon = -1;
    
    public Texture SkillIcon;
    public bool bRenderSkillIcon = false;

    public float fMaxChatBubbleTime = 7f;
    /// <summary>
    /// Holds cnChatString entries; the drawing code shows only element 0.
    /// </summary>
    ArrayList ChatList = new ArrayList();
    
    public bool bDrawName = false;
    bool bRenderFlag = true;
    string _name = null;
    int _colorindex;
    bool bUser = false;
    bool bMyUser = false;
    bool bRDrawName;
    bool bDrawHP;
    int iHP;
    int iMaxHP =1;
    bool bRenderEnable=true;
    
    CharacterController controller=null;
    NpcMoveController move=null;
    float fHeight=0f;
    /// <summary>
    /// This is a layer mask for the visibility linecast.
    /// </summary>
    int hitMask;
    
    GUIStyle mButtonStyle=null;
    
    Vector2 storeSize=new Vector2();
    int istoreFlag=0;
    string storeName=null;
    
    Rect StoreBox=new Rect();
    
    Vector3 kChatPos=new Vector3();
    public Vector3 kNamePos=new Vector3();
    
    
    Rect ChatRect=new Rect();
    Rect NameRect=new Rect();
    
    Color RenderIconColor=new Color();
    Color RenderIconColor2=new Color();
    
    Vector3 kIconPos=new Vector3();
    Rect IconRect=new Rect();
    
    Vector3 kSkillPos=new Vector3();
    Rect kSkillRect=new Rect();
    
    Rect rectHpBack = new Rect();
    Rect rectHpBar = new Rect();
    
    public float dx;
    
    void Awake(){
        // The mask sets bits 8, 9 and 10; inverting it makes the linecast test every layer except
        // those three.
        hitMask = (1 << 8) + (1 << 9) + (1 << 10);
        hitMask = ~hitMask;
        cnAvatarStatus myAv = GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
        if (myAv != null){
            // For characters with cnAvatarStatus, LateUpdate skips PositionUpdate, so it must be
            // called on them from elsewhere.
            bUser = true;
        }

        cnOwnAvatarStatus myAvO = GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
        if (myAvO != null){
            bMyUser = true;
        }

        controller = GetComponent(typeof(CharacterController)) as CharacterController;
        move = GetComponent(typeof(NpcMoveController)) as NpcMoveController;
    }
    

    public void SetVisible(bool flag){
        bRenderFlag = flag;
    }

    public void SetStoreFlag(int flag){
        istoreFlag = flag;
    }

    public void SetChatBubble(string chat,eChatbubbleType ChatType){
        // Null, empty and single-space messages are ignored before anything is logged or queued.
        if (chat == null) return;
        else if (chat.Length==0) return;
        else if (chat.Equals(" ")) return;
        
        if(move!=null){
            // NPC lines go to the chat log even when balloon chat is switched off, because the
            // option is only checked afterwards.
            CnGuiChat.AddEventString((int)CnGuiChat.eChatType.NPC,move.pStringTable.m_strName+": "+chat);
        }
        
        if(!cnOption.displayOption.bBaloonChat)
            return;
        
        cnChatString pCnChatString=new cnChatString();
        pCnChatString.fStartTime=Time.time;
        pCnChatString.chatstring=chat;
        pCnChatString.ChatType = ChatType;
        
        float min,max;
        // The style is unwrapped, so max is the width of the text on a single line.
        mButtonStyle.CalcMinMaxWidth(new GUIContent(pCnChatString.chatstring),out min,out max);
        
        pCnChatString.ChatSize = new Vector2();
        // The bubble is clamped to 100–300 px wide: a 40 px line becomes 100, and a 450 px line
        // becomes 300 and wraps.
        pCnChatString.ChatSize.x = Mathf.Max(100,Mathf.Min(300,max));
        pCnChatString.ChatSize.y = pBubbleSkin.box.CalcHeight(new GUIContent(pCnChatString.chatstring),pCnChatString.ChatSize.x);
        
        // Taller bubbles stay up longer: a 50 px height gives 50/5 = 10 s, which beats the 7 s
        // default.
        pCnChatString.fMaxTime = Mathf.Max(fMaxChatBubbleTime,pCnChatString.ChatSize.y/5f);
        
        if(move!=null){
            // Quest lines queue behind earlier quest lines but ahead of everything else. With
            // [Quest(start 2, max 7), Free], the new quest line gets start 2+7 = 9 and is inserted
            // at index 1.
            if(ChatType==eChatbubbleType.QuestChat){
                for(int ii=0; ii<ChatList.Count;ii++){
                    cnChatString ListString=(cnChatString)ChatList[ii];
                    if(ListString.ChatType!=eChatbubbleType.QuestChat){
                        ChatList.Insert(ii,pCnChatString);
                        return;
                    }
                    else{
                        // The start time chains off the last quest entry before the insertion
                        // point, so queued quest lines play back to back.
                        pCnChatString.fStartTime=ListString.fStartTime+ListString.fMaxTime;
                    }
                }
                ChatList.Add(pCnChatString);
            }
            else{
                ChatList.Add(pCnChatString);
            }
        }
        else{
            // Characters without NpcMoveController keep only their newest bubble.
            ChatList.Clear();
            ChatList.Add(pCnChatString);
        }
    }
    
    public void SetCombatIcon(int iNum){
        iRenderCombatIcon = iNum;
        // The first-use check fires only for NPCs whose Status table ID is 82.
        if(iRenderCombatIcon==(int)eAttackState.AS_DEAD && move!=null){
            Status pStatus=GetComponent(typeof(Status)) as Status;
            if(pStatus && pStatus.iTableID==82){
                
                cnFirstUseSysManager.CheckCondition(48);
            }
        }
    }
    
    
    public void SetSkillIcon(bool bFlag){
        bRenderSkillIcon = bFlag;
    }

    
    public void SetName(string name,int colorindex){
        _name = name;
       
        // The player's own avatar always takes colour index 0, whatever index is passed.
        if(bMyUser)
            _colorindex = 0;
        else
            _colorindex =colorindex;
    }
    public string GetName() {
    	return _name;
	}
    
    public void SetHP(int hp){

        // HP is recorded, and the bar enabled, only when the localized bar type is eBarType.
        if(localized.expBartype==eExpBar.eBarType){
            iHP = hp;
            bDrawHP = true;
        }
    }
    public void SetMaxHP(int hp){
        
        // iMaxHP starts at 1 so the HP ratio in DrawAll has a divisor before any max is set.
        iMaxHP = hp;
    }
    
    public void ChangeColor(int colorindex){
        if(bMyUser)
            _colorindex = 0;
        else
            _colorindex = colorindex;
    }
    
    void Start(){
        
        // This is a copy of the skin's box style with wrapping turned off, so SetChatBubble can
        // measure unwrapped text width.
        mButtonStyle = new GUIStyle(pBubbleSkin.box);
        mButtonStyle.wordWrap = false;
    }
    
    public void ClearChat(){
        ChatList.Clear();
    }
    
    
    void LateUpdate(){
        if(!bUser)
            PositionUpdate();
    }

    /// <summary>
    /// Places the bubble, name, icon, skill icon, shop sign and HP bar above the character's head
    /// on the screen (GUI y runs downwards). The name shows only when bDrawName is set and nothing
    /// but characters stands between the camera and the head.
    /// </summary>
    public void PositionUpdate(){
        Camera cam = Camera.main;
        if(cam == null)
            return;
        if(controller != null)
            fHeight = controller.height;
        // fHeight stays 0 when there is no CharacterController, so everything anchors at the
        // transform's origin.
        Vector3 kHead = transform.position + Vector3.up * fHeight;
        kNamePos = cam.WorldToScreenPoint(kHead + Vector3.up * 0.3f);
        kIconPos = cam.WorldToScreenPoint(kHead + Vector3.up * 0.9f);
        kChatPos = kIconPos;
        kSkillPos = kIconPos;
        // Widths are estimated at 8 px per character plus 16 px: "Hero" gives 48 px, so the rect
        // starts 24 px left of centre, shifted by dx.
        float fNameWidth = _name != null ? 8f * _name.Length + 16f : 0f;
        // Screen y runs upwards but GUI y runs downwards, hence Screen.height minus the projected
        // y.
        NameRect = new Rect(kNamePos.x - fNameWidth * 0.5f + dx, Screen.height - kNamePos.y - 20f, fNameWidth, 20f);
        IconRect = new Rect(kIconPos.x - 16f, Screen.height - kIconPos.y - 32f, 32f, 32f);
        kSkillRect = IconRect;
        // The bubble is a fixed 160×40 box whose bottom edge sits 20 px above the icon anchor.
        ChatRect = new Rect(kChatPos.x - 80f, Screen.height - kChatPos.y - 60f, 160f, 40f);
        storeSize = new Vector2(storeName != null ? 8f * storeName.Length + 16f : 0f, 24f);
        StoreBox = new Rect(kIconPos.x - storeSize.x * 0.5f, Screen.height - kIconPos.y - 44f, storeSize.x, storeSize.y);
        // The 60×6 HP bar is centred just below the name label.
        rectHpBack = new Rect(kNamePos.x - 30f, Screen.height - kNamePos.y, 60f, 6f);
        rectHpBar = rectHpBack;
        RenderIconColor = Color.white;
        RenderIconColor2 = Color.white;
        // A positive z means the head is in front of the camera.
        bRDrawName = bDrawName && kNamePos.z > 0f
            && !Physics.Linecast(cam.transform.position, kHead, hitMask);
    }

    public void DrawAll(){
        if(!bRenderFlag || !bRenderEnable)
            return;
        
        // Every draw call below reads its styles from pBubbleSkin.
        GUI.skin = pBubbleSkin;
        
        //우선 순위를 바꿈에 따라 제일 앞으로 와야 할 것은 마지막에 랜더링 되도록 해 줍니다.
        //priority : mouse cursor > skill icon bubble, chat bubble > shop,combat icon bubble > name
        
        
        if(ChatList.Count>0 && kChatPos.z>0f && cnOption.displayOption.bBaloonChat){
            GUI.color = Color.white;
            cnChatString pChatbubble=(cnChatString)ChatList[0];
        }
        
        // Anything drawn later lands on top, so the order runs from name, through combat icon and
        // shop sign, to skill icon and HP bar.
        if(bRDrawName && _name!=null && kNamePos.z>0f){

            GUI.color = namecolors[_colorindex];
            GUI.depth = 1000;
            
            GUI.Label(NameRect,_name,GUI.skin.GetStyle("imagewindow"));
        }
        if(iRenderCombatIcon>=0 && kIconPos.z>0f){
            GUI.depth = 900;
            GUI.color = RenderIconColor;
            GUI.DrawTexture(IconRect,CombatIcon[iRenderCombatIcon]);
        }
        

        // The shop sign is hidden while any chat bubble is queued, and shows only for store flags
        // 1 and 2.
        if(ChatList.Count==0 && (istoreFlag==1 || istoreFlag==2)){
            GUI.color = Color.white;
            GUI.Box(StoreBox,storeName,GUI.skin.GetStyle("fbBox"));
            // A 5×20 pointer label is centred under the box's bottom edge.
            Rect arrowBtnRect = new Rect(StoreBox.x+StoreBox.width/2-4,StoreBox.yMax,5,20);
            GUI.Label(arrowBtnRect,"",GUI.skin.GetStyle("fbLabel"));
        }
        
        if(bRenderSkillIcon && kSkillPos.z>0f){
            GUI.color = RenderIconColor2;
            GUI.DrawTexture(kSkillRect,SkillIcon);
        }
        if(bDrawHP){
            GUI.color = Color.white;
            GUI.Label(rectHpBack,"",GUI.skin.GetStyle("HpBack"));
            Rect realBar=rectHpBar;
            // The fill is scaled by the HP ratio capped at 1: 45 of 90 HP gives 60 × 0.5 = 30 px.
            realBar.width*=Mathf.Min(1,(float)iHP/(float)iMaxHP);
            GUI.Label(realBar,"",GUI.skin.GetStyle("HpBar"));
        }

    }
    //! 바커말풍선.
    public void DrawBarker(){
        if(!bRenderFlag || !bRenderEnable)
            return;
        
        GUI.skin = pBubbleSkin;
        
        // Only the head of the chat queue is drawn, and its type picks the skin styles.
        if(ChatList.Count>0 && kChatPos.z>0f && cnOption.displayOption.bBaloonChat){
            GUI.color = Color.white;
            cnChatString pChatbubble=(cnChatString)ChatList[0];
            eChatbubbleType ChatType = pChatbubble.ChatType;
            switch(ChatType){
                case eChatbubbleType.Barker:
                    GUI.Box(ChatRect,pChatbubble.chatstring,GUI.skin.GetStyle("bbBox"));
                    Rect pArrowBtnRect_B = new Rect(ChatRect.x+ChatRect.width/2-4,ChatRect.yMax,5,20);
                    GUI.Label(pArrowBtnRect_B,"",GUI.skin.GetStyle("bbLabel"));
                    break;
                case eChatbubbleType.FreeChat:
                    GUI.Box(ChatRect,pChatbubble.chatstring,GUI.skin.GetStyle("fbBox"));
                    Rect pArrowBtnRect_F = new Rect(ChatRect.x+ChatRect.width/2-4,ChatRect.yMax,5,20);
                    GUI.Label(pArrowBtnRect_F,"",GUI.skin.GetStyle("fbLabel"));
                    break;
                case eChatbubbleType.MenuChat:
                    // Menu bubbles use the skin's default box and label styles.
                    GUI.Box(ChatRect,pChatbubble.chatstring);
                    Rect pArrowBtnRect_M = new Rect(ChatRect.x+ChatRect.width/2-4,ChatRect.yMax,5,20);
                    GUI.Label(pArrowBtnRect_M,"");
                    break;
                case eChatbubbleType.QuestChat:
                    GUI.Box(ChatRect,pChatbubble.chatstring,GUI.skin.GetStyle("qbBox"));
                    Rect pArrowBtnRect_Q = new Rect(ChatRect.x+ChatRect.width/2-4,ChatRect.yMax,5,20);
                    GUI.Label(pArrowBtnRect_Q,"",GUI.skin.GetStyle("qbLabel"));
                    break;
            }
        }
    }

    
    
    
}
