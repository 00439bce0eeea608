/*
 * Fetches localized text and cut-scene lines by sending events to manager 1. The text methods
 * reuse one shared event and read the translated string back from slot 0, which the handler
 * overwrites. The one-argument version clears slot 1 so earlier format arguments do not carry
 * over.
 */
using UnityEngine;

public class TextManager
{
		private static cnEvent myevent = new cnEvent (1, (int)TableContainer.FuncType.GetText);
		
		public static string GetStr (string str)
		{
				myevent [0] = str;
				myevent [1] = null;
				cnEvent.SendEvent (myevent);
				return (string)myevent [0];
		}
	
		public static string GetStr (string str, params string[] stringlist)
		{
				myevent [0] = str;
				myevent [1] = stringlist;
				cnEvent.SendEvent (myevent);
				return (string)myevent [0];
		}

		private static cnEvent cutSceneEvent = new cnEvent (1, (int)TableContainer.FuncType.GetTable);

		public static string GetSceneText(int eventCode, int lineNum){
				// Asks for the cut-scene table on every call, then reads the line from it.
				cnEvent.SendEvent (cutSceneEvent, (int)TableContainer.TableObject.CutSceneTable);
				CutSceneTableScript cutSceneTable = (CutSceneTableScript)cutSceneEvent [0];

				return cutSceneTable.GetText(eventCode, lineNum);
		}
}
