// Chart type for GetChartInfo. Ranking.cs numbers its charts 100-104 and 106; the PK chart is the one it leaves out.
public class GameType
{
	public const int GAMETYPE_CHART_PK_RANK = 105;
}
