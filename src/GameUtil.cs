/*
 * Static helpers for playing named iTween events, sorting by id, timestamps, path separators, and
 * formatting numbers and goal text.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class GameUtil {
	
	#region Sound key
	public const	string	bgmValueKey			= "bgm_value_key";
	public const	string	effectSoundValueKey	= "eff_value_key";
	#endregion
	
	/// <summary>
	/// Returns the tween's duration in seconds: 0 for an empty name or no matching event, and 2
	/// when the event sets no time.
	/// </summary>
	public static float DoTween(string tweenName, GameObject source, GameObject target)
	{
		if (string.IsNullOrEmpty(tweenName))
		{
			return 0;
		}
		var iTweenEvents = source.GetComponents<iTweenEvent>();
		var animation = iTweenEvents.Where(tw => tw.tweenName == tweenName).FirstOrDefault();
		
		if (animation == null)
		{
			return 0;
		}
		
		animation.SetObjectTarget(target);
		
		
		if (animation != null)
		{
			animation.Play();
			if (!animation.Values.ContainsKey("time"))
			{
				return 2;
			}
			return (float)animation.Values["time"];
		}
		return 0;
	}
	
	/// <summary>
	/// Sorts in place by GetId and returns the same list; every element must be a JsonSerializer.
	/// </summary>
	public static List<T> SortList<T>(List<T> orgList)
	{
		orgList.Sort((x, y) => {
			JsonSerializer xItem = x as JsonSerializer;
			JsonSerializer yItem = y as JsonSerializer;
			
			return Comparer<long>.Default.Compare(xItem.GetId(), yItem.GetId());
			
		});
		return orgList;
	}
	
	public static long GetTimestampNow()
	{
		return Parser.JavaTimestampFromDateTime(DateTime.Now);
	}
	
	public static string GetiPhoneDocumentsPath()
	{
    	return  Application.persistentDataPath;
	}
  
  	/// <summary>
  	/// Null gives an empty string and jar: paths pass unchanged; local uses forward slashes,
  	/// otherwise backslashes.
  	/// </summary>
  	public static	string normalizePath(string path, bool local)
	{
		if (path == null) 
			return string.Empty; 
		if (path.StartsWith ("jar:"))
			return path;

		string returnString = string.Empty;
		if (local) 
		{
			returnString = path.Replace("\\", "/");
		} 
		else 
		{
			returnString = path.Replace("/", "\\");
		}
		return returnString;
	}
  	/// <summary>
  	/// Integer division drops remainders: 99999 gives 99999人, 123456 gives 12万人, 300000000 gives
  	/// 3億人, and 350000000 gives 3億5千万人.
  	/// </summary>
  	public static string ShortNum(long num)
	{
		string retStr = string.Empty;
		if(num < 100000){//<=10万
			retStr = string.Format("[000000]次の目標は[-]\n[CC0000]{0}人[-]", num);
		}else if(num < 100000000){//<=1億
			retStr = string.Format("[000000]次の目標は[-]\n[CC0000]{0}万人[-]", num / 10000);
		}else{
			if(num%100000000 == 0){
				retStr = string.Format("[000000]次の目標は[-]\n[CC0000]{0}億人[-]", num / 100000000);
			}else{
				retStr = string.Format("[000000]次の目標は[-]\n[CC0000]{0}億{1}千万人[-]", num / 100000000, (num % 100000000) / 10000000);
			}
		}
		return retStr;
	}
	
	public static string FormatNumber(long num)
	{
		return string.Format("{0:#,###0}", num);
	}
	
	/// <summary>
	/// Below 1000 the plain ToString keeps fractions, such as 12.5; from 1000 up, the pattern
	/// groups thousands and shows no decimals.
	/// </summary>
	public static string FormatNumber(float num)
	{
		if (num < 1000)
		{
			return num.ToString();
		}
		return string.Format("{0:#,###0}", num);
	}
	
	/// <summary>
	/// Inserts a line break after every 12 characters since the last break; existing newlines
	/// restart the count, so 25 characters without one get breaks after the 12th and 24th.
	/// </summary>
	public static string FormatText(string src)
	{
		string final = string.Empty;
		int charsInRow = 0;
		for(int i = 1; i <= src.Length; i++)
		{
			charsInRow++;
			final += src[i-1];
			if (src[i-1] == '\n')
			{
				charsInRow = 0;
			}
			if (charsInRow == 12)
			{
				final += "\n";
				charsInRow = 0;
			}
		}
		return final;
	}
}
