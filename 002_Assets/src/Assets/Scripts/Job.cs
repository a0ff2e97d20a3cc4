/// <summary>
/// Job index codes 100 to 102 plus string keys for each job, both on its own and per sex with a nan
/// or nv prefix; every key has a DISABLE twin whose value is the same text with _1 appended.
/// </summary>
internal class Job
{
	public const int ZHANSHI_INDEX = 100;

	public const int FASHI_INDEX = 101;

	public const int DAOSHI_INDEX = 102;

	public const string NAN_FASHI = "nanfashi";

	public const string NAN_FASHI_DISABLE = "nanfashi_1";

	public const string NAN_ZHANSHI = "nanzhanshi";

	public const string NAN_ZHANSHI_DISABLE = "nanzhanshi_1";

	public const string NAN_DAOSHI = "nandaoshi";

	public const string NAN_DAOSHI_DISABLE = "nandaoshi_1";

	public const string Nv_FASHI = "nvfashi";

	public const string Nv_FASHI_DISABLE = "nvfashi_1";

	public const string Nv_ZHANSHI = "nvzhanshi";

	public const string Nv_ZHANSHI_DISABLE = "nvzhanshi_1";

	public const string Nv_DAOSHI = "nvdaoshi";

	public const string Nv_DAOSHI_DISABLE = "nvdaoshi_1";

	/// <summary>
	/// Job keys with no sex prefix; each prefixed key above is nan or nv followed by one of these
	/// values.
	/// </summary>
	public const string JOB_FASHI = "fashi";

	public const string JOB_FASHI_DISABLE = "fashi_1";

	public const string JOB_DAOSHI = "daoshi";

	public const string JOB_DAOSHI_DISABLE = "daoshi_1";

	public const string JOB_ZHANSHI = "zhanshi";

	public const string JOB_ZHANSHI_DISABLE = "zhanshi_1";
}
