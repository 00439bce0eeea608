// Stands in for the race rankings' web service (CnLoginMode.rankUrl): for the PCUID and EP_ID posted, SUCCESS and, for
// today, this week, this month and all time, that player's best score and rank and the top ten, each runner's best of
// the finished races ShardTipsAndRaces keeps, ranked by score, in the elements and attribute order cnRaceRankMode.LoadWww reads.
using System;
using System.Linq;
using System.Text;

public static class WebRank
{
	public static void Route(Server server)
	{
		server.Web.Route("admin.studio.example", "/eprecord/get_highscores.php", r => Ranks(server.World, long.Parse(r.Form["PCUID"]), int.Parse(r.Form["EP_ID"])));
	}

	static Web.Reply Ranks(World world, long uid, int ep)
	{
		DateTime today = DateTime.UtcNow.Date;
		StringBuilder b = new StringBuilder("<highscores><result>SUCCESS</result>");
		string[] tags = { "day", "week", "month", "alltime" };
		DateTime[] since = { today, today.AddDays(-(int)today.DayOfWeek), today.AddDays(1 - today.Day), DateTime.MinValue };
		for (int tab = 0; tab < tags.Length; tab++)
		{
			// the races run outside any EP here (the shard puts no one in an instance), where the client asks for EP 0
			Race[] ranked = world.Races.Where(r => ep == 0 && r.End >= since[tab]).GroupBy(r => r.Runner)
				.Select(g => g.OrderByDescending(r => r.Score).First()).OrderByDescending(r => r.Score).ToArray();
			int own = Array.FindIndex(ranked, r => r.Runner.Style.iPC_UID == uid);
			b.Append("<my" + tags[tab] + ">" + (own < 0 ? "" : Score(ranked[own], own + 1)) + "</my" + tags[tab] + "><" + tags[tab] + ">");
			for (int i = 0; i < ranked.Length && i < 10; i++)
				b.Append(Score(ranked[i], i + 1));
			b.Append("</" + tags[tab] + ">");
		}
		return Web.Reply.Text(b.Append("</highscores>").ToString());
	}

	static string Score(Race r, int rank)
	{
		return "<score PCUID=\"" + r.Runner.Style.iPC_UID + "\" Score=\"" + r.Score + "\" Rank=\"" + rank + "\" FirstName=\""
			+ r.Runner.Style.szFirstName + "\" LastName=\"" + r.Runner.Style.szLastName + "\"/>";
	}
}
