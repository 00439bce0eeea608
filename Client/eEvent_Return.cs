// GameFrame's answer to CLOSE_FIRSTUSECONPUTRESS in cnEvent.iReturn: FAIL (1) when the first-use
// tip did not take the exit key, so the screen that asked closes itself (CnEquip, cnBank, cnRule
// and the others test iReturn == 1); 0 when the tip closed instead.
public enum eEvent_Return
{
	SUCCESS = 0,
	FAIL = 1
}
