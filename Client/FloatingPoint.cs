/*
 * Floating combat text for one hit. Create chooses a user or mob owner from Status.iType, anchors
 * the text above the owner's head and formats the value. Update, once per frame, returns false
 * after the type's lifetime and otherwise moves the screen position along a curve. Draw renders it
 * with GUI.Label in a colour chosen by owner and type. Call Create first, then Update before each
 * Draw, since Draw uses the position Update computes.
 */
using UnityEngine;

public class FloatingPoint : ScriptableObject
// 서버에서 받아 처리된 데미지/포션 율을 보여준다
{
    public enum Owner
    {
        eUSER, 
        eMOB, 
        eMAX,
    }

    public enum Type
    {
        eDamage,
        eDotDamage,
        eHeal,
        eSkillDamage,
        eCorruptDamageWin,
        eCorruptDamageLose,
        eMegaDamage,
        eCritical,
        eMAX,
    }

    /// <summary>
    /// Indexed [owner, type]; each row needs eMAX colours in Type enum order.
    /// </summary>
    static Color [,] FontColor = new Color[(int)Owner.eMAX, (int)Type.eMAX]
    {
        {
            new Color(   1, 0,    0   ), // 일반 데미지
            new Color(   1, 0,    0   ), // DOT 데미지
            new Color( 0.2f, 0.9f,0   ), // 치료값
            new Color(   1, 1,    1   ), // 스킬 데미지 
            new Color( 0.2f, 0.9f,0   ), // 빼앗기는 게이지(평타) 
            new Color(   1, 0,    0   ), // 빼앗는 게이지(평타)
            new Color( 1, 0.5f,  0.5f), // 메가데미지(스킬)
            new Color(   1, 0,    0 )   // 크리티컬
        },
        {
            new Color( 0.2f, 0.4f,  1 ), // 일반 데미지
            new Color( 0.2f, 0.4f,  1 ), // DOT 데미지
            new Color( 0.2f, 0.9f,0   ), // 치료값
            new Color(   0, 0.8f,   1 ), // 스킬 데미지
            new Color( 0.2f, 0.9f,0   ), // 빼앗기는 게이지(평타)
            new Color(   1, 0,    0   ), // 빼앗는 게이지(평타)
            new Color( 0.2f, 0.4f,  1 ), // 메가데미지(스킬)
            new Color( 1, 0.6f,     0 ), // 크리티컬
        }
    };

    /// <summary>
    /// Lifetime in seconds per Type, also used to scale the default motion curve.
    /// </summary>
    static float [] MaxTime = new float[(int)Type.eMAX]
    {
           1.5f,  // 일반 데미지
            1,    // DOT 데미지
            1,    // 치료값
            2,    // 스킬 데미지 
            1,    // 평타 빼앗는 게이지 
            1,    // 평타 빼앗기는 게이지
            1,     // 메가데미지(스킬)
            2,

    };


    int             iOwnerType;
    int             iDamageType;
    string          strValue;
    float           fStartTime;
    Vector3         Position;
    Vector3         kScreenPos;


    public bool Create( Transform TOwner, int iType, int iValue )
    {
        if( TOwner == null )
            return false;

        var kStatus = TOwner.GetComponent( typeof ( Status ) ) as Status;
        if( kStatus == null ) 
            return false;

        // iType 1 or 2 counts as user and anything else as mob; the owner picks the colour row and
        // the horizontal drift direction.
        if( kStatus.iType == 2 || kStatus.iType == 1 )  // 플레이어, 릴리
            iOwnerType = (int) Owner.eUSER;
        else // NPC or 몬스터
            iOwnerType = (int) Owner.eMOB;

        Vector3 vecPos = TOwner.position;
        CharacterController kBodyController = TOwner.GetComponent(typeof(CharacterController)) as CharacterController;
        if( kBodyController!=null )  // 플레이어라면 머리위치로 지정.
            vecPos.y += kBodyController.height;
        else
        {
            var kController  = TOwner.GetComponent( typeof(NpcMoveController) ) as NpcMoveController;
            if( kController )
                vecPos.y += kController.fHeight;
        }

        Position = vecPos;
        iDamageType = iType;
        if( iDamageType == (int) Type.eHeal )
        {
            // A non-positive heal makes Create return false, so nothing is shown.
            if( iValue <= 0 )
                return false;
            strValue = "+" + iValue;
        }
        else if( iDamageType == (int) Type.eDotDamage )
        {
            if( iValue <= -2 )    
                strValue = TextManager.GetStr( "Protected" );
            else
                strValue = "-" + iValue;
        }
        else
        {
            // Sentinels: -3 empty text, -2 Protected, -1 Miss, 0 Block; a positive value shows as
            // a bare number.
            if( iValue == -3 )
                strValue = "";
            else if( iValue == -2 )
                strValue = TextManager.GetStr( "Protected" );
            else if( iValue == -1 )
                strValue = TextManager.GetStr( "Miss" );
            else if( iValue == 0 )
                strValue = "Block";
            else
                strValue = "" + iValue;
        }

        fStartTime = Time.time;
        return true;
    }


    public bool Update()
    {
        if( (Time.time - fStartTime) > MaxTime[iDamageType] || strValue == null)
            return false;

        kScreenPos = Camera.main.WorldToScreenPoint( Position );
        // Shifts left 4 pixels per character to roughly centre the text, then flips y because
        // screen points start bottom-left and GUI starts top-left.
        kScreenPos.x -= strValue.Length * 4;
        kScreenPos.y = Camera.main.pixelHeight - kScreenPos.y;

        float fValue = Time.time - fStartTime;

        int mul;
        if( iOwnerType == (int) Owner.eMOB )
            mul = 1;
        else mul = -1;
        switch(iDamageType)
        {
        // In GUI coordinates heal text sinks 40 px/s and DOT text rises 40 px/s.
        case (int)Type.eHeal: kScreenPos.y += fValue*40; break;
        case (int)Type.eDotDamage: kScreenPos.y -= fValue*40;  break;
        default:
            {
                // v runs from -2 to +1 over the lifetime, so text rises then falls. Example:
                // MaxTime 1.5 at t 0.75 gives v -0.5 and 15 px up; at t 1.5 it is 60 px down. Mobs
                // drift right and users left.
                float v = -2 + 3*(fValue/MaxTime[iDamageType]);
                kScreenPos.y += v * fValue * 40;
                kScreenPos.x += mul * fValue * 40;  break;
            }
        }      

        return true;
    }

    public void Draw()
    {
        GUI.depth = 1000;
        // Draws only while the position lies strictly inside the screen.
        if( kScreenPos.x > 0 && kScreenPos.y > 0 && 
            kScreenPos.x < Screen.width && kScreenPos.y < Screen.height )
        {
            GUI.color = FontColor[iOwnerType, iDamageType];
            Rect kRect = new Rect ( kScreenPos.x, kScreenPos.y, 100, 24 );
            GUI.Label( kRect, strValue );
        }
    }
}
