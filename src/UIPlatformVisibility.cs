/*
 * Shows or hides its GameObject by per-platform flags, applied on enable and again whenever a flag
 * property is set.
 */
using elbeRo.Legacy.NGUIExtensions.UI;
using UnityEngine;

public sealed class UIPlatformVisibility : UIBase {
    [SerializeField]
    private bool ios;

    [SerializeField]
    private bool androidAmazon;

    [SerializeField]
    private bool androidGoogleplay;

    #region Property

    public bool showOnIOS {
        get { return ios;}
        set {
            ios = value;
            SetPlatformEnable();
        }
    }

    public bool showOnAndroidAmazon {
        get { return androidAmazon;}
        set {
            androidAmazon = value;
            SetPlatformEnable();
        }
    }

    public bool showOnAndroidGoogleplay {
        get { return androidGoogleplay;}
        set {
            androidGoogleplay = value;
            SetPlatformEnable();
        }
    }
    #endregion

    #region Event Listener
    protected override void OnEnable() {
        base.OnEnable();
        SetPlatformEnable();
    }
    #endregion

    private void SetPlatformEnable() {
        // On an iOS player the ios flag decides and on Android androidGoogleplay decides. On any
        // other platform, the editor included, the active state is left unchanged.
        if (Application.platform == RuntimePlatform.IPhonePlayer) NGUITools.SetActive(gameObject, ios);
        else if (Application.platform == RuntimePlatform.Android)
            NGUITools.SetActive(gameObject, androidGoogleplay);
    }
}
