/*
 * Declares serializable table objects that each keep one or more arrays of table elements and,
 * through a GetAt override, map a table code plus an index to one element. Where a class has a
 * Type enum, the enum's declaration order gives the codes its switch accepts. Unknown codes return
 * null, while an out-of-range index or a null array throws. CutSceneTableScript instead finds
 * cutscene events by event number, reads text by line number and appends text elements to an
 * event. XdtTableScript is a ScriptableObject gathering references to the table objects, and
 * bsddata is a ScriptableObject holding skin and hair color arrays.
 */
using UnityEngine;
using System;

[System.Serializable]
//===================================================
// <T> 히든 카메라 대사를 위한 테이블 스크립트
//===================================================
public class CutSceneTableScript : BaseTableObject
{
    /// <summary>
    /// One entry per cutscene event. GetEventElement and AddSceneTableElement search it linearly by
    /// m_iEvent, so if two entries share an event number only the first is ever used.
    /// </summary>
    public CutSceneElement[] m_SceneData = null;
    // <T> 생성자

    public CutSceneTableScript() { }

    public string GetText(int eventCode, int LineNum)
    {
        string _strTemp = "";


        CutSceneElement ele = GetEventElement(eventCode);
        if (ele == null)
        {
            return _strTemp;
        }

        for (int i = 0; i < ele.m_iElementCnt; i++)
        {
            // The element came from GetEventElement(eventCode), so this check holds on every pass.
            if (eventCode == ele.m_iEvent)
            {
                for(int j = 0; j < ele.m_TextElement.Length; j++)
                {
                    if (ele.m_TextElement[j].m_iLine == LineNum)
                    {
                        return ele.m_TextElement[j].m_strText;
                    }
                }
                

            }
        }

        return _strTemp;
    }

    /// <summary>
    /// Linear search by event number that returns null both when nothing matches and when an
    /// exception is thrown, such as reading Length on a null m_SceneData.
    /// </summary>
    public CutSceneElement GetEventElement(int EventNum)
    {
        try
        {


            for (int i = 0; i < this.m_SceneData.Length; i++)
            {
                if (m_SceneData[i].m_iEvent == EventNum)
                {
                    return m_SceneData[i];
                }
            }

            return null;
        }
        catch (System.Exception)
        {

            return null;
        }
    }

    /// <summary>
    /// Stores ele in the first entry matching eventNum at slot m_iElementCnt, then increments the
    /// count, and returns false when no event matches. Unlike GetEventElement there is no catch, so
    /// a null m_SceneData throws here.
    /// </summary>
    public bool AddSceneTableElement(int eventNum, CutSceneTableElement ele)
    {
        for(int i = 0; i < m_SceneData.Length; i++)
        {
            if(m_SceneData[i].m_iEvent == eventNum)
            {
                // The array is not grown: with a 3-slot m_TextElement and count 2, ele lands at
                // index 2 and the count becomes 3; another add would throw
                // IndexOutOfRangeException.
                m_SceneData[i].m_TextElement[m_SceneData[i].m_iElementCnt] = ele;
                m_SceneData[i].m_iElementCnt += 1;
                return true;
            }
        }
        return false;
    }
}



// 배합표.
[System.Serializable]
public class CombiningTableScript : BaseTableObject
{
    public CombiningElement[] m_pCombiningData = null;

    /// <summary>
    /// Only one array exists, so iTable is ignored and iIndex indexes m_pCombiningData directly.
    /// </summary>
    public override BaseTableElement GetAt(int iTable, int iIndex)
    {
        return m_pCombiningData[iIndex];
    }
}



#region Filter Table
[System.Serializable]
public class FilterTableScript : BaseTableObject
{
	/// <summary>
	/// Explicitly numbered 0, 1, 2; these are the iTable codes GetAt accepts.
	/// </summary>
	public enum Type
	{
        WhiteData = 0,
        BlackData,
        NameData,
		
	}
    public FilterElement[] m_pWhiteFilterData = null;
    public FilterElement[] m_pBlackFilterData = null;
    public FilterElement[] m_pNameFilterData = null;

    public override BaseTableElement GetAt(int iTable, int iIndex)
    {
        // Example: GetAt(1, 4) returns m_pBlackFilterData[4], and GetAt(3, 0) returns null.
        switch (iTable)
        {
            case (int)Type.WhiteData:
                return m_pWhiteFilterData[iIndex];

            case (int)Type.BlackData:
                return m_pBlackFilterData[iIndex];

            case (int)Type.NameData:
                return m_pNameFilterData[iIndex];

            default:
                return null;
        }
    }
}
#endregion



#region ClassTable
[System.Serializable]
/// <summary>
/// 병과 테이블
/// </summary>
public class ClassTableScript : BaseTableObject
{
	/// <summary>
	/// Declaration order gives codes 0 to 3 for GetAt's iTable, so reordering members changes which
	/// array a stored code reads.
	/// </summary>
	public enum Type
	{
        // 병과 타입
        ClassTypeData,
        // 병과의 사용 무기 정보
        ClassWpnTypeData,
        // 병과 이름
        ClassString,
        // 병과 아이콘
        ClassIconData,
	}

	/// <summary>
	/// 병과 데이터
	/// </summary>
    public ClassTypeElement[]    m_pClassTypeData = null;
	
    /// <summary>
    /// 병과로 사용하는 무기 데이터
    /// </summary>
    public ClassWpnTypeElement[] m_pClassWpnTypeData = null;
	
    /// <summary>
    /// GUI에 표현되는 병과 스트링
    /// </summary>
    public StringTableElement[] m_pClassString = null;

    /// <summary>
    /// Class icon data
    /// </summary>
    public IconElement[] m_pClassIconData = null;

    /// <summary>
    /// 테이블 정보를 얻음
    /// </summary>
    /// <param name="iTable">테이블 코드</param>
    /// <param name="iIndex">Index</param>
    /// <returns></returns>
    public override BaseTableElement GetAt(int iTable, int iIndex)
    {
        // Example: GetAt(2, 0) returns m_pClassString[0]; any code outside 0 to 3 returns null.
        switch (iTable)
        {
            case (int)Type.ClassTypeData:
                return m_pClassTypeData[iIndex];

            case (int)Type.ClassWpnTypeData:
                return m_pClassWpnTypeData[iIndex];

            case (int)Type.ClassString:
                return m_pClassString[iIndex];

            case (int)Type.ClassIconData:
                return m_pClassIconData[iIndex];

            default:
                return null;
        }
    }
}

#endregion

#region EnchantTable
[System.Serializable]
/// <summary>
/// 강화 테이블
/// </summary>
public class EnchantTableScript : BaseTableObject
{
    /// <summary>
    /// 강화 데이터
    /// </summary>
    public EnchantElement[] m_pEnchantData = null;

    /// <summary>
    /// 테이블 정보를 얻음
    /// </summary>
    /// <param name="iTable">테이블 코드</param>
    /// <param name="iIndex">Index</param>
    /// <returns></returns>
    public override BaseTableElement GetAt(int iTable, int iIndex)
    {
        // Single array, so iTable is ignored.
        return m_pEnchantData[iIndex];
    }
}
#endregion

#region SkillTable
[System.Serializable]
/// <summary>
/// 병과 스킬 테이블
/// </summary>
public class ClassSkillTableScript : BaseTableObject
{
	/// <summary>
	/// Codes 0 to 7 in declaration order. Field names don't all match: ClassSkillTypeData (2) reads
	/// m_pSkillData and ClassCondition (5) reads m_pClassSkillCondition.
	/// </summary>
	public enum Type
	{
        // 스킬 차징
        ClassSkillCharging,
        // 병과스킬매니져
        ClassSkillManager,
        // 병과 스킬 타입
        ClassSkillTypeData,
        // 병과스킬 스트링
        ClassSkillString,
        // 병과스킬 버프
        ClassSkillBuff,
        // 병과스킬 조건
        ClassCondition,
        // 병과스킬 아이콘
        ClassSkillIconData,
        // 병과스킬 사운드
        ClassSkillSound,
	}

	/// <summary>
	/// 스킬 차징 데이터
	/// </summary>
    public ClassSkillChargingElement[] m_pClassSkillChargingElement = null;
	
	/// <summary>
	/// 스킬 매니져 데이터
	/// </summary>
    public ClassSkillManagerElement[] m_pSkillManagerData = null;

	/// <summary>
	/// 스킬 데이터
	/// </summary>
    public ClassSkilElement[] m_pSkillData = null;
	
	/// <summary>
	/// 스킬 버프 데이터
	/// </summary>
    public ClassSkillBuffElement[] m_pSkillBuffElement = null;
	
    /// <summary>
    /// 스킬 스트링 데이터
    /// </summary>
    public ClassSkillString[] m_pSkillString = null;

    /// <summary>
    /// 스킬 조건 테이블
    /// </summary>
    public ClassSkillConditionElement[] m_pClassSkillCondition = null;

    /// <summary>
    /// 스킬 icon data
    /// </summary>
    public IconElement[] m_pSkillIconData = null;

    /// <summary>
    /// 스킬 사운드 데이터
    /// </summary>
    public SoundElement[] m_pSkillSound = null;

    /// <summary>
    /// 테이블 정보를 얻음
    /// </summary>
    /// <param name="iTable">테이블 코드</param>
    /// <param name="iIndex">Index</param>
    /// <returns></returns>
    public override BaseTableElement GetAt(int iTable, int iIndex)
    {
        // Example: GetAt(7, i) returns m_pSkillSound[i]; codes outside 0 to 7 return null.
        switch (iTable)
        {
            case (int)Type.ClassSkillCharging:
                return m_pClassSkillChargingElement[iIndex];

            case (int)Type.ClassSkillManager:
                return m_pSkillManagerData[iIndex];

            case (int)Type.ClassSkillTypeData:
                return m_pSkillData[iIndex];

            case (int)Type.ClassSkillString:
                return m_pSkillString[iIndex];

            case (int)Type.ClassSkillBuff:
                return m_pSkillBuffElement[iIndex];
                
            case (int)Type.ClassCondition:
                return m_pClassSkillCondition[iIndex];

            case (int)Type.ClassSkillIconData:
                return m_pSkillIconData[iIndex];
            
            case (int)Type.ClassSkillSound:
                return m_pSkillSound[iIndex];
            
            default:
                return null;
        }
    }
}
#endregion

#region SkillBookTable
[Serializable]
public class SkillBookTableScript : BaseTableObject
{
    /// <summary>
    /// Codes 0 to 2 in declaration order, used as iTable in GetAt.
    /// </summary>
    public enum Type
    {
        // 스킬북아이템
        SkillBookData,
        // 스킬북 스트링 인덱스
        SkillBookDataString,
        // 스킬북 아이콘
        SkillBookDataIconData,
    }

    public SkilBookItemElement[] m_pSkillBookElement = null;
    public StringTableElement[] m_pSkillBookString = null;
    public IconElement[] m_pSkillBookIconData = null;

	public override BaseTableElement GetAt(int iTable, int iIndex)
	{
	    // Example: GetAt(2, 3) returns m_pSkillBookIconData[3]; other codes return null.
	    switch (iTable)
	    {
	        case (int)Type.SkillBookData:
	            return this.m_pSkillBookElement[iIndex];

	        case (int)Type.SkillBookDataString:
	            return this.m_pSkillBookString[iIndex];

	        case (int)Type.SkillBookDataIconData:
	            return this.m_pSkillBookIconData[iIndex];

	        default:
	            return null;
	    }
	}
}
#endregion

// <T> XDT 테이블 준비
public class XdtTableScript : ScriptableObject
{
    /// <summary>
    /// Each table reference starts null, so any table left unassigned in the asset stays null for
    /// code that reads it.
    /// </summary>
    public AnimationTableScript         m_pAnimationTable           = null;
    public AvatarTableScript         m_pAvatarTable              = null;
    public ChatTableScript              m_pChatTable                = null;
    public EmoteTableScript         m_pEmoteTable               = null;
    public GuideTableScript         m_pGuideTable               = null;
    public InstanceTableScript      m_pInstanceTable            = null;
    public MessageTableScript       m_pMessageTable             = null;
    public MissionTableScript       m_pMissionTable             = null;
    public NameTableScript          m_pNameTable                = null;
    public NanoTableScript          m_pNanoTable                = null;
    public NpcTableScript           m_pNpcTable                 = null;
    public ShinyTableScript         m_pShinyTable               = null;
    public SkillTableScript         m_pSkillTable               = null;
    public StatusTableScript        m_pConditionTable           = null;
    public TransportationTableScript   m_pTransportationTable   = null;
    public VendorTableScript        m_pVendorTable              = null;
    public XComTableScript          m_pXComTable                = null;

    /// <summary>
    /// Ten equipment slots share EquipmentItemTableScript, so the field used, not the type, decides
    /// which equipment table is read.
    /// </summary>
    public EquipmentItemTableScript    m_pBackItemTable           = null;
    public EquipmentItemTableScript    m_pFaceItemTable           = null;
    public EquipmentItemTableScript    m_pGlassItemTable          = null;
    public EquipmentItemTableScript    m_pHatItemTable            = null;
    public EquipmentItemTableScript    m_pHeadItemTable           = null;
    public EquipmentItemTableScript    m_pPantsItemTable          = null;
    public EquipmentItemTableScript    m_pShirtsItemTable         = null;
    public EquipmentItemTableScript    m_pShoesItemTable          = null;
    public EquipmentItemTableScript    m_pWeaponItemTable         = null;
    public EquipmentItemTableScript    m_pVehicleItemTable        = null;
    public GeneralItemTableScript      m_pGeneralItemTable        = null;
    public ChestItemTableScript        m_pChestItemTable          = null;
    public QuestItemTableScript        m_pQuestItemTable          = null;
    public CreationItemTableScript     m_pCreationItemTable       = null;

    public FirstUseTableScript         m_pFirstUseTable           = null;

    public RulesTableScript            m_pRulesTable              = null;
    public HelpTableScript             m_pHelpTable               = null;

	/// <summary>
	/// The only cutscene table reference; the tables declared above in this file follow it.
	/// </summary>
	public CutSceneTableScript		   m_pCutSceneTable			  = null;
	
	public CombiningTableScript        m_pCombiningTable          = null;
    // <T> 필터 테이블
    public FilterTableScript           m_pFilterTable             = null;
    // <T> 병과 테이블
    public ClassTableScript            m_pClassTable              = null;
    // <T> 강화 테이블
    public EnchantTableScript          m_pEnchantTable            = null;
    // <T> 병과 스킬 테이블
    public ClassSkillTableScript       m_pClassSkillTable         = null;
    // <T> 스킬북 테이블
    public SkillBookTableScript        m_pSkillBookTable          = null;
}

/// <summary>
/// 케릭터 스킨컬러를 위한 클래스
/// </summary>
[Serializable]
public class SkinColor
{
    /// <summary>
    /// Skin color palette, null until assigned.
    /// </summary>
    public Color[] skinColor = null;
}

/// <summary>
/// 케릭터 헤어컬러를 위한 클래스
/// </summary>
[Serializable]
public class HairColor
{
    /// <summary>
    /// Hair color palette, null until assigned.
    /// </summary>
    public Color[] hairColor = null;
}

/// <summary>
/// SkinColor 컬러를 관리하기 위한 scriptable object
/// </summary>
[Serializable]
public class bsddata : ScriptableObject
{
    /// <summary>
    /// Both palette holders start null, so cSkinColor and cHairColor must be set before their
    /// arrays are read.
    /// </summary>
    public SkinColor cSkinColor = null;
    public HairColor cHairColor = null;
}
