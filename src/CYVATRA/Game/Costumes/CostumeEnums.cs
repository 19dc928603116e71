/*
 * Two costume enums: equipment categories and the slots a costume piece can fill.
 */
namespace CYVATRA.Game.Costumes
{
    public enum EquipCategory
    {
        Hat = 0,
        Trail,
        Fun
    };

    public enum EquipSlotType
    {
        Hat = 0,
        Body,
        Fin,
        Neck,
        Glasses,
        Beard,
        Other,
        Horn
    }
}
