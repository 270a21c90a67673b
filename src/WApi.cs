using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using SimpleJSON;

// Main API Controller
public class WApi:MonoBehaviour
{
	public string apiDomain		= "dev.api-host.example";
	public string apiPath		= "/api/v1";

	//Checks for rom file updates using the API
	public void checkForUpdates(string gameName, WApiDelegate callback)
	{
		string url = getApiPath("games", gameName);
		
		// Runs on this component, so the request stops if the object is disabled or destroyed.
		StartCoroutine(jsonCallback(url, callback));
	}

	// This async function takes a call back and runs a function after web call is complete
	IEnumerator jsonCallback(string url, WApiDelegate updateCallback) 
	{
		Debug.Log (url);
		LoadText txt = new LoadText(updateCallback);
		IEnumerator loading = txt.Now(url);
		while (loading.MoveNext())
		{
			yield return loading.Current;
		}
		// On timeout or error text stays null, and the callback is then invoked with null rather
		// than skipped.
		JSONNode resp = txt.text != null ? JSONNode.Parse(txt.text) : null;
		
		//if we have a delegate, invoke it with a response
		if(txt.callback != null)
		{
			txt.callback(resp);
		}
	}


	/// <summary>
	/// Builds domain + path + "/model[/id]", e.g. "games" and "abc" give
	/// dev.api-host.example/api/v1/games/abc; no scheme is added here.
	/// </summary>
	public string getApiPath(string model, string id = null)
	{
		string output = apiDomain + apiPath + "/" + model;
		
		if(id != null)
			output = output + "/" + id;
		
		return output;
	}


	//This class is used to call async
	public class LoadText
	{
		public string text;
		public string error;
		public WApiDelegate callback;
		
		/// <summary>
		/// Seconds, counted from frame delta time, so a paused time scale stops the timeout.
		/// </summary>
		public float timeOut = 45.0f;
		
		// Constuct with a Callback...
		public LoadText(WApiDelegate cb)
		{
			this.callback = cb;
		}
		
		public IEnumerator Now(string url)
		{
	        WWW www = new WWW(url);

			float elapsedTime = 0.0f;
			while (!www.isDone) {
				elapsedTime += Time.deltaTime;

				if (elapsedTime >= timeOut) 
				{
					break;
				}
				yield return null;
			}


			// A timed-out request is still not done and goes down the failure path; its error may
			// be empty then.
			if( !www.isDone || !string.IsNullOrEmpty(www.error) )
			{
				this.error = www.error;
				Debug.LogError("Load Failed");
				Debug.LogError(www.error);
				yield break;
			}
			
	        this.text = www.text;
	    }
	}
}
