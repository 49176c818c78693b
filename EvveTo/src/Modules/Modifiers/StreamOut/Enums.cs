/*
 * Two-value mode enums for stream-out field and pyramid modifiers.
 */
namespace EvveTo.Modules.Modifiers.StreamOut
{
    //Enums
    #region Enums
    public enum eFieldMode
    {
        Triangle1,
        Triangle2
    }
    public enum ePyramidMode
    {
        Triangle1,
        Triangle2
    }
    #endregion
}
