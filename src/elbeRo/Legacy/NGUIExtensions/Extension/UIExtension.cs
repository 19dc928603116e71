using System;
using UnityEngine;
using elbeRo.UI.Window;
using elbeRo.Legacy.NGUIExtensions.UI;

namespace elbeRo.Legacy.NGUIExtensions.Extension
{
	/// <summary>
	/// This Extension Class can be removed, but it might be still in use
	/// in the 2GE and situps, so i leave it in here with a warning that it gets deprecated.
	///
	/// Currently there is no other deprecated extension, so possible this will be a standalone-UIExtension.
	///
	/// It will only work for <<UIBase> elements!
	/// </summary>
	[Obsolete("This will be removed sooner later, please don't use it anymore")]
	public static class UIExtension 
	{
	    /// <summary>
	    /// Puts the element under the first UIPanel of the named menu, or the menu root if it has
	    /// none. If the menu is missing, the element is destroyed. If there is no MenuManager,
	    /// nothing happens.
	    /// </summary>
	    public static void AttachToMenu(this UIBase uiElement, string menuName)
	    {
	        if (MenuManager.Instance)
	        {
	            Menu menu = MenuManager.Instance.GetMenu(menuName);
	            if (menu)
	            {
	                GameObject root = menu.gameObject;
	                UIPanel panel = root.GetComponentInChildren<UIPanel>();
	                if (panel)
	                {
	                    root = panel.gameObject;
	                }
	
	                uiElement.transform.parent = root.transform;
	                // Reparenting keeps the world scale, so local scale is reset to one.
	                uiElement.transform.localScale = Vector3.one;
	
	                // Any UIAnchor then follows the camera that draws this layer.
	                Camera panelCam = NGUITools.FindCameraForLayer(uiElement.gameObject.layer);
	                if (panelCam)
	                {
	                    Camera cam = panelCam.GetComponent<Camera>();
	
	                    UIAnchor uiAnchor = uiElement.GetComponent<UIAnchor>();
	                    if (uiAnchor)
	                    {
	                        uiAnchor.uiCamera = cam;
	                    }
	                }
	            }
	            else
	            {
	                // A delay of zero destroys the object at the end of the frame.
	                GameObject.Destroy(uiElement.gameObject, 0f);
	            }
	        }
	    }
	
	    //@Note: Adding this method to the Extension could result in conflicts when UIBase became obsolete.
	    public static void AttachToMenu(this UIWidget uiElement, string menuName)
	    {
	        // This overload needs MenuManager.Instance to exist.
	        Menu menu = MenuManager.Instance.GetMenu(menuName);
	        if (menu)
	        {
	            GameObject root = menu.gameObject;
	            UIPanel panel = root.GetComponentInChildren<UIPanel>();
	            if (panel)
	            {
	                root = panel.gameObject;
	            }
	
	            uiElement.transform.parent = root.transform;
	            uiElement.transform.localScale = Vector3.one;
	
	            Camera panelCam = NGUITools.FindCameraForLayer(uiElement.gameObject.layer);
	            if (panelCam)
	            {
	                Camera cam = panelCam.GetComponent<Camera>();
	
	                UIAnchor uiAnchor = uiElement.GetComponent<UIAnchor>();
	                if (uiAnchor)
	                {
	                    uiAnchor.uiCamera = cam;
	                }
	            }
	        }
	        else
	        {
	            GameObject.Destroy(uiElement.gameObject, 0f);
	        }
	    }
	
	    /// <summary>
	    /// Does nothing when there is no main camera.
	    /// </summary>
	    public static void WorldToViewport(this UIBase uiElement, Vector3 worldPosition)
	    {
	        WorldToViewport(uiElement, worldPosition, Camera.main);
	    }
	
	    public static void WorldToViewport(this UIBase uiElement, Vector3 worldPosition, Camera camera)
	    {
	        if (!camera) return;
	
	        // Half the root's size in UI units. Height 720 on a 1280x720 screen gives 640 by 360.
	        float halfWidth = UIBase.Root.activeHeight * ((float)Screen.width / Screen.height) * 0.5f;
	        float halfHeight = UIBase.Root.activeHeight * 0.5f;
	
	        Vector3 viewportPoint = camera.WorldToViewportPoint(worldPosition);
	        // Maps viewport 0..1 to -1..1 around the centre: (0.75, 0.5) becomes (0.5, 0), which
	        // is (320, 0) above.
	        viewportPoint = viewportPoint * 2f - Vector3.one;
	
	        viewportPoint.z = 0;
	        viewportPoint.x *= halfWidth;
	        viewportPoint.y *= halfHeight;
	
	        // This is a local position, so it only matches the screen point when the parent sits
	        // at the root centre with unit scale.
	        uiElement.cachedTransform.localPosition = viewportPoint;
	    }
	}
}
