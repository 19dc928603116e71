/*
 * Keeps the GameObject's active state in step with a serialized visible flag. The setter applies a
 * change at once, and OnEnable reapplies the stored flag.
 */
using elbeRo.Legacy.NGUIExtensions.UI;
using UnityEngine;

[AddComponentMenu("CYVATRA/UI/UIVisibility")]
public class UIVisibility : UIBase {
    [SerializeField]
    private bool m_visible = true;

    #region Project settings
    public bool visible {
        get { return m_visible;}
        set {
            m_visible = value;
            NGUITools.SetActive(gameObject, value);
        }
    }
    #endregion Project settings

    #region Event listeners
    protected override void OnEnable() {
        base.OnEnable();

        NGUITools.SetActive(gameObject, visible);
    }
    #endregion Event listeners
}
