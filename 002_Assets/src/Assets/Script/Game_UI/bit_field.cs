using InterMsg;

// InterItem.mItemFlags bits as Transaction.cs names them (see ItemFlags).
public class bit_field
{
	public const int EIBD_BIND = InterItem.ITEM_FLAG_BIND;
	public const int EIBD_BOUND = InterItem.ITEM_FLAG_USE_BIND;
}
