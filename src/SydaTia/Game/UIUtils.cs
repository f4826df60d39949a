/*
 * Opens the floating-message panel through the UI manager, then looks it up again by the same id
 * and plays the given text on it with both positions at Vector3.zero.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	public class UIUtils
	{
		public static void ShowFloatingMsg(string content)
		{
			TMonoSingleton<UIMgr>.S.OpenPanel(EngineUI.FloatMessagePanel);
			FloatMessagePanel floatMessagePanel = TMonoSingleton<UIMgr>.S.FindPanel(EngineUI.FloatMessagePanel) as FloatMessagePanel;
			floatMessagePanel.PlayFloatMessage(content, Vector3.zero, Vector3.zero);
		}

		public static void ShowPopMsg(string content, Vector3 startPos)
		{
            
		}
	}
}
