/*
 * Five comparison outcomes, ranging from Equal and Maybe to Conflict and Unequal.
 */
namespace BelnoLin {
    public enum EnumItemBaseCompareResult {
        Equal,
        Conflict,
        Maybe,
        Unequal,
        EqualWithInconsistentData
    }
}
