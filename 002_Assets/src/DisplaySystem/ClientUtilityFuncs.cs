// Name           :  ToolsID2String.cs
// Description    :  ID号翻译

using UnityEngine;

public class ToolsID2String
{
    /// <summary>
    /// Pads a non-negative ID with leading zeros to five digits, so 42 becomes "00042"; IDs of
    /// 10000 or more are returned unpadded.
    /// </summary>
    public static string tran(int ID)
    {
        if (ID < 10) //4bit
            return "0000" + ID;
        else if (ID < 100) //3bit
            return "000" + ID;
        else if (ID < 1000) //2bit
            return "00" + ID;
        else if (ID < 10000) //1bit
            return "0" + ID;
        return "" + ID;
    }
}
