using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



// This manages a notification list

public class NotifManager : Singleton<NotifManager>
{
	//The Canvas Parent
	public GameObject uiCanvas;
	
	//This uses a prefab
	public GameObject prefabNotif;
	
	/// <summary>
	/// Notices in the order added; the newest is appended after the older ones are bumped.
	/// </summary>
	List<GameNotif> notifs = new List<GameNotif>();
	float notifHeightOffset = 1.0f;
	
	public void AddNotif(GameNotif gn)
	{
		// Add to stack, and move up other notifications
		GameObject canvasNotif = GameObject.Instantiate(prefabNotif);
		canvasNotif.transform.SetParent(uiCanvas.transform, false);
		
		//Set the Text
		Text notifTxt = canvasNotif.GetComponentInChildren<Text>();
		notifTxt.text = gn.message;
		
		//Create a reference to on screen object
		gn.screenObj = canvasNotif;
		
		// Bumped before the new notice joins the list, so it stays at the prefab position while
		// older ones move up by one height plus padding.
		bumpCurrentNotifs();
		
		notifs.Add(gn);
	}

	public void DestoryNotif(GameNotif gn)
	{
		notifs.Remove(gn);
	}
	
	public void bumpCurrentNotifs()
	{
		//Move the objects up
		for(int i = 0; i < notifs.Count; i++)
		{
			//Add an exists check for destroying
			if(notifs[i].screenObj == null)
				continue;
			
			//Get the sprite object
			RectTransform rt = notifs[i].screenObj.GetComponent<RectTransform>();
			
			if(rt)
			{
				//Send up and add padding
				Vector3 v3 = rt.position;
				v3.y = v3.y + rt.rect.height + notifHeightOffset;
				
				rt.position = v3;
			}
		}
	}
}
