// 以 int 作键的物品编号 (InterClient.mItemDesp2 的键), 与 int 互换, 同值即同键
public class GInt
{
	public int mValue;

	public GInt(int value)
	{
		mValue = value;
	}

	public static implicit operator int(GInt g)
	{
		return g.mValue;
	}

	public static implicit operator GInt(int value)
	{
		return new GInt(value);
	}

	public override bool Equals(object obj)
	{
		GInt g = obj as GInt;
		return g != null ? g.mValue == mValue : obj is int && (int)obj == mValue;
	}

	public override int GetHashCode()
	{
		return mValue.GetHashCode();
	}

	public override string ToString()
	{
		return mValue.ToString();
	}
}
