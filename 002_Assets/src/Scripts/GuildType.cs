/*
 * Plain mutable record of one guild's summary fields for display, with a ToString that prints
 * every field with a label.
 */
using UnityEngine;

//公会类型
public class GuildType
{
	private string name;
	private int level;
	private int fanrong;
	private int maxrenshu;
	private int renshu;
	private int paiming;
	private string mastername;

	/// <summary>
	/// Arguments take the current member count before the maximum, the reverse of the field
	/// declaration order; both are ints, so swapping them still compiles.
	/// </summary>
	public GuildType(string name,int level,int fanrong,int renshu,int maxrenshu,int paiming,string mastername)
	{
		
		this.name = name;
		this.level=level;
		this.fanrong=fanrong;
		this.renshu=renshu;
		this.maxrenshu=maxrenshu;
		this.paiming=paiming;
		this.mastername=mastername;
	}

	public string Name
	{
		get { return name; }
		set { name = value; }
	}
	
	public int Level
	{
		get { return level; }
		set { level = value; }
	}
	
	public int Fanrong
	{
		get { return fanrong; }
		set { fanrong = value; }
	}

	public int MaxRenshu
	{
		get { return maxrenshu; }
		set { maxrenshu = value; }
	}

	public int Renshu
	{
		get { return renshu; }
		set { renshu = value; }
	}

	public int Paiming
	{
		get { return paiming; }
		set { paiming = value; }
	}

	public string Mastername
	{
		get { return mastername; }
		set { mastername = value; }
	} 

	public override string ToString()
	{
		return "公会名:"+name+", 公会等级:"+level.ToString()+", 繁荣度:"+fanrong.ToString()+", 人数:"+renshu.ToString()+", 最大人数:"+maxrenshu.ToString()+", 排名:"+paiming.ToString()+", 会长:"+mastername;
	}
}
