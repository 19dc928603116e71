/*
 * Gives the base thumbstick the screen position, bounds and alpha of an NGUI sprite, converting
 * through the camera that renders this layer. The bounds are cached in rect, computed in Awake and
 * again after each move, so GetStickPosition and GetStickRect return the last computed screen
 * values.
 */
using UnityEngine;

[AddComponentMenu("CYVATRA/UI/UIVirtualThumbstick")]
public sealed class UIVirtualThumbstick : VirtualThumbstick {
    public UISprite stickGfx;

    private Camera uiCamera;
    private Rect rect = new Rect();

    #region Event listeners
    private void Awake() {
        uiCamera = NGUITools.FindCameraForLayer(gameObject.layer).GetComponent<Camera>();

        rect = ComputeRect();
    }
    #endregion

    #region Overrides
    protected override void SetStickAlpha(float alpha) {
        if (stickGfx) stickGfx.color = new Color(stickGfx.color.r, stickGfx.color.g, stickGfx.color.b, alpha);
    }

    protected override Vector3 GetStickPosition() {
        return rect.center;
    }

    protected override void SetStickPosition(Vector2 position) {
        if (stickGfx) {
            stickGfx.cachedTransform.position = uiCamera.ScreenToWorldPoint(position);
            rect = ComputeRect();
        }
    }

    protected override Rect GetStickRect() {
        return rect;
    }
    #endregion Overrides

    /// <summary>
    /// The screen position is shifted by the pivot offset times the scale, and the scale is used as
    /// the size. Without stickGfx this returns an empty rect at the origin.
    /// </summary>
    private Rect ComputeRect() {
        if (stickGfx) {
            Vector2 curPos = stickGfx.cachedTransform.position;
            curPos = uiCamera.WorldToScreenPoint(curPos);
            curPos.x += stickGfx.pivotOffset.x * stickGfx.cachedTransform.localScale.x;
            curPos.y -= stickGfx.pivotOffset.y * stickGfx.cachedTransform.localScale.y;
            return new Rect(curPos.x, curPos.y, stickGfx.cachedTransform.localScale.x,
                stickGfx.cachedTransform.localScale.y);
        }
        return new Rect();
    }
}
