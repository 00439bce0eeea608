using System.Collections;

// 아이템 쿨타임
public class sItemCoolTime
{
    public float CoolTimeMax;
    public float TimeMax;
}
public class sItemCoolTimeL
{
    //합체도우미 통합시간 long 변형
    public long CoolTimeMax;
    public long TimeMax;
}


// 상태정보
public class sEventConditionState
{
	public long iCondition;
	
	// condition value
	public ArrayList ValueList = new ArrayList();
}

// 이벤트 조건
public class sUpdateEventCondition
{
	// 조건을 체크하는 함수
	public ConditionDelegate pFunc;

	// 조건 상태
	public sEventConditionState sECState = new sEventConditionState();
}
