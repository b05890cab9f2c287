/*
 * A shared tooltip panel: the last instance to wake stores itself as the static instance, and
 * Instance searches the scene when none is set. ShowTooltip sets the text, places the panel at the
 * given position plus ToolTipOffset, and shows it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI.Extensions
{
    [AddComponentMenu("UI/Extensions/Bound Tooltip/Tooltip Item")]
	public class BoundTooltipItem : MonoBehaviour {
		public Text TooltipText;
		public Vector3 ToolTipOffset;

		private static BoundTooltipItem instance;

		public bool IsActive{get{ return gameObject.activeSelf;}}

		void Awake(){
			instance = this;
			// If no Text is assigned, the first child Text is used.
			if(!TooltipText)
				TooltipText = GetComponentInChildren<Text>();
			// Starts hidden until ShowTooltip is called.
			HideTooltip();
		}

		public void ShowTooltip(string text, Vector3 pos){
			if(TooltipText.text != text)
				TooltipText.text = text;
			
				transform.position = pos + ToolTipOffset;
				gameObject.SetActive(true);
		}

		public void HideTooltip()
		{
			gameObject.SetActive(false);
		}

		public static BoundTooltipItem Instance
		{
			get {
				if (instance == null)
				{
					instance = FindObjectOfType<BoundTooltipItem>();
				}
				return instance;
			}
		}
    }
}
