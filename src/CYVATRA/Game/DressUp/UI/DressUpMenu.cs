/*
 * Runs the costume dress-up screen. The player previews accessories on a dolphin model by
 * category, puts them on or takes them off, unlocks locked ones with coins, an in-app purchase or
 * a rewarded video, and shares a screenshot. Enabling the menu respawns the preview with the
 * current costume and builds the Hat grid. Each click sets CurrentSelection, which moves the
 * cursor and refreshes the unlock panel, then changes the preview equipment and calls UpdateData
 * to redraw the polaroid, the grid's equipped flags and the unlock panel. The shared state is the
 * items list, currentCategory, selectedItem and the cached previewEquip; OnDisable removes the
 * purchase and network listeners that OnEnable adds.
 */
using elbeRo.Extensions;
using elbeRo.Legacy.NGUIExtensions.Extension;

using elbeRo.Singleton;
using elbeRo.UI.Transition;
using elbeRo.AssetVerifier.Attributes;

using CYVATRA.Game.Costumes;

using CYVATRA.Platform.IAP;
using CYVATRA.Shop;

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using UnityEngine;
using CYVATRA.Game.Dolphin;
using elbeRo.EventSystems;
using elbeRo.EventSystems.Events;
using elbeRo.Pooling;
using CYVATRA.UI.Dialogues;
using CYVATRA.UI;
using CYVATRA.Ads;
using elbeRo.UI.Window;
using CYVATRA.UI.Menu;

namespace CYVATRA.Game.DressUp.UI
{
    public class DressUpMenu : UIMDSMenu
    {
        [HeaderAttribute("Buttons")]
        [SerializeField, VerifyNotNull]
        GameObject backButton;

        [SerializeField, VerifyNotNull]
        GameObject addCoinsButton;

        [SerializeField, VerifyNotNull]
        GameObject noneButton;

        /// <summary>
        /// The click handler finds a tab by the object that was clicked, so each tab needs its own
        /// button object.
        /// </summary>
        [SerializeField, VerifyNotNull]
        CategoryButton[] categoryTabs;

        /// <summary>
        /// Tints the active tab's icon; every other tab's icon is reset to white in
        /// MarkSelectedCategory.
        /// </summary>
        [SerializeField]
        Color tabSelectedColor;

        [HeaderAttribute("Share Outfit")]
        [SerializeField, VerifyNotNull]
        GameObject polaroid;

        [SerializeField, VerifyNotNull]
        UISprite polaroidOutfit;

        [SerializeField, VerifyNotNull]
        GameObject shareOutfitButton;

        /// <summary>
        /// Tweened in while the menu tweens out, so the logo is visible in the captured frame and
        /// the menu is not.
        /// </summary>
        [SerializeField]
        AbstractTransition screenshotLogoTween;

        [SerializeField]
        GameObject previewLabel;

        [HeaderAttribute("Dress Up")]
        [SerializeField, VerifyNotNull]
        UIWidgetContainer grid;

        [SerializeField, VerifyNotNull]
        UIScrollView scrollView;

        /// <summary>
        /// A template kept in the scene: OnEnable deactivates it and SpawnItems activates each
        /// clone it makes.
        /// </summary>
        [SerializeField, VerifyNotNull]
        GameObject gridItemPrefab;

        /// <summary>
        /// Placed over the selected grid cell, or over the none button when no cell shows the
        /// selection.
        /// </summary>
        [SerializeField, VerifyNotNull]
        GameObject selectionCursor;

        [SerializeField, VerifyNotNull]
        DolphinSpawner dolphinPreview;

        [SerializeField, VerifyNotNull]
        Animator dolphinAnimator;

        [HeaderAttribute("Unlocking Data")]
        [SerializeField, VerifyNotNull]
        GameObject buyButton;

        [SerializeField, VerifyNotNull]
        UILabel buyButtonLabel;

        [SerializeField, VerifyNotNull]
        UILabel coinPriceLabel;

        [SerializeField, VerifyNotNull]
        UILabel iapPriceLabel;

        [SerializeField, VerifyNotNull]
        UILabel videoUnlockLabel;

        [SerializeField, VerifyNotNull]
        GameObject unlockContainer;

        /// <summary>
        /// Passed straight to the JPG encoder when a screenshot is saved.
        /// </summary>
        [Range(1, 100)]
        [SerializeField]
        int screenshotQuality = 100;

        [HeaderAttribute("Effects")]
        [SerializeField]
        GameObject changeItemTrailEffect;
        [SerializeField]
        GameObject purchaseSuccessfulFX;
        [SerializeField]
        elbeRo.Audio.AudioObject purchaseSuccessfulSFX;

        /// <summary>
        /// Rebuilt from the grid's children on every UpdateGridItems, so lookups by CurrentItem see
        /// the cells of the current category.
        /// </summary>
        List<UIDressUpItem> items = new List<UIDressUpItem>();

        EquipCategory currentCategory;

        DressUpItem selectedItem;

        int swimHash;

        int screenShotPoseHash;

        int previewPoseHash;

        /// <summary>
        /// Cache behind PreviewEquip; OnEnable sets it again because SetCostume may replace the
        /// costume instance.
        /// </summary>
        CostumeEquip previewEquip;

        /// <summary>
        /// True from the share click until the menu has tweened back in; the back button does
        /// nothing while it is set.
        /// </summary>
        bool screenshotMode;

        CostumeEquip PreviewEquip
        {
            get
            {
                // Looked up only while the cache is empty and the spawner has a costume instance;
                // before that the property returns null.
                if (previewEquip == null && dolphinPreview && dolphinPreview.CostumeInstance)
                {
                    previewEquip = dolphinPreview.CostumeInstance.GetComponent<CostumeEquip>();
                }

                return previewEquip;
            }
        }

        DressUpItem CurrentSelection
        {
            get
            {
                return selectedItem;
            }

            set
            {
                selectedItem = value;

                // Matched by reference. When no cell shows the value, for example after the none
                // button sets it to null, the cursor moves onto the none button.
                UIDressUpItem gridItem = items.FindFirstOrDefault(i => i.CurrentItem == value);

                // marks the bg
                if (gridItem)
                {
                    selectionCursor.transform.position = gridItem.transform.position;
                }

                // marks the none button
                else
                {
                    selectionCursor.transform.position = noneButton.transform.position;
                }

                // The price panel depends on the selection, so it is refreshed on every
                // assignment.
                UpdateUnlockData();
            }
        }

        protected override void Awake()
        {
            base.Awake();

            for (int i = 0; i < categoryTabs.Length; i++)
            {
                // Every tab shares one handler, which works out the category from the clicked
                // object.
                UIEventListener.Get(categoryTabs[i].button).onClick = HandleCategoryButtonClickEvent;
            }

            UIEventListener.Get(shareOutfitButton).onClick = HandleShareOutfitButtonClickEvent;
            UIEventListener.Get(backButton).onClick = HandleBackButtonClickEvent;
            UIEventListener.Get(noneButton).onClick = HandleNoneButtonClicked;
            UIEventListener.Get(buyButton).onClick = HandleBuyButtonClickEvent;
            UIEventListener.Get(addCoinsButton).onClick = HandleMoreCoinsButtonClickEvent;

            // The Animator parameter names are hashed once here; later SetBool and SetTrigger
            // calls pass the ints.
            swimHash = Animator.StringToHash("Swim");
            previewPoseHash = Animator.StringToHash("PreviewPose");
            screenShotPoseHash = Animator.StringToHash("ScreenshotPose");
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // Records that the dress-up screen has been seen.
            DressUp.DressUpViewed = true;
            screenshotMode = false;

            // The preview is respawned on each enable, and the cache is read straight away so it
            // points at the new instance.
            dolphinPreview.SetCostume(CostumeManager.CurrentCostume.CostumeId);
            previewEquip = dolphinPreview.CostumeInstance.GetComponent<CostumeEquip>();

            NGUITools.SetActive(gridItemPrefab, false);

            dolphinAnimator.SetBool(swimHash, false);

            // init forces a rebuild even when currentCategory already equals Hat from an earlier
            // visit.
            SwitchCategory(EquipCategory.Hat, true);
            UpdateData();

            // Paired with the removals in OnDisable, so the handlers only run while the menu is
            // enabled.
            IAPManager.Instance.OnPurchaseFinished += HandlePurchaseFinishedEvent;
            EventSystem.Instance.AddListener<elbeRo.EventSystems.Events.NetworkReachabilityEvent>(HandleNetworkReachabilityEvent);
        }

        void OnDisable()
        {
            IAPManager.Instance.OnPurchaseFinished -= HandlePurchaseFinishedEvent;
            EventSystem.Instance.RemoveListener<NetworkReachabilityEvent>(HandleNetworkReachabilityEvent);
        }

        /// <summary>
        /// The polaroid always shows the current costume's image, not the preview's equipment.
        /// </summary>
        public void UpdateData()
        {
            UpdatePolaroid(CostumeManager.CurrentCostume);
            UpdateGridItems();
            UpdateUnlockData();
        }

        void UpdateGridItems()
        {
            // Each cell's equipped flag is recomputed against the preview, so the grid follows
            // every equip or remove.
            items = grid.GetComponentsInChildren<UIDressUpItem>().ToList();

            for (int i = 0; i < items.Count; i++)
            {
                items[i].UpdateData(PreviewEquip.IsItemEquipped(items[i].CurrentItem));
            }
        }

        void MarkSelectedCategory()
        {
            for (int i = 0; i < categoryTabs.Length; i++)
            {
                CategoryButton c = categoryTabs[i];
                bool selected = c.category == currentCategory;

                NGUITools.SetActive(c.selectedBackground, selected);
                NGUITools.SetActive(c.inactiveBackground, !selected);

                c.iconSprite.color = selected ? tabSelectedColor : Color.white;
            }
        }

        /// <summary>
        /// Does nothing when the tab is already selected, unless init is set.
        /// </summary>
        void SwitchCategory(EquipCategory category, bool init = false)
        {
            if (currentCategory != category || init)
            {
                // Respawns the items equipped on the preview before the tab marks and grid are
                // rebuilt.
                PreviewEquip.SpawnAllEquippedItems();
                currentCategory = category;
                MarkSelectedCategory();
                SpawnItems(category);
                UpdateData();
            }
        }

        void SpawnItems(EquipCategory category)
        {
            // Removes the previous category's cells before the new ones are instantiated.
            grid.ClearItems<UIDressUpItem>(false);
            List<DressUpItem> availableItems = DressUp.GetOrderedCategoryItems(category);

            if (availableItems.Count > 0)
            {
                for (int i = 0; i < availableItems.Count; i++)
                {
                    DressUpItem currentItem = availableItems[i];

                    // Null or unavailable entries get no cell, so the grid can have fewer cells
                    // than the list has entries.
                    if (currentItem && currentItem.IsAvailable)
                    {
                        GameObject gridItemView = Instantiate(gridItemPrefab, grid.transform);

                        gridItemView.SetActive(true);
                        gridItemView.transform.localScale = Vector3.one;

                        UIDressUpItem gridItem = gridItemView.GetComponent<UIDressUpItem>();

                        gridItem.UpdateData(currentItem, PreviewEquip.IsItemEquipped(currentItem));
                        UIEventListener.Get(gridItemView).onClick = HandleItemClickEvent;
                    }
                }

                // The layout and scroll are reset only after all cells exist, so a new category
                // always starts at the first cell.
                grid.Reposition();
                scrollView.ResetPosition();

                // Selects the first equipped item in this category that is a DressUpItem. If none
                // is, for example only a plain EquipableItem is equipped, the selection becomes
                // null and the cursor sits on the none button.
                CurrentSelection = PreviewEquip.GetEquippedItems(currentCategory).FindFirstOrDefault<EquipableItem>(i => i is DressUpItem) as DressUpItem;
            }
            else
            {
                // An empty category leaves nothing selected.
                CurrentSelection = null;
            }
        }

        void RemoveSelectedItem()
        {
            if (CurrentSelection)
            {
                // Clears whatever occupies the selected item's slot, then redraws.
                PreviewEquip.RemoveItem(CurrentSelection.ItemSlot,true);
                UpdateData();
            }
        }

        void EquipCurrentItem()
        {
            //カレントカテゴリから、
            //装備してるアイテムを取り除く。

            if (CurrentSelection)
            {
                // The slot is emptied first, so the new item replaces the old one rather than
                // stacking with it.
                PreviewEquip.RemoveItem(CurrentSelection.ItemSlot, false);
                // Items of the open tab are equipped even when locked, which lets the player
                // preview them; IsUnlocked is passed along to EquipItem.
                if (CurrentSelection.Category == currentCategory || CurrentSelection.IsUnlocked)
                {
                    DressUpItem newItem = CurrentSelection;
                    // newItem is captured here, so the delayed equip uses the item clicked now
                    // even if the selection changes during the tween.
                    UIDressUpItem gridItem = items.FindFirstOrDefault(i => i.CurrentItem.Id == newItem.Id);

                    // The equip, the swim animation and the redraw run only when the trail tween
                    // finishes, about half a second later.
                    ShowTrailEffect(gridItem.cachedTransform, () =>
                    {
                        PreviewEquip.EquipItem(newItem, newItem.IsUnlocked);
                        dolphinAnimator.SetBool(swimHash, true);
                        UpdateData();
                    });
                }
            }
            else
            {
                // With nothing selected, only the Trail tab reacts: it puts the costume's default
                // trail back on.
                if (currentCategory == EquipCategory.Trail)
                {
                    EquipableItem trail = CostumeManager.CurrentCostume.DefaultTrail;
                    PreviewEquip.EquipItem(trail, true);
                    UpdateData();
                }
            }
        }

        void UpdateUnlockData()
        {
            // The unlock panel shows only for a selected item that is still locked.
            bool showData = CurrentSelection && !CurrentSelection.IsUnlocked;
            NGUITools.SetActive(unlockContainer, showData);

            if (showData)
            {
                // The coin price shows for coin items, and for video items while offline because
                // the buy button then falls back to coins. Example: a video item offline shows the
                // coin price and the buy label and hides the video label; the same item online
                // shows only the video label.
                bool showCoinPrice = (CurrentSelection.UnlockedByCoins || (CurrentSelection.UnlockedByVideo && Application.internetReachability == NetworkReachability.NotReachable));
                NGUITools.SetActive(buyButton, true);
                NGUITools.SetActive(coinPriceLabel.gameObject, showCoinPrice);
                NGUITools.SetActive(iapPriceLabel.gameObject, CurrentSelection.UnlockedByIAP);
                NGUITools.SetActive(videoUnlockLabel.gameObject, CurrentSelection.UnlockedByVideo && (Application.internetReachability != NetworkReachability.NotReachable));
                NGUITools.SetActive(buyButtonLabel.gameObject, (!CurrentSelection.UnlockedByVideo || Application.internetReachability == NetworkReachability.NotReachable));
                coinPriceLabel.text = CurrentSelection.CoinPrice.ToString("n0");

                // The IAP label stays empty when the item has no IAP entry or the store is not
                // connected.
                string iapPrice = string.Empty;

                if (CurrentSelection.IapItem && IAPManager.Instance.IsConnected)
                {
                    IAPManager.Instance.GetPrice(CurrentSelection.IapItem.Sku, out iapPrice);
                }

                iapPriceLabel.text = iapPrice;
            }
        }

        void TryBuyItemWithCoins()
        {
            // A failed coin purchase sends the player to the coin shop instead.
            if (CurrentSelection.BuyWithCoins())
            {
                PurchaseSuccessful();
            }
            else
            {
                OpenMoreCoinsMenu();
            }
        }

        void OpenMoreCoinsMenu()
        {
            // The coin menu opens behind a camera fade and does not deactivate this menu, so the
            // player can return to it.
            CameraFade.FadeIn(() =>
            {
                MenuManager.Instance.ActivateMenu(UIPurchaseCreditsButtonOffer.GetMoreCoinsMenu(), null, MenuDeactivationType.None);
                CameraFade.FadeOut();
            });
        }

        Vector3 GetTrailEffectTargetScreenPosition()
        {
            // The dolphin's position is taken through the UI camera's viewport and back to get the
            // point the trail flies to.
            Vector3 center = UICamera.currentCamera.WorldToViewportPoint(dolphinPreview.cachedTransform.position);
            return UICamera.currentCamera.ViewportToWorldPoint(center);
        }

        void ShowTrailEffect(Transform from, System.Action onCompleted)
        {
            Vector3 end = GetTrailEffectTargetScreenPosition();
            // The trail starts at the clicked cell and is parented under this menu.
            GameObject trailInstance = Instantiate(changeItemTrailEffect, from.position, changeItemTrailEffect.transform.rotation, cachedTransform);

            // A 0.5 second move to the dolphin; when it ends, emission stops on the trail and its
            // child systems, then the callback runs.
            Go.to(trailInstance.transform, 0.5f, new GoTweenConfig().position(end)
            .onComplete(goTween =>
            {
                ParticleSystem ps = trailInstance.GetComponent<ParticleSystem>();
                ps.Stop(true);

                if (onCompleted != null)
                {
                    onCompleted();
                }

            })
            );
        }

        void PurchaseSuccessful()
        {
            // Puts the newly unlocked item on the preview, then plays the success effect on its
            // grid cell.
            EquipCurrentItem();

            // Matched by reference against the current selection, the item just bought or
            // unlocked.
            UIDressUpItem gridItem = items.FindFirstOrDefault(i => i.CurrentItem == CurrentSelection);

            Instantiate(purchaseSuccessfulFX, gridItem.cachedTransform.position, purchaseSuccessfulFX.transform.rotation, gridItem.cachedTransform);
            elbeRo.Audio.AudioManager.Play(purchaseSuccessfulSFX, null);
        }

        /// <summary>
        /// Serializable, so each tab's category and visuals are filled in the inspector.
        /// </summary>
        [System.Serializable]
        struct CategoryButton
        {
            public EquipCategory category;
            public GameObject button;
            public UISprite iconSprite;
            public GameObject selectedBackground;
            public GameObject inactiveBackground;
        }

        void UnlockByVideo()
        {
            // Captured so the video result applies to the item selected at click time, even if the
            // player selects something else while it plays.
            DressUpItem rewardItem = CurrentSelection;

            // The rewarded video starts only after the parental gate is passed.
            UIParentalGate.Instance.ShowIOS("UnlockDressUpItem", false, null, null, () =>
            {
                Action<bool> onVideoCompleted = (success) =>
                {
                    if (success)
                    {
                        Debug.Log("[DressUp] video unlock successful: " + rewardItem.name);

                        rewardItem.Unlock();

                        // The unlock happens even if the menu has closed, but the effects run only
                        // while it is still active.
                        if (this.isActiveAndEnabled)
                        {
                            PurchaseSuccessful();
                        }
                    }
                    else
                    {
                        Debug.LogWarning("cancelled video or item not unlockable by video: " + rewardItem.name);
                    }
                };

                AdsManager.ShowRewardedVideo(onVideoCompleted, AdLocation.General, false, new Dictionary<string, object>()
                    {
                        { "location", "Dress Up Item" }
                    });
            });
        }

        void UpdatePolaroid(CostumeItem costume)
        {
            if (polaroidOutfit != null)
            {
                polaroidOutfit.ApplySerializedSprite(costume.PreviewImage, false, true);

                polaroidOutfit.transform.localPosition = costume.PolaroidOffset;
            }
        }

        void HandleShareOutfitButtonClickEvent(GameObject go)
        {
            // Set first so the back button is ignored for the whole capture sequence.
            screenshotMode = true;

            // A timestamped .jpg name under the persistent data path, so each capture gets its own
            // file.
            string savedTime = DateTime.Now.ToString("yyyy_MM_dd_HHmmss");
            string imageName = string.Format("{0}_{1}.jpg", "my_dolphin_show", savedTime); // "my_dolphin_show_2018_01_26_142817"

            string fullFilePath = Path.Combine(Application.persistentDataPath, imageName);

            NGUITools.SetActive(previewLabel, false);
            // Order: hide the label, play the screenshot pose, show the logo, tween the menu out;
            // capture once it is gone; after 0.5 seconds restore the pose, hide the logo and tween
            // the menu back in.
            dolphinAnimator.SetTrigger(screenShotPoseHash);

            screenshotLogoTween.TweenIn();
            this.TweenOut(() =>
            {
                Debug.Log("Created screenshot at: " + fullFilePath);

                // The capture is taken inside the tween-out callback, so the menu is already
                // hidden when the frame is rendered.
                TakeScreenshot(fullFilePath);

                elbeRo.General.Coroutine.Create(SaveScreenShot(fullFilePath, imageName), true);

                elbeRo.General.Coroutine.WaitForSeconds(0.5f, () =>
                {
                    dolphinAnimator.SetTrigger(previewPoseHash);
                    screenshotLogoTween.TweenOut();

                    this.TweenIn(() =>
                    {
                        screenshotMode = false;
                        NGUITools.SetActive(previewLabel, true);
                    });
                });
            });
        }

        void TakeScreenshot(string savePath)
        {
            // Captures at the full screen resolution.
            int width = Screen.width;
            int height = Screen.height;

            Rect rect = new Rect(0, 0, width, height);

            // The main camera renders into this texture with a 24-bit depth buffer, and the result
            // is read into an RGB24 texture.
            RenderTexture rt = new RenderTexture(width, height, 24);
            Texture2D screenShot = new Texture2D(width, height, TextureFormat.RGB24, false);

            Camera cam = UICamera.mainCamera;

            cam.targetTexture = rt;
            cam.Render();

            // ReadPixels reads from RenderTexture.active, so the texture is made active first.
            // Clearing both afterwards returns the camera to normal screen rendering.
            RenderTexture.active = rt;
            screenShot.ReadPixels(rect, 0, 0);
            cam.targetTexture = null;
            RenderTexture.active = null;

            // Encoded and written to disk at once, inside this call.
            byte[] bytes = screenShot.EncodeToJPG(screenshotQuality);

            File.WriteAllBytes(savePath, bytes);

            Destroy(rt);
            rt = null;
            screenShot = null;
        }

        /// <summary>
        /// Polls for the file every 0.1 seconds until timeLimit runs out; the default of 10 gives
        /// about 100 checks.
        /// </summary>
        IEnumerator SaveScreenShot(string path, string fileName, float timeLimit = 10)
        {
            //wait for the screenshot to be created
            for (float timer = 0; timer < timeLimit; timer += 0.1f)
            {
                if (File.Exists(path)) break;
                yield return new WaitForSeconds(0.1f);
            }

            if (File.Exists(path))
            {
                // this kicks off the process to save it to the gallery if not already and create the URI to it
                Prime31.EtceteraAndroid.saveImageToGallery(path, fileName);

                Debug.Log("Published screenshot to gallery: " + path);

            }
            else
            {
                Debug.LogWarning("could not publish screenshot to gallery: " + path);
            }
        }

        void HandlePurchaseFinishedEvent(bool success, string sku, bool restored)
        {
            // The purchase event is global, so only a success whose SKU matches the current
            // selection's IAP item counts; the restored flag is ignored.
            if (success && CurrentSelection && CurrentSelection.IapItem && sku == CurrentSelection.IapItem.Sku)
            {
                PurchaseSuccessful();
            }
        }

        void HandleMoreCoinsButtonClickEvent(GameObject go)
        {
            OpenMoreCoinsMenu();
        }

        void HandleNetworkReachabilityEvent(NetworkReachabilityEvent ev)
        {
            // The video and coin labels depend on reachability, so a network change redraws them.
            UpdateData();
        }

        void HandleBackButtonClickEvent(GameObject go)
        {
            if (!screenshotMode)
            {
                CameraFade.FadeIn();

                Menu shopMenu = MenuManager.Instance.GetMenu("Shop");

                // If the shop is already active, this menu is deactivated and the shop is
                // activated again; otherwise the shop is opened by name and this menu is
                // deactivated.
                if (shopMenu && shopMenu.IsActive)
                {
                    MenuManager.Instance.DeactivateMenu(this, () =>
                    {
                        MenuManager.Instance.ActivateMenu(shopMenu, null, MenuDeactivationType.None);
                        CameraFade.FadeOut();
                    });
                }
                else
                {
                    MenuManager.Instance.ActivateMenu("Shop", () =>
                    {
                        CameraFade.FadeOut();
                    }, MenuDeactivationType.Deactivate);
                }
            }
        }

        protected override void HandleNavigateBack(Menu previousMenu)
        {
            // The system back action goes through the back button's click, so the screenshot guard
            // applies to it too.
            backButton.SendMessage("OnClick");
        }

        void HandleCategoryButtonClickEvent(GameObject button)
        {
            CategoryButton c = categoryTabs.FindFirstOrDefault(i => i.button == button);
            SwitchCategory(c.category);
        }

        void HandleItemClickEvent(GameObject item)
        {
            // A click selects the item and toggles it: an equipped item is removed, anything else
            // is equipped.
            CurrentSelection = item.GetComponent<UIDressUpItem>().CurrentItem;

            if (PreviewEquip.IsItemEquipped(CurrentSelection))
            {
                RemoveSelectedItem();
            }
            else
            {
                EquipCurrentItem();
            }
        }

        void HandleNoneButtonClicked(GameObject go)
        {
            // Empties every slot that belongs to the open category, not just the selected item's
            // slot, then clears the selection.
            var categorySlots = CostumeEquip.GetCategorySlotTypes(currentCategory);

            for (int i = 0; i < categorySlots.Count; i++)
            {
                PreviewEquip.RemoveItem(categorySlots[i],true);
                //カテゴリーのアイテムをはずす
            }

            CurrentSelection = null;
            UpdateData();
        }

        void HandleBuyButtonClickEvent(GameObject button)
        {
            if (CurrentSelection)
            {
                // The checks run in order: IAP, then coins, then video. A video item falls back to
                // coins while offline, which matches the labels set in UpdateUnlockData.
                if (CurrentSelection.UnlockedByIAP)
                {
                    IAPManager.Instance.PurchaseItemParentalGate(CurrentSelection.IapItem.Sku);
                }
                else if (CurrentSelection.UnlockedByCoins)
                {
                    TryBuyItemWithCoins();
                }
                else if (CurrentSelection.UnlockedByVideo)
                {
                    if (Application.internetReachability == NetworkReachability.NotReachable)
                    {
                        TryBuyItemWithCoins();
                    }
                    else
                    {
                        UnlockByVideo();
                    }
                }
            }
        }
    }
}
