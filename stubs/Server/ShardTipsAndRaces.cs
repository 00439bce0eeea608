// Stands in for the game's shard server's part for the first-use tips a character has seen and the
// races it runs through the EP courses (start, rings, end or cancel, its best race), kept per character, and the
// finished races, which the web port ranks (WebRank.cs).
using System;

public partial class Character
{
	public long FirstUseFlag1, FirstUseFlag2;	// the first-use tips seen: condition n is bit n-1 (of the second word past 64)

	// the race it runs (from its start E-com to an end E-com): when it started, the rings it took
	public bool Racing;
	public DateTime RaceStart;
	public readonly System.Collections.Generic.List<int> RaceRings = new System.Collections.Generic.List<int>();
	// its best race: rank, score, rings and time (seconds)
	public int BestRank, BestScore, BestRings, BestTime;
}

// a finished race: its runner, score and end
public class Race
{
	public Character Runner;
	public int Score;
	public DateTime End;
}

public partial class World
{
	public readonly System.Collections.Generic.List<Race> Races = new System.Collections.Generic.List<Race>();
}

public partial class ShardServer
{
	partial void HandleTipsAndRaces(Connection c, Character ch, uint type, csSocketData p, ref bool handled)
	{
		switch (type)
		{
			case csDefines.P_CL2FE_REQ_EP_RACE_START: RaceStart(c, ch, p.GetStructT<sP_CL2FE_REQ_EP_RACE_START>(0).iStartEcomID); handled = true; break;
			case csDefines.P_CL2FE_REQ_EP_GET_RING: RaceRing(c, ch, p.GetStructT<sP_CL2FE_REQ_EP_GET_RING>(0).iRingLID); handled = true; break;
			case csDefines.P_CL2FE_REQ_EP_RACE_END: RaceEnd(c, ch, p.GetStructT<sP_CL2FE_REQ_EP_RACE_END>(0).iEndEcomID); handled = true; break;
			case csDefines.P_CL2FE_REQ_EP_RACE_CANCEL:
			{
				// the client reads no body of either answer: the failure carries an error code
				sP_FE2CL_REP_EP_RACE_START_FAIL answer = new sP_FE2CL_REP_EP_RACE_START_FAIL();
				answer.iErrorCode = 1;
				c.Reply(ch.Racing ? csDefines.P_FE2CL_REP_EP_RACE_CANCEL_SUCC : csDefines.P_FE2CL_REP_EP_RACE_CANCEL_FAIL, answer);
				ch.Racing = false;
				handled = true;
				break;
			}
			// a tip seen the first time: the client asks nothing back
			case csDefines.P_CL2FE_REQ_PC_FIRST_USE_FLAG_SET:
			{
				int code = p.GetStructT<sP_CL2FE_REQ_PC_FIRST_USE_FLAG_SET>(0).iFlagCode;
				if (code > 0 && code <= 64) ch.FirstUseFlag1 |= 1L << (code - 1);
				else if (code > 64 && code <= 128) ch.FirstUseFlag2 |= 1L << (code - 65);
				handled = true;
				break;
			}
		}
	}

	// the race's time limit in seconds and its scoring (the design data that would give them is not
	// here: chosen values): 100 a ring and 10 a second left; rank 1 (five stars) from 1000 points,
	// one rank lower for each 200 less, down to 5; a ring is worth 10 fusion matter
	const int RaceLimit = 300, RingScore = 100, SecondScore = 10, RingMatter = 10;

	// an E-com of the world's NPCs, of the kind (the race's start, 13, or end, 14)
	bool IsEcom(int npcId, int kind)
	{
		return World.Npcs.Exists(n => n.Id == npcId && n.Kind == kind);
	}

	// START_FAIL 1: a race runs already, 2: the NPC is no start E-com
	void RaceStart(Connection c, Character ch, int ecom)
	{
		if (ch.Racing || !IsEcom(ecom, (int)ePCShapeType.Racing_Start))
		{
			sP_FE2CL_REP_EP_RACE_START_FAIL fail = new sP_FE2CL_REP_EP_RACE_START_FAIL();
			fail.iErrorCode = ch.Racing ? (int)csDefines.EP_RESPONES_ERROE_CODE.EP_RESPONSE_RUN_ALREADY_RUNNING : 2;
			c.Reply(csDefines.P_FE2CL_REP_EP_RACE_START_FAIL, fail);
			return;
		}
		ch.Racing = true;
		ch.RaceStart = DateTime.UtcNow;
		ch.RaceRings.Clear();
		sP_FE2CL_REP_EP_RACE_START_SUCC succ = new sP_FE2CL_REP_EP_RACE_START_SUCC();
		succ.iLimitTime = RaceLimit;
		c.Reply(csDefines.P_FE2CL_REP_EP_RACE_START_SUCC, succ);
	}

	// each ring of the course counts once, while the race runs
	void RaceRing(Connection c, Character ch, int ring)
	{
		if (!ch.Racing || ring <= 0 || ch.RaceRings.Contains(ring))
		{
			sP_FE2CL_REP_EP_RACE_START_FAIL fail = new sP_FE2CL_REP_EP_RACE_START_FAIL();	// the client reads no body
			fail.iErrorCode = 1;
			c.Reply(csDefines.P_FE2CL_REP_EP_GET_RING_FAIL, fail);
			return;
		}
		ch.RaceRings.Add(ring);
		sP_FE2CL_REP_EP_GET_RING_SUCC succ = new sP_FE2CL_REP_EP_GET_RING_SUCC();
		succ.iRingCount_Get = ch.RaceRings.Count;
		c.Reply(csDefines.P_FE2CL_REP_EP_GET_RING_SUCC, succ);
	}

	// the result of the race run to an end E-com within the time: its score, rank and reward, and the best race
	void RaceEnd(Connection c, Character ch, int ecom)
	{
		int time = (int)(DateTime.UtcNow - ch.RaceStart).TotalSeconds;
		if (!ch.Racing || time > RaceLimit || !IsEcom(ecom, (int)ePCShapeType.Checkpoint))
		{
			ch.Racing = false;
			sP_FE2CL_REP_EP_RACE_START_FAIL fail = new sP_FE2CL_REP_EP_RACE_START_FAIL();	// the client reads no body
			fail.iErrorCode = 1;
			c.Reply(csDefines.P_FE2CL_REP_EP_RACE_END_FAIL, fail);
			return;
		}
		ch.Racing = false;
		sP_FE2CL_REP_EP_RACE_END_SUCC succ = new sP_FE2CL_REP_EP_RACE_END_SUCC();
		succ.iEPRaceTime = time;
		succ.iEPRingCnt = ch.RaceRings.Count;
		succ.iEPScore = ch.RaceRings.Count * RingScore + (RaceLimit - time) * SecondScore;
		succ.iEPRank = Math.Max(1, Math.Min(5, 1 + (1000 - succ.iEPScore + 199) / 200));
		succ.iEPRewardFM = ch.RaceRings.Count * RingMatter;
		ch.FusionMatter += succ.iEPRewardFM;
		World.Races.Add(new Race { Runner = ch, Score = succ.iEPScore, End = DateTime.UtcNow });
		if (succ.iEPScore > ch.BestScore)
		{
			ch.BestScore = succ.iEPScore;
			ch.BestRank = succ.iEPRank;
			ch.BestRings = succ.iEPRingCnt;
			ch.BestTime = time;
		}
		succ.iEPTopRank = ch.BestRank;
		succ.iEPTopScore = ch.BestScore;
		succ.iEPTopRingCount = ch.BestRings;
		succ.iEPTopTime = ch.BestTime;
		succ.iFusionMatter = ch.FusionMatter;
		succ.RewardItem.eIL = eItemLocation.eIL__End;	// no item
		succ.RewardItem.iSlotNum = -1;
		c.Reply(csDefines.P_FE2CL_REP_EP_RACE_END_SUCC, succ);
	}
}
