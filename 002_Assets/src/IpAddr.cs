// 服务器列表地址 (ip 或 ip:端口), 写进 URL 时就是它本身
public class IpAddr
{
	public string Ip;

	public IpAddr(string ip)
	{
		Ip = ip;
	}

	/// <summary>
	/// This lets an address be concatenated straight into a URL, as GETVesion does.
	/// </summary>
	public override string ToString()
	{
		return Ip;
	}
}
