// What a handler leaves in cnEvent.iReturn: S_OK is the network manager's success (0, as its
// Connect and Disconnect report it), A_OK marks a packet as handled (non-zero, so GameFrame does
// not hand it on to the linked mode).
public enum eReturnValue
{
	S_OK = 0,
	A_OK = 1
}
