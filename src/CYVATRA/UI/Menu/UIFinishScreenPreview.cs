/*
 * Drives the preview stage of the finish screen: it picks whether the dolphin or one trainer
 * variant is shown for a costume, dresses the mapped trainers with an equipment record, and plays
 * a win or loss reaction. Initialize maps the costume type to a PreviewType. ShowPreview activates
 * the matching trainer and stores it as activeTrainer, which PlayHappy, PlaySad and the idle pose
 * then act on. With autoInit set, OnEnable previews the shop's try-out costume or else the current
 * costume. SetCostume does the same for a given costume and record, and also passes them to the
 * spawner.
 */
using System;
using System.Collections.Generic;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Legacy.NGUIExtensions.UI;
using CYVATRA.Game.Costumes;
using CYVATRA.Game.Dolphin;
using CYVATRA.Shop;
using CYVATRA.Show;
using UnityEngine;

namespace CYVATRA.UI.Menu
{
    public sealed class UIFinishScreenPreview : UIBase
    {
        /// <summary>
        /// Inspector pairing of a preview type with the trainer shown for it.
        /// </summary>
        [Serializable]
        public struct UITrainerMapping
        {
            public PreviewType type;
            public Trainer trainer;
        }

        /// <summary>
        /// Default shows the dolphin and each other value shows one trainer variant.
        /// </summary>
        public enum PreviewType
        {
            Default,
            Female,
            FemaleChristmas,
            Male,
            MaleChristmas
        }

        #region Unity Inspector Variables

        /// <summary>
        /// Searched by type in ShowPreview, where the first entry with a matching type is used.
        /// </summary>
        [VerifyContiguous]
        [VerifyNotNull]
        [SerializeField]
        private List<UITrainerMapping> trainerMapping;
        [VerifyNotNull]
        [SerializeField]
        private DolphinBend dolphin;
        [SerializeField]
        [VerifyNotNull]
        private DolphinSpawner spawner;

        #endregion

        #region Member Variables

        /// <summary>
        /// The trainer chosen by the last ShowPreview. It is null if no mapping had that type,
        /// because Find then returns a default entry.
        /// </summary>
        private Trainer activeTrainer;
        /// <summary>
        /// When false, OnEnable does nothing and SetCostume must be called to set up the preview.
        /// </summary>
        [SerializeField]
        private bool autoInit = true;

        #endregion

        #region Unity Methods
        /// <inheritdoc />
        protected override void OnEnable()
        {
            base.OnEnable();

            if (autoInit)
            {
                // A costume being tried out in the shop takes precedence over the equipped one.
                var costume = ShopManager.CurrentTryOutCostume ?? CostumeManager.CurrentCostume;
                // Equipment is applied before Initialize, so the trainer that is activated there
                // is already dressed.
                SetTrainerEquip(LocalPlayer.CurrentPlayerData.CurrentEquip);
                this.Initialize(costume);
            }
        }

        #endregion

        public void SetCostume(CostumeItem costume, EquipRecord equipRecord)
        {
            if (this.spawner)
            {
                // The spawner gets the costume id and the record, while the trainers get only the
                // record.
                this.spawner.SetCostume(costume.CostumeId, equipRecord);
            }

            SetTrainerEquip(equipRecord);
            this.Initialize(costume);
        }

        public void PlayFinishAnimation(bool win)
        {
            if (win)
            {
                PlayHappy();
            }
            else
            {
                PlaySad();
            }
        }

        public void PlaySad()
        {
            // Skipped when ShowPreview found no trainer for the current type.
            if (this.activeTrainer)
            {
                this.activeTrainer.PlayAnimation(TrainerAnimation.Sad);
            }

            // The dolphin is told to fail even when its object was deactivated for a trainer
            // preview.
            this.dolphin.Fail();

            if (this.spawner && this.spawner.CostumeInstance)
            {
                // Both outcomes turn off the spawned costume's collider. This expects the costume
                // instance to carry a Collider.
                this.spawner.CostumeInstance.GetComponent<Collider>().enabled = false;
            }
        }

        public void PlayHappy()
        {
            if (this.activeTrainer)
            {
                this.activeTrainer.PlayAnimation(TrainerAnimation.Happy);
            }

            this.dolphin.Nod();

            if (this.spawner && this.spawner.CostumeInstance)
            {
                this.spawner.CostumeInstance.GetComponent<Collider>().enabled = false;
            }
        }

        private void Initialize(CostumeItem costume)
        {
            // Outfit and Animal share the dolphin preview, while trainer costumes pick their
            // Christmas variant from IsChristmasCostume. Any other type leaves the previous
            // activeTrainer and visibility as they were.
            switch (costume.Type)
            {
                case CostumeType.Outfit:
                case CostumeType.Animal:
                    ShowPreview(PreviewType.Default);
                    break;
                case CostumeType.TrainerFemale:
                    ShowPreview(costume.IsChristmasCostume ? PreviewType.FemaleChristmas : PreviewType.Female);
                    break;
                case CostumeType.TrainerMale:
                    ShowPreview(costume.IsChristmasCostume ? PreviewType.MaleChristmas : PreviewType.Male);
                    break;
            }

            // Idle2 is played after each switch to a new preview.
            if (this.activeTrainer)
            {
                this.activeTrainer.PlayAnimation(TrainerAnimation.Idle2);
            }
        }

        private void SetTrainerEquip(EquipRecord equipRecord)
        {
            for (var index = 0; index < trainerMapping.Count; index++)
            {
                // Every mapped trainer is dressed, not only the active one, so all of them carry
                // the same equipment record.
                var equip = trainerMapping[index].trainer.gameObject.GetComponent<CostumeEquip>();
                // Trainers without a CostumeEquip component are skipped.
                if (equip)
                {
                    equip.InitializeEquip(equipRecord);
                }
            }
        }

        private void ShowPreview(PreviewType type)
        {
            // The dolphin is visible only for Default; e.g. Female hides it and shows the Female
            // trainer instead.
            dolphin.cachedGameObject.SetActive(type == PreviewType.Default);

            activeTrainer = trainerMapping.Find(t => t.type == type).trainer;

            for (var i = 0; i < this.trainerMapping.Count; i++)
            {
                var trainer = this.trainerMapping[i];
                // Only trainers whose type matches the requested one stay active.
                trainer.trainer.gameObject.SetActive(this.trainerMapping[i].type == type);
            }
        }
    }
}
