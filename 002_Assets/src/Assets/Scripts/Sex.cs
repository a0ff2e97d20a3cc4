/// <summary>
/// Two sex codes, 200 and 201, kept apart from the 100-range job indices.
/// </summary>
internal class Sex
{
	public const int NAN = 200;

	public const int NV = 201;
}
