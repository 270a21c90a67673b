// Stand-in for the GameAnalytics SDK, an analytics service that is not rebuilt: it keeps each item
// that it is given in GA_Queue.Items and prints it; nothing is sent anywhere.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public static class GA
{
	public static readonly GA_API API = new GA_API();
	public static void LogWarning(string message) { Debug.LogWarning(message); }
}

public class GA_API { public readonly GA_Design Design = new GA_Design(); }

public class GA_Design
{
	public void NewEvent(string eventName, float? eventValue = null)
	{
		var fields = new Hashtable { { "event_id", eventName } };
		if (eventValue.HasValue)
			fields.Add("value", eventValue.Value);
		GA_Queue.AddItem(fields, GA_Submit.CategoryType.GA_Event, false);
	}
}

public static class GA_Queue
{
	public static readonly List<KeyValuePair<GA_Submit.CategoryType, Hashtable>> Items = new List<KeyValuePair<GA_Submit.CategoryType, Hashtable>>();

	public static void AddItem(Hashtable fields, GA_Submit.CategoryType category, bool stack)
	{
		Items.Add(new KeyValuePair<GA_Submit.CategoryType, Hashtable>(category, fields));
		Engine.Print("GA " + category + ": " + string.Join(", ", fields.Keys.Cast<string>().OrderBy(k => k).Select(k => k + "=" + fields[k])));
	}
}

public class GA_Submit { public enum CategoryType { GA_User, GA_Event } }

public class GA_ServerFieldTypes
{
	public enum FieldType { Gender, Birth_year, Friend_Count, Ios_id, Android_id, Platform, Device, Os, OsVersion, Sdk, InstallPublisher, InstallSite, InstallCampaign, InstallAdgroup, InstallAd, InstallKeyword, FacebookID, AndroidAdID }

	/// <summary>The server's field name of each type: its name in lower snake case.</summary>
	public static readonly Dictionary<FieldType, string> Fields = Enum.GetValues<FieldType>().ToDictionary(f => f, f => Regex.Replace(f.ToString(), "(?<=[a-z])(?=[A-Z])", "_").ToLowerInvariant());
}
