/*
 * Plain record of a hunt-life entry's ID, name, probability and stat bonuses; huntname starts as
 * an empty string, not null.
 */
namespace InterMsg
{
	public class InterHuntLifeDef
	{
		public int huntlifeid;
		public string huntname = "";
		public int prob;

		public int dc;
		public int dcmax;
		public int mc;
		public int mcmax;
		public int sc;
		public int scmax;

		public int ac;
		public int acmax;
		public int mac;
		public int macmax;

		public int hp;
		public int mp;

		public int accuracy;
		public int dodge;
		public int luck;
		public int critrate;
		public int antimagic;
	}
}
