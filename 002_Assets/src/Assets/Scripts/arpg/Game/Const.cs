// Map ids for the NPC-map jump (DisplayMap.mLastFindMap). A map id is its map file name (TenLoopSound compares
// mMap_ID with "tc", "bqwc", "bianjingxd", "sc"), so each constant is the file name its case in DisplayObjectNpcMap reads.
public class Const
{
	public const int AUTO_FIGHT_STATE_NONE = AutoFightState.AUTO_NONE;

	public const string MAP_BIANJINGXD = "bianjingxd";
	public const string MAP_BQWC = "bqwc";
	public const string MAP_DYRY = "bsmz3";
	public const string MAP_KDYC = "kdyc";
	public const string MAP_CSDK = "sc";
	public const string MAP_TC = "tc";
	public const string MAP_ZD1C = "zd1c";
	public const string MAP_ZMSMYC = "zmsmyc";
	public const string E_MAP_DIGONG1 = "digong1";
	public const string E_MAP_DONGXUE1 = "dongxue1";
	public const string E_MAP_DUSHE = "dushe";
	public const string E_MAP_SIWANGSHEN_GU = "swsm";
	public const string E_MAP_WANGUDAO1 = "wgd1c";
}
