/*
 * Reads the keys "Response0" upward under "Guest" plus the ID in the ItemResponses resource and
 * appends them to the given list without clearing it.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public static class ExtensionJSON
{
	#region Methods (Public)
	public static void GetItemResponses (this List<string> itemResponses, int guestID)
	{
		TextAsset jsonFile;
		JSONNode mainNode;
		jsonFile = Resources.Load ("ItemResponses") as TextAsset;
		mainNode = JSON.Parse (jsonFile.text);
		JSONNode newNode = mainNode ["Guest" + guestID];
		for (int i = 0; i < newNode.Count; i++) {
			itemResponses.Add (newNode ["Response" + i]);
		}
	}
	#endregion
}
