/// <summary>
/// Plain record of an id, a url string and a save flag.
/// </summary>
public class VddData
{
	public int id;
	public string url;
	public bool saveFlag;
}
