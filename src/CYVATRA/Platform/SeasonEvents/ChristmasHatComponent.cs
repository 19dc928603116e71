/*
 * Season event component holding a hat prefab that must be assigned, plus an attach node name that
 * defaults to Attach_Hat.
 */
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Attributes;
using elbeRo.Extensions;
using UnityEngine;

namespace CYVATRA.Platform.SeasonEvents
{
    [AddComponentMenu("Christmas Hat")]
    public sealed class ChristmasHatComponent : AbstractSeasonEventComponent
    {
        [SerializeField, VerifyNotNull]
        private GameObject santaHat;

        [SerializeField]
        private string attachNodeName = "Attach_Hat";

        public override void OnSpecialBehaviour()
        {
        }
    }
}
