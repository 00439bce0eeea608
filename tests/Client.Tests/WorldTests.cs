using System.Reflection;
using System.Runtime.InteropServices;
using UnityEngine;
using Xunit;

public class WorldTests
{
	// The local server's attack damage is a flat 200 scaled by the style table: attacker 0 against
	// defender 2 wins (300), the reverse loses (100), equal styles tie (200), and a player with no
	// nano out (-1) loses to any styled NPC (100).
	[Theory]
	[InlineData(0, 2, 300)]
	[InlineData(2, 0, 100)]
	[InlineData(1, 1, 200)]
	[InlineData(-1, 0, 100)]
	public void VirtualServerAttackDamageFollowsTheStyleTable(int attacker, int defender, int damage)
	{
		EngineHost.Reset();
		cnVirtualServer server = new GameObject("cnNetworkManager").AddComponent(typeof(cnVirtualServer)) as cnVirtualServer;
		MethodInfo styleEffect = typeof(cnVirtualServer).GetMethod("GetStyleEffect", BindingFlags.NonPublic | BindingFlags.Instance);

		float effect = (float)styleEffect.Invoke(server, new object[] { attacker, defender });

		Assert.Equal(damage, (int)(200 * effect));
	}

	// A buff update read from the server's packet bytes sets the character's condition bits.
	[Fact]
	public void BuffUpdatePacketLandsInStatus()
	{
		EngineHost.Reset();
		Status status = new GameObject("pc").AddComponent(typeof(Status)) as Status;
		sP_FE2CL_PC_BUFF_UPDATE sent = new sP_FE2CL_PC_BUFF_UPDATE();
		sent.eCSTB = eCharStatusTimeBuffID.eCSTB_Infection;
		sent.eTBU = eTimeBuffUpdate.eTBU_Add;
		sent.iConditionBitFlag = (int)csDefines.CSB_BIT_INFECTION;
		csSocketData packet = new csSocketData();
		packet.InitPacket(Marshal.SizeOf(typeof(sP_FE2CL_PC_BUFF_UPDATE)), (int)csDefines.P_FE2CL_PC_BUFF_UPDATE);
		packet.SetStruct(sent, 0);

		status.UpdateSkillBuff(packet.GetStructT<sP_FE2CL_PC_BUFF_UPDATE>(0));

		Assert.True(status.CheckSkillBitFlag((int)csDefines.CSB_BIT_INFECTION));
		Assert.False(status.CheckSkillBitFlag((int)csDefines.CSB_BIT_STUN));
	}
}
