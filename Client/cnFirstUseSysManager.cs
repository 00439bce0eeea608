using UnityEngine;
using System.Runtime.InteropServices;
using sp2c = sP_CL2FE_REQ_PC_FIRST_USE_FLAG_SET;

public class cnFirstUseSysManager : MonoBehaviour
{
	public static long	iFirstUseFlag1;
	public static long	iFirstUseFlag2;
	public enum eConditon : int
	{
		None = 0,
		NanoStamina,     //	 : 나노가 스태미나 수치가 변경됨
		OpenInventory,   //	 : 인벤토리창을 처음으로 열었을 때
		UseInventory,    //	 : 아이템 창에서 아이템을 처음으로 사용했을 때 
		Armor,           //	 : 인벤토리에서 방어구 목록을 처음으로 열었을 때 
		Weapons,	   	   //	 : 인벤토리에서 무기 목록을 처음으로 열었을 때 
		Accessories,     //	 : 인벤토리에서 장식품 목록을 처음으로 열었을 때 
		TuningItems, 	 //	 : 인벤토리에서 튜닝 아이템 목록을 처음으로 열었을 때 
		Crates,					 // : 인벤토리의 크레이트 목록을 처음으로 열었을 때 
		EPRaces,				 // : EP경주에 처음으로 도전할 때
		Gumball,				 // : 거품껌 게임에 처음으로 도전할 때
		Email,           //	 : 우편 인터페이스를 처음으로 열었을 때
		EPWarp,          //	 : 워프 인터페이스를 처음으로 열었을 때
		Fatigue,         //	 : 피로도가 40%이상 도달 할 때 
		PassiveNanoSkill,//	 : 패션브나노에서 처음으로 스킬을 활성화 시킬 때
		Map,             //	 : Map 버튼을 처음으로 눌렀을 때
		ABC,             //	 : All Body Combat
		CorruptionAttack,//	 : 공격 부패 몬스터의 공격이 명중할 경우
		EruptionAttack,	 //	 : 폭발 몬스터의 공격이 명중하고, HP가 감소하고, 상태이상이 발생 하지 않을 경우
		NanoPotions,	   // : 나노포션 
		WeaponBoosts,	   // : 부정기적으로 무기가 활성화 될 경우 
		EquipNano,       //	 : 주력나노 목록 버튼을 처음으로 눌렀을 때
		TuneNano,        //	 : 보조나노 목록 버튼을 처음으로 눌렀을 때
		ChoosePower,     //	 : 나노의 능력을 선택 했을 경우
		Vendor,          //	 : 상점을 엽니다.
		CocoEgg,		 // : 상점안에 쿠키 알을 구입할수있다고 알려줍니다.
		Taros,		     //  : 상점안에 타로스(스킬)을 구입할 수 있다고 알려줍니다.
		WarpRoutes,		 // 	: EP구간 입장시
		Fliers,			 // : 공중 유닛이 나왔을 시
		Resurrect,
		Bank,            //	 : 인벤토리 확장 인터페이스를 처음으로 열었을 때
		Emote,			 // : e키를 눌렀을 때
		MenuChat,        //	 : 채팅창 활성화 했을 때, t키 대신 사용
		BuddyWarp,       //	 : 친구목록 버튼을 누르고 친구목록을 불러 왔을 때
		Trade,           //	 : 거래를 시작 했을 때
		InviteTrade,     //	 : 거래 신청을 했을 때
		InviteGroup,     //	 : 그룹 초대를 보냈을 때
		InviteBuddy,     //	 : 친구 초대를 보냈을 때
		IgnorePlayer,    //	 : 플레이어 무시를 시전 했을 때
		NanoCollection,
		NanoBook,
		Shotgun,
		Rocket,
		Grenade,
		GuideChanger,
		SecondWeapon,
		Welcome,
		LairWarp,
		GroupMobs,
		RecallPower,
		FreedomSelf,
		RevivePower,
		GuardPower,
		AntidotePower,
		Rifle,
		Pistol,
		Melee,
		InfectedPatch,
		RecallMarker,
		MonsterStunAttacks,
		MonsterBoostDrainAttacks,
		MonsterPotionDrainAttacks,
		WeaponsSwitching,
		ActivateMissions,
		WaypointUpAndDown,
		VehicleVendor,
		Egger,
		Combining,
		MysteryEgg,
		VehicleItem,
		InteractingVehicle,
		VehicleExpiration,
		MountingVehicle,
		Improvement,
		CashShop,
		StyleArmorAndWeapons,
		PrototypeArmorAndWeapons,
		FMBooster,
		QuesterBooster,
		InfectedZoneRacerBooster,
		FusionHunterBooster,
		SuperBooster,
		GuideChanger_no82,
		Containers,
		Containers_ALT,
		FusionMatter,
		FusionMatterMeterLevelUp,
		MinimapAndWaypoints,
		AvailableMissions,
		TasksComplete,
		JournalAndObjective,
		WarpGates,
		NanoMissions,
		SummoningNanos,
		ActiveNanoSkill,
		EPObjectsZiplines,
		EPObjectsCannons,
		ABCWrongNano,
		Move,
		Jump,
		Dash,
		Max
	};

	//	static method //////////////////////////////

	//	clint method ///////////////////////////////
	public static void CheckCondition( int iCond )
	{
		if( cntutorialscript.bTutorial )
			return;
		if( !cnOption.displayOption.bGameHint )
			return;

		cnEvent evtNew = new cnEvent();

		if( iCond > 0 && iCond < (int)eConditon.Max )
		{
			if( !GetCheckCondition( iCond ) )
			{
				//팁이 처음 획득하는거면 클라에서 DB쿼리를 보내준다.
#if _TOOL_TEST
				Logger.Log( "First use tips condition : " + System.Enum.GetName( typeof( eConditon ),iCond ) );
#endif
				if( iCond <= 64 )
				{
					evtNew.Clear();
					evtNew = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.FIRST_USE_ADD);
					evtNew[0] = (object)iCond;
					cnEvent.SendEvent(evtNew);
					long iTargetFlag = 1L << (iCond - 1);
					iFirstUseFlag1 |= iTargetFlag;
					evtNew.Clear();
					evtNew = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);

					sp2c p = default(sp2c);
					p.iFlagCode = iCond;
					csSocketData pk = new csSocketData();
					pk.InitPacket(Marshal.SizeOf(typeof(sp2c)), (int)csDefines.P_CL2FE_REQ_PC_FIRST_USE_FLAG_SET);
					pk.SetStruct(p);

					evtNew[0] = pk;
					cnEvent.SendEvent(evtNew);
				}
				else
				{
					evtNew.Clear();
					evtNew = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.FIRST_USE_ADD);
					evtNew[0] = (object)iCond;
					cnEvent.SendEvent(evtNew);
					long iTargetFlag = 1L << ((iCond-64) - 1);
					iFirstUseFlag2 |= iTargetFlag;
					evtNew.Clear();
					evtNew = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);
					
					sp2c p = default(sp2c);
					p.iFlagCode = iCond;
					csSocketData pk = new csSocketData();
					pk.InitPacket(Marshal.SizeOf(typeof(sp2c)), (int)csDefines.P_CL2FE_REQ_PC_FIRST_USE_FLAG_SET);
					pk.SetStruct(p);
					
					evtNew[0] = pk;
					cnEvent.SendEvent(evtNew);
				}

			}
		}
	}

	public static bool GetCheckCondition( int iCondition )
	{
		if (iCondition <= 64)
		{
			long iTargetFlag = 1L << (iCondition - 1);

			if ((iFirstUseFlag1 & iTargetFlag) != 0)
				return true;
		}
		else
		{
			long iTargetFlag = 1L << ((iCondition - 64) - 1);
		
			if ((iFirstUseFlag2 & iTargetFlag) != 0)
				return true;
		}
		return false;
	}
}
