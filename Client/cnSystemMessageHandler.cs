using UnityEngine;

/// <summary>
/// 풍선메세지를 위한 클래스
/// </summary>
public class cnSystemMessageElement
{
	/// <summary>
	/// Members take implicit values, so inserting one renumbers every later member.
	/// </summary>
	public enum Type
	{
		eMsg_None = 0,
		eMsg_Ok,	// 확인 버튼만 있음
		eMsg_OkCancel,	// 확인,취소 버튼만 있음..
		eMsg_YesNo,
		eMsg_CurposRsrrt,
		eMsg_YesNoCancel,	// 예, 아니오 , 취소 창 (NPC대화)이고 일시 정지가 활성화 됨
		eMsg_ExitCharacterCreation, // 캐릭터 정보 수집중 나갈때
		eMsg_DeleteMission,	// 미션 삭제 하겠습니까
		eMsg_TutSkip,	// 튜토리얼 스킵여부
		
		eMsg_LeaveGroup,	// 그룹 탈퇴하시겠습니까.
		eMsg_FaileOk,		// 실패할 수 있습니다	확인 버튼만 있음
		eMsg_FaileOkCancel,		// 실패할 수 있습니다	확인, 취소 버튼
		eMsg_DeleteItem,	// 정말 버리시겠습니까?
		eMsg_CancelWarp,	// 정말로 워프를 취소하시겠습니까?
		eMsg_CombiFail,		// 인챈트 Fail여부 메시지
		eMsg_CombiConfirm,		// 인챈트 성공 여부 메시지
		
		eMsg_Custom,	// 직접 커스에서 처리 할 때 

		/// <summary>
		/// Max counts the real types, so new types go before it.
		/// </summary>
		Max
	}

	
	public string[] CallFuncName = new string[2];	// 콜 백 함수 이름 ( [0] = yes, [1] = no )
	
	public string buttonOneString = "";
	public float buttonOneWidth = 0;
	public string buttonTwoString = "";
	public float buttonTwoWidth = 0;
	
	public int IconIndex = 0;	// enum Icon_Type
	public Texture IconTexture = null;
	public Texture IconTexture2 = null;
	public Texture IconTexture3 = null;
	public bool bIconCombi2 = false;
	public bool bIconCombi3 = false;
	public int iDeleteNums;

	public string OutString;	// 단순 출력 스트링
	public GameObject pTargetGame = null;	// 메시지 발생 객체
	public int ButtonType;		// 버튼 종류 ( 0 = OK, 1 = cancel, 2 = 예, 3 = 아니오, 4 = 끊지, 5 = 그런적없거든 )
	public bool bShowCursor = false;	// 마우스 끄기
}

/// <summary>
/// Message table rows that the popups name: the item can't be traded (shown with its icon).
/// </summary>
public class cnSystemMessage
{
	public enum ID
	{
		/// <summary>
		/// These numbers are message table row IDs, so they must keep their values.
		/// </summary>
		Fee_Info = 300,
		non_tradable = 301,
	}
}

/// <summary>
/// 닌자톡을 위한 클래스
/// </summary>
public class cnNanoMessage : cnSystemMessageElement
{
	public string TitleString;
	public string soundName;

	// 풍선시간 고정
	public float fMaxTimer;

	/// <summary>
	/// Untyped, so a reader has to cast it back to whatever type the sender stored.
	/// </summary>
	public object InputObject = null;
	
	public enum NanoComType
	{
		eBtn_None = 0,
		
		eBtn_TradeDecline,
		eBtn_BuddyDecline,
		eBtn_GroupDecline,
		eBtn_ClubDecline,
		eBtn_BuddyAccept,
		eBtn_RecallPoint,
		
		eBtn_OK,	// 확인 버튼만 있음
		
		eBtn_Etc,	// 기타 처리
		eBtn_Npc,	// NPC종류
		eBtn_Nano,	// 나노..
		
		eBtn_YesNo,
		eBtn_Trade,		// 교환여부
		eBtn_Buddy,
		eBtn_Group,
		eBtn_Club,
		eBtn_Skill,
		
		/// <summary>
		/// Max counts the button kinds, so new kinds go before it.
		/// </summary>
		Max
	} ;
}
