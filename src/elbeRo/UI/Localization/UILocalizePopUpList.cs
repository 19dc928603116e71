/*
 * Localizes a UIPopupList on the same object. It shows the translation of the selected value in
 * the first UILabel found in the popup or its children. On click it translates the open list's
 * item labels by reading the popup's mLabelList field through reflection. Localize runs at Start,
 * on each later OnEnable, after each selection change through the onChange handler added in Start,
 * and from OnLocalize when the language has changed.
 */
using System.Collections.Generic;
using System.Reflection;
using elbeRo.Localization;
using elbeRo.General;
using UnityEngine;

namespace elbeRo.UI.Localization
{
    /// <summary>
    /// Localized NGUI popup-list.
    /// Localizes the list item values and sets the currently selected
    /// localized text to showing label. 
    /// </summary>
    [AddComponentMenu("elbeRo/UI/Localization/UILocalizePopUpList")]
    public class UILocalizePopUpList : CachedMonoBehaviour
    {
        bool started;
        string language;

        UIPopupList popUpList;

        protected override void Awake()
        {
            base.Awake();
            popUpList = GetComponent<UIPopupList>();
        }

        void Start()
        {
            started = true;
            Localize();

            if (popUpList)
            {
                // Registered once, in Start, so enabling the object again does not add a second
                // handler.
                EventDelegate.Add(popUpList.onChange, OnSelectionChange);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (started)
            {
                Localize();
            }
        }

        void OnClick()
        {
            // DeclaredOnly requires the field to be declared on the runtime type itself, not
            // inherited; the flags reach private fields too.
            List<UILabel> mLabelList = (List<UILabel>) popUpList.GetType().GetField("mLabelList", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(popUpList);
            // Labels are replaced only when there is exactly one per item, so label i always gets
            // item i.
            if (mLabelList != null && mLabelList.Count == popUpList.items.Count)
            {
                for (int i = 0; i < popUpList.items.Count; ++i)
                {
                    mLabelList[i].text = Localizer.Get(popUpList.items[i]);
                }
            }
        }

        // Update showing text after selecting different item
        void OnSelectionChange()
        {
            Localize();
        }

        public void Localize()
        {
            if (!popUpList)
            {
                popUpList = GetComponent<UIPopupList>();
            }

            if (popUpList)
            {
                // value is the untranslated item key; empty gives an empty label.
                string translation = (!string.IsNullOrEmpty(popUpList.value)) ? Localizer.Get(popUpList.value) : string.Empty;
                // GetComponentInChildren also checks the popup's own object before its children.
                popUpList.GetComponentInChildren<UILabel>().text = translation;
            }

            // Stores the language so OnLocalize refreshes only after a change.
            language = Localizer.CurrentLanguage;
        }

        void OnLocalize()
        {
            // only refresh if we are tracking the language
            if (!language.Equals(Localizer.CurrentLanguage))
            {
                Localize();
            }
        }
    }
}
