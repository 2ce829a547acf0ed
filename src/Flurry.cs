/*
 * Static helpers that send a name and value pair under a title through Platform.FlurryLogEventMap.
 * The Once variants send only the first time a value is seen, by marking a PlayerPrefs key, and
 * the Layer variants append a bucket number to the name.
 */
using UnityEngine;

public class Flurry
{
	public Flurry()
	{
		
	}

	public static void LogEvent(string title, string name, System.Object val)
	{
		Platform.FlurryLogEventMap(title, name, val.ToString());
	}
	
	public static void LogOnceEvent(string title, string name, object val)
	{
		// The key leaves out the title, so the same name and value under two titles is logged once
		// in all.
		string key = name+"_"+val;
		if(PlayerPrefs.HasKey(key) == false)
		{
			Tools.AddKey(key);
			Platform.FlurryLogEventMap(title, name, val.ToString());
		}
	}
	
	public static void LogLayerEvent(string title, string name, object val, int num)
	{
		// num 1 to 50 gives "_1" and 51 to 100 gives "_2"; num 0 also gives "_1" because of the
		// Abs.
		string lay = "_" + (DataExtension.Abs(num-1)/50+1);
		Platform.FlurryLogEventMap(title, name+lay, val.ToString());
	}
	
	public static void LogOnceLayerEvent(string title, string name, object val, int num)
	{
		string key = name+"_"+val;
		if(PlayerPrefs.HasKey(key) == false)
		{
			Tools.AddKey(key);
			string lay = "_" + (DataExtension.Abs(num-1)/50+1);
			Platform.FlurryLogEventMap(title, name+lay, val.ToString());
		}
	}
}
