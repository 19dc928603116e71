using elbeRo.Legacy.NGUIExtensions.Base;
using CYVATRA.Shop.Packages.Unlockables;
using UnityEngine;

namespace CYVATRA.Level {
    /// <summary>
    ///     <para>
    ///         AbstractLevelData is an abstract implementation <c>ILevel</c> objets, this data is used to grab all data about
    ///         levels
    ///         this data is also used for store some profile variables, when developer creates their own levelData they must
    ///         inherit this object
    ///         <example>
    ///             Lets create an example of LevelData:
    ///             <br />
    ///             Level have some properties:
    ///             <br />
    ///             * title
    ///             <br />
    ///             * iconSprite
    ///             <br />
    ///             * backgroundSprite
    ///             <br />
    ///             other properties (These properties isn't required but recommed)
    ///             <br />
    ///             * hasStar
    ///             <br />
    ///             <br />
    ///             C# code:
    ///             <code>
    ///   [System.Serializable]
    ///   public sealed class MCLevelData : AbstractLevelData {
    ///     [SerializeField]
    ///     private string title;
    ///     [SerializeField]
    ///     private SerializedSprite iconSprite;
    ///     [SerializeField]
    ///     private SerializedSprite backgroundSprite;
    ///     [SerializeField]
    ///     private bool hasStar;
    /// 
    ///     public override string Title { get { return title; }}
    ///     public override SerializedSprite IconSprite { get { return iconSprite; }}
    ///     public override SerializedSprite BackgroundSprite { get { return backgroundSprite; }}
    ///     public bool HasStar { get { return hasStar; } }
    ///   }
    ///         </code>
    ///             That's all!:
    ///             <code>
    ///     public var title:String;
    ///     import elbeRo.Legacy.NGUIExtensions.Base.SerializedSprite;
    ///     public var iconSprite:SerializedSprite;
    ///     public var backgroundSprite:SerializedSprite;
    ///     import CYVATRA.Shop.Packages.Unlockables.AbstractUnlockables;
    ///     public class MCLevelData extends AbstractLevelData {
    ///       public function get Title():String { return title; }
    ///       public function get IconSprite():SerializedSprite { return iconSprite; }
    ///       public function get BackgroundSprite() { return backgroundSprite;};
    ///     }
    ///             </code>
    ///         </example>
    ///     </para>
    /// </summary>
    public abstract class AbstractLevelData : AbstractUnlockable, ILevel {
        /// <summary>
        /// -1 until set in the inspector. LevelDatabase finds levels by this id, and for a repeated
        /// id GetLevel returns the first match.
        /// </summary>
        [SerializeField]
        private int levelId = -1;

        #region Override properties
        public int LevelId { get { return levelId;}}
        /// <summary>
        /// An auto-property, which Unity does not serialize, so it is not kept with the asset.
        /// </summary>
        public virtual bool IsPendingUnlock { get; set; }
        /// <summary>
        /// Defaults that subclasses may override: every level can be unlocked, and none counts for
        /// the world index.
        /// </summary>
        public virtual bool CanBeUnlocked { get { return true; }}
        public virtual bool CountForWorldIndex { get { return false; }}
        /// <summary>
        /// Subclasses must supply the title and both sprites.
        /// </summary>
        public abstract string Title { get;}
        public abstract SerializedSprite IconSprite { get;}
        public abstract SerializedSprite BackgroundSprite { get;}
        #endregion Override properties
    }
}
