/*
 * On Start, sets the sibling UIRoot's manualHeight from the screen height.
 */
using UnityEngine;

namespace elbeRo.Legacy.NGUIExtensions.UI
{
	[AddComponentMenu("elbeRo/UI/UIRootHeight")]
	[RequireComponent(typeof(UIRoot))]
	public class UIRootHeight : UIBase
	{
		public int minHeight = 580;
		public int maxHeight = 768;
		
		private void Start ()
		{
			var root = cachedGameObject.GetComponent<UIRoot>();
			if (Screen.height > 480)
			{
				// Integer math before rounding: activeHeight 720 gives 768, and 700 gives 11200/15
				// = 746.
				var resized = Mathf.RoundToInt(root.activeHeight*16/15);
				root.manualHeight = resized;
			}else{
				root.manualHeight = minHeight;
			}
		}
	}
}
