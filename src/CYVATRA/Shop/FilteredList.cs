/*
 * Asset holding a list of IdAsset items together with a list of type references. The inspector
 * limits those references to IdAsset subclasses, including abstract ones, and both lists are
 * exposed read-only.
 */
using System.Collections.Generic;
using elbeRo.Database;
using elbeRo.Singleton;
using TypeReferences;
using UnityEngine;
namespace CYVATRA.Shop
{
  public class FilteredList : ScriptableObject
  {
    [SerializeField, ClassExtends(typeof(IdAsset), AllowAbstract = true, Grouping = ClassGrouping.ByNamespace)]
    protected List<ClassTypeReference> filterTypes;

    [SerializeField]
    private List<IdAsset>              items;

    public List<IdAsset>               Items { get { return this.items; } }

    public List<ClassTypeReference>    FilterTypes { get { return this.filterTypes; } }
  }
}
