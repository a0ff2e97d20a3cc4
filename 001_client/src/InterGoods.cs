/*
 * Plain record for one shop entry: its slot, IDs, count, prices, and limit and requirement values.
 */
namespace InterMsg
{
	public class InterGoods
	{
		public int pos;
		public int good_id;
		public int type_id;
		public int number;
		public int price_type;
		public int price;
		public int oldprice;
		public int limit_type;
		public int limit_param;
		public int need_param;


	}
}
