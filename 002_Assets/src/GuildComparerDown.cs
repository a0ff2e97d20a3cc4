/*
 * Orders GuildType values from highest to lowest on one field chosen at construction, by comparing
 * y against x. Name is the default case, so it also covers any enum value not listed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuildComparerDown : IComparer<GuildType> 
{
    public enum ComparerType
    {
        Name,
        Level,
        Fanrong,
        Renshu,
		Mastername
    }
	
	ComparerType type;
	
	public GuildComparerDown(ComparerType type)
	{
		this.type = type;				
	}

	public int Compare(GuildType x, GuildType y) 
	{
		switch(type)
		{
		default:
			return y.Name.CompareTo(x.Name);
			
		case ComparerType.Level:
			return y.Level.CompareTo(x.Level);
			
		case ComparerType.Fanrong:
			return y.Fanrong.CompareTo(x.Fanrong);
			
		case ComparerType.Renshu:
			return y.Renshu.CompareTo(x.Renshu);
			
		case ComparerType.Mastername:
			return y.Mastername.CompareTo(x.Mastername);
		}
	}
}
