/*
 * Fills an NGUI grid with one UIAchievementsItem per achievement from CYVATRAAchievementsManager.
 * The first fill instantiates copies of gridItemPrefab and repositions the grid, while later fills
 * only reactivate and refresh the items already present.
 */
using elbeRo.Extensions;
using elbeRo.Legacy.NGUIExtensions.Extension;
using CYVATRA.Legacy;
using UnityEngine;

namespace CYVATRA.Social
{ 
    public sealed class UIAchievementsGrid : UIGridExtended
    {
        public GameObject gridItemPrefab;

        #region Life Cycle

        protected override void Awake()
        {
            base.Awake();

            // Hides the template object, and its copies start inactive too until the SetActive
            // call below.
            if (gridItemPrefab)
            {
                gridItemPrefab.SetActive(false);
            }
        }
       
        #endregion

        public override void FillGrid ()
	    {
            Grid.ClearItems<UIGridItem>(false);

            if (!CYVATRAAchievementsManager.Instance)
            {
                return; 
            }

		    var achievementsItems = GetComponentsInChildren<UIAchievementsItem>(true);

		    // Existing items, inactive ones included, mean the grid was already built, so it is
		    // refreshed rather than rebuilt.
		    if (achievementsItems.Length == 0)
		    {
                int counter = 0;
                foreach (var achievement in CYVATRAAchievementsManager.Instance.Achievements)
                {
					var serializedAchievement = (elbeRo.Platform.Social.Achievements.SerializedAchievement)achievement;
				    var grid = Instantiate(gridItemPrefab, transform.position, transform.rotation) as GameObject;
                    // Pads the counter to two digits: counter 7 gives Item07 and counter 12 gives
                    // Item12.
                    grid.name = "Item" + (counter < 10 ? "0" : string.Empty)  + counter;
                    grid.transform.parent = transform;
					// Scale and rotation are set after reparenting, so each copy matches the
					// template's scale with no rotation.
					grid.transform.localScale = gridItemPrefab.transform.localScale;
					grid.transform.rotation = Quaternion.identity;

					var gridItem = grid.GetComponent<UIAchievementsItem>();
					gridItem.SetAchievement(serializedAchievement);
					
					var dragObj = grid.GetComponent<UIDragObject>();
                    // Dragging an item moves the whole grid instead of the single item.
                    dragObj.target = transform;

                    NGUITools.SetActive(grid, gameObject.IsActive());
					
					++counter;
				}

				Grid.Reposition();
		    }
		    else
		    {
		        foreach (var item in achievementsItems)
				{
					NGUITools.SetActive(item.gameObject, gameObject.IsActive());
					item.UpdateData();
				}
		    }
	    }
    }
}
