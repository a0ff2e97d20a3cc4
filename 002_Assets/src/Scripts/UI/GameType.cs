// Chart type for GetChartInfo. Ranking.cs numbers its charts 100-104 and 106 and opens on QYRANK (100): its first
// answer is shown only when it is of that chart, so the chart the panel asks for on opening is that one.
public class GameType
{
	/// <summary>
	/// Bound to Ranking.QYRANK so this value and the chart the panel opens on stay equal.
	/// </summary>
	public const int GAMETYPE_CHART_PK_RANK = Ranking.QYRANK;
}
