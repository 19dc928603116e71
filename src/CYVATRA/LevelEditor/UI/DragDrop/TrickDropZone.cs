/*
 * NGUI drag-and-drop container that carries an integer id, set in the inspector or through Id.
 */
namespace CYVATRA.LevelEditor.UI.DragDrop
{
  using UnityEngine;
  
  [AddComponentMenu("CYVATRA/LevelEditor/UI/DragDrop/Trick Drop Zone")]
  public sealed class TrickDropZone : UIDragDropContainer
  {
    [SerializeField]
    private int id = 0;

    public int Id { get { return id; } set { id = value; } }
  }
}
