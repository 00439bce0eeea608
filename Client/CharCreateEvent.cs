// Slots of the arguments some events carry, named where the receiver reads them.

// cnDexterShipEventScene.InitMode: what CnCombinedCharCreationMode.DexterScene sends.
public enum CharCreateEvent
{
	PC_UID = 0,
	PC_SceneType = 1,
	PC_NumberPosition = 2,
	PC_Object = 3
}

// The network manager's Connect: the address and port to connect to.
public static class ClientSocket
{
	public enum IPChangeData
	{
		ServerIP = 0,
		ServerPort = 1
	}
}

// GameFrame's GET_ID answer.
public static class MyInfo
{
	public enum DateType
	{
		ACCOUNTID = 0
	}
}
