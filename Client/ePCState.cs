// A player's state as the server reports it (iPCState, iState): how GameFrame dresses the avatar
// (a vehicle while riding) and how Status.SetStreetStore shows a street store (6 ready, 7 open).
public enum ePCState
{
	ePC_NORMAL = 0,
	eAVATAR_RIDING = 1,
	ePC_ON_BUS = 2,
	ePC_ON_BUS_MOVE = 3,
	ePC_ON_TRANSPORTATION = 4,
	eBODY_CONDITION_SITTING = 5,
	ePC_STORE_READY = 6,
	ePC_STORE_OPEN = 7,
	eBODY_CONDITION_SITTING_CHAIR = 8,
	eBODY_HIT = 9
}
