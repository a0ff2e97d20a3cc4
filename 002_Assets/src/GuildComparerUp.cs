/*
 * Orders GuildType values from lowest to highest on one field chosen at construction, by comparing
 * x against y. It mirrors GuildComparerDown, and Name is the default case for any enum value not
 * listed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuildComparerUp : IComparer<GuildType> 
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
	
	public GuildComparerUp(ComparerType type)
	{
		this.type = type;				
	}

	public int Compare(GuildType x, GuildType y) 
	{
		switch(type)
		{
		default:
			return x.Name.CompareTo(y.Name);
			
		case ComparerType.Level:
			return x.Level.CompareTo(y.Level);
			
		case ComparerType.Fanrong:
			return x.Fanrong.CompareTo(y.Fanrong);
			
		case ComparerType.Renshu:
			return x.Renshu.CompareTo(y.Renshu);			
			
		case ComparerType.Mastername:
			return x.Mastername.CompareTo(y.Mastername);
		}
	}
}
