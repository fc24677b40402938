/*
 * Holds one grid square's food amount and captured flag. Food is drawn from RandomProvider when
 * the cell is built and on every Refresh, and a new cell starts free. Save and Load copy both
 * values through CellState.
 */
namespace GrowLogicalCore
{
    public class Cell
    {
        public int food { get; internal set; }
        public bool captured { get; internal set; }

        public Cell()
        {
            Refresh();
            Free();
        }

        public void Refresh()
        {
            food = RandomProvider.Instance.Next(1, 6);
        }

        public void Capture()
        {
            captured = true;
        }

        public void Free()
        {
            captured = false;
        }

        public void SetFood(int value)
        {
            food = value;
        }

        public CellState Save()
        {
            return new CellState(food, captured);
        }

        public void Load(CellState cellState)
        {
            food = cellState.food;
            captured = cellState.captured;
        }
    }

    /// <summary>
    /// Plain snapshot of a Cell, held inside FieldState so a whole grid can be stored and restored.
    /// </summary>
    public class CellState
    {
        public int food;
        public bool captured;

        public CellState(int food, bool captured)
        {
            this.food = food;
            this.captured = captured;
        }
    }
}
