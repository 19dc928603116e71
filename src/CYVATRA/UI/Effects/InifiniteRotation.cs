/*
 * Spins the object continuously, rotating by rotationSpeed degrees per second around each axis.
 */
namespace CYVATRA.UI.Effects
{
    using elbeRo.General;
    using UnityEngine;

    public class InifiniteRotation : CachedMonoBehaviour
    {
        [SerializeField]
        private Vector3 rotationSpeed;

        private void Update()
        {
            cachedTransform.Rotate(rotationSpeed * Time.deltaTime);
        }
    }
}
