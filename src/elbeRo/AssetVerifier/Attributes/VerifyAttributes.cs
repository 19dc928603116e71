using UnityEngine;

namespace elbeRo.AssetVerifier.Attributes
{
    /// <summary>
    /// Markers read by the editor's asset verifier; they change nothing at runtime.
    /// </summary>
    public sealed class VerifyNotNullAttribute : PropertyAttribute { }

    public sealed class VerifyNotEmptyAttribute : PropertyAttribute { }

    public sealed class VerifyNotNullOrEmptyAttribute : PropertyAttribute { }

    public sealed class VerifyContiguousAttribute : PropertyAttribute { }

    public sealed class VerifyLocalizationAvailableAttribute : PropertyAttribute { }
}
