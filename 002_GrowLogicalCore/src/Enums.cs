/*
 * Result codes returned by Field.Grow and Field.CaptureCell.
 */
namespace GrowLogicalCore
{
    public enum GrowResult
    {
        Grow, LostCell, Victory, GameOver, IncorrectCommand
    }

    public enum CaptureResult
    {
        Success, Failure
    }
}
