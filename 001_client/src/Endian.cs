namespace InterMsg
{
	// ByteArray 的字节序；LITTLE 与 LITTLE_ENDIAN 相同
	public enum Endian
	{
		BIG_ENDIAN,
		LITTLE_ENDIAN,
		LITTLE = LITTLE_ENDIAN
	};
}
