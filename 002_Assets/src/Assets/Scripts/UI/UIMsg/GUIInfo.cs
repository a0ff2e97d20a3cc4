/*
 * Picks a texture compression format for the device from its GPU extension string, which is
 * fetched once from the Android activity and then cached in PlayerPrefs. getSupportType tests that
 * string against the keyword arrays in a fixed priority order and falls back to RGB16.
 */
using UnityEngine;
using System;

public class GUIInfo  {
    private string[] DXT5_STRING = new string[] { "s3tc" };
	private string[] PVRTC4_STRING = new string[] { "pvrtc" };
	private string[] ATC8_STRING = new string[] {"ATC","atitc"};
    private string[] ETC28_string = new string[] { "ETC2" }; 
	private string[] ASTC8X8_STRING = new string[] { "astc" };
	
	public GUIInfo()
	{

	}
    
   public string GetGPUInfo()
   {
		string extensions = string.Empty;
        // The first call fetches the string through JNI and stores it under "GPUInfo"; later
        // calls, even after a restart, read the stored copy and never call into Java.
        if(!PlayerPrefs.HasKey("GPUInfo"))
        {
            extensions= getFromAndroid<string>("A_GetExtensions", new object[0]);
            PlayerPrefs.SetString("GPUInfo", extensions);
        }else
        {
            extensions = PlayerPrefs.GetString("GPUInfo");
        }

		return extensions;
	}
	
    public bool IsSupport(string extension, string[] candidate)
    {
		for(int i=0;i<candidate.Length;i++)
		{
			// This is a case-sensitive substring test that returns true on the first candidate
			// found anywhere in the extension string.
			if(extension.Contains(candidate[i]))
				return true;
		}
		return false;
	}
   
	private T getFromAndroid<T>(string method, params object[] args)
	{
		using (var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			var obj = jc.GetStatic<AndroidJavaObject>("currentActivity");
			return obj.Call<T>(method, args);
		}
	}

	public Support getSupportType()
	{
		string  support = GetGPUInfo();
		if(string.IsNullOrEmpty(support))
            return Support.RGB16;

		// Order settles overlaps: a string holding both "ATC" and "astc" yields ATC, because ATC
		// is tested before ASTC.
		if (IsSupport(support, PVRTC4_STRING))
		    return Support.PVRTC;
        
		if (IsSupport(support, ATC8_STRING))
		    return Support.ATC;
        
		if (IsSupport(support, DXT5_STRING))
			return Support.DXT;

		if (IsSupport(support, ASTC8X8_STRING))
			return Support.ASTC;

        if (IsSupport(support, ETC28_string) )
			return Support.ETC2;

		return Support.RGB16;
        
    }

    public enum Support
    {
        RGB16,
        ETC2,
		DXT,
        ASTC,
		ATC,
        PVRTC
    }
}
