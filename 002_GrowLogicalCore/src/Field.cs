/*
 * Runs a grid game in shared static state. Initialize builds cells with random food and captures
 * the centre one; each Grow then captures the cell in target if it is free and touches a captured
 * cell. After a capture, the mean food of captured cells must reach requiredFoodValue. While it
 * falls short, the most surrounded captured cell is freed and free cells get new food. Save and
 * Load copy the grid and counters through FieldState, and Initialize or Load must run first
 * because cells starts null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GrowLogicalCore
{
    public static class Field
    {
        public static int width { get; internal set; }
        public static int height { get; internal set; }
        public static Cell[,] cells { get; internal set; }
        public static int capturedCellsCount { get; internal set; }
        public static float averageFoodValue { get; internal set; }
        public static int turnsCount { get; internal set; }
        public static int regenerationsCount { get; internal set; }

        /// <summary>
        /// Cell that the next Grow tries to capture; callers set it before calling Grow.
        /// </summary>
        public static Coordinates target = new Coordinates();

        /// <summary>
        /// Threshold for averageFoodValue. Grow keeps freeing cells while the mean is below it, so
        /// a mean of exactly 4 is enough.
        /// </summary>
        public const float requiredFoodValue = 4.0f;

        public delegate void FieldEvent(GrowResult growResult);
        /// <summary>
        /// Raised at the end of each Grow whose capture succeeded, carrying the same result that
        /// Grow returns.
        /// </summary>
        public static event FieldEvent Grown;

        public static void Initialize(int newWidth, int newHeight)
        {
            width = newWidth;
            height = newHeight;
            cells = new Cell[width, height];
            for (int w = 0; w < width; w++)
            {
                for (int h = 0; h < height; h++)
                {
                    cells[w, h] = new Cell();
                }
            }
            // Centre cell, rounded down: a 5 by 4 grid starts at (2, 2). It gets food 4, so the
            // starting mean equals requiredFoodValue.
            var startCell = new Coordinates((int) Math.Floor(width / 2.0), (int) Math.Floor(height / 2.0));
            cells[startCell.w, startCell.h].SetFood(4);
            cells[startCell.w, startCell.h].Capture();
            // The counters are set by hand to match the single captured cell instead of calling
            // CalculateStatistics.
            capturedCellsCount = 1;
            averageFoodValue = 4;
            turnsCount = 0;
            regenerationsCount = 0;
        }

        public static GrowResult Grow()
        {
            // A refused capture returns at once, without counting a turn or raising Grown.
            if (CaptureCell(target) == CaptureResult.Failure) return GrowResult.IncorrectCommand;
            GrowResult result = GrowResult.Grow;
            CalculateStatistics();
            // Victory is set before the food check, so the loop below can still replace it with
            // LostCell or GameOver.
            if (capturedCellsCount == cells.Length) result = GrowResult.Victory;
            // Example: captured foods 4, 4 and 3 give a mean of 11/3, about 3.67, so one cell is
            // freed and the mean is recomputed. If the last captured cell is freed, 0f/0 makes the
            // mean NaN; the comparison is then false and the loop ends with GameOver.
            while (averageFoodValue < requiredFoodValue)
            {
                FreeCell();
                CalculateStatistics();
                if (capturedCellsCount > 0) result = GrowResult.LostCell;
                else result = GrowResult.GameOver;
                // Every free cell, including the one just released, gets new food on each pass.
                foreach (var cell in cells)
                {
                    if (!cell.captured) cell.Refresh();
                }
            }
            turnsCount++;
            if (Grown != null) Grown(result);
            return result;
        }

        /// <summary>
        /// Rerolls the food of free cells only; captured cells and the statistics stay unchanged.
        /// </summary>
        public static void Regenerate()
        {
            foreach (var cell in cells)
            {
                if (!cell.captured) cell.Refresh();
            }
            regenerationsCount++;
        }

        /// <summary>
        /// Lists the eight surrounding cells, diagonals included, clipped to the grid: a corner has
        /// 3, an edge cell 5 and an inner cell 8.
        /// </summary>
        public static List<Coordinates> GetNeighborsCoordinates(Coordinates coordinates)
        {
            List<Coordinates> neighborsCoordinates = new List<Coordinates>()
            {
                new Coordinates(coordinates.w - 1, coordinates.h - 1),
                new Coordinates(coordinates.w, coordinates.h - 1),
                new Coordinates(coordinates.w + 1, coordinates.h - 1),
                new Coordinates(coordinates.w - 1, coordinates.h),
                new Coordinates(coordinates.w + 1, coordinates.h),
                new Coordinates(coordinates.w - 1, coordinates.h + 1),
                new Coordinates(coordinates.w, coordinates.h + 1),
                new Coordinates(coordinates.w + 1, coordinates.h + 1)
            };
            neighborsCoordinates.RemoveAll(x => x.w < 0 || x.h < 0 || x.w >= width || x.h >= height);
            return neighborsCoordinates;
        }

        /// <summary>
        /// A cell qualifies only if it lies inside the grid, is not yet captured and touches at
        /// least one captured cell, straight or diagonally.
        /// </summary>
        public static bool IsCapturable(Coordinates coordinates)
        {
            if (coordinates.w < 0 || coordinates.h < 0 || coordinates.w >= width || coordinates.h >= height) return false;
            if (cells[coordinates.w, coordinates.h].captured) return false;
            bool hasNeighbor = false;
            foreach (var neighbor in GetNeighborsCoordinates(coordinates))
            {
                if (cells[neighbor.w, neighbor.h].captured) hasNeighbor = true;
            }
            if (!hasNeighbor) return false;
            return true;
        }

        public static CaptureResult CaptureCell(Coordinates coordinates)
        {
            if (IsCapturable(coordinates))
            {
                cells[coordinates.w, coordinates.h].Capture();
                return CaptureResult.Success;
            }
            else return CaptureResult.Failure;
        }

        public static int CapturedNeighborsCount(Coordinates coordinates)
        {
            var neighborsCoordinates = GetNeighborsCoordinates(coordinates);
            int count = 0;
            foreach (var neighbor in neighborsCoordinates)
            {
                if (cells[neighbor.w, neighbor.h].captured) count++;
            }
            return count;
        }

        /// <summary>
        /// Releases the captured cell with the most captured neighbours, picking at random among
        /// ties, and gives it new food. It needs at least one captured cell, because First throws
        /// on an empty sequence. Grow only calls it while the mean is below the threshold, which a
        /// NaN mean never is.
        /// </summary>
        public static void FreeCell()
        {
            List<Coordinates> capturedCellsCoordinates = new List<Coordinates>();
            for (int w = 0; w < width; w++)
            {
                for (int h = 0; h < height; h++)
                {
                    if (cells[w, h].captured) capturedCellsCoordinates.Add(new Coordinates(w, h));
                }
            }
            List<KeyValuePair<Coordinates, int>> neighbourCounts = new List<KeyValuePair<Coordinates, int>>();
            foreach (var capturedCellCoordinates in capturedCellsCoordinates)
            {
                neighbourCounts.Add(new KeyValuePair<Coordinates, int>(
                    capturedCellCoordinates, 
                    CapturedNeighborsCount(capturedCellCoordinates)
                ));
            }
            int maxNeighbourCount = neighbourCounts.OrderByDescending(x => x.Value).First().Value;
            var cellsWithMaxNeighbours = neighbourCounts.FindAll(x => x.Value == maxNeighbourCount);
            int index = RandomProvider.Instance.Next(0, cellsWithMaxNeighbours.Count);
            Coordinates cellToFree = cellsWithMaxNeighbours[index].Key;
            cells[cellToFree.w, cellToFree.h].Free();
            cells[cellToFree.w, cellToFree.h].Refresh();
        }

        /// <summary>
        /// Recounts captured cells and averages their food; free cells do not count toward the
        /// mean.
        /// </summary>
        public static void CalculateStatistics()
        {
            capturedCellsCount = 0;
            int foodSum = 0;
            foreach (var cell in cells)
            {
                if (cell.captured)
                {
                    capturedCellsCount++;
                    foodSum += cell.food;
                }
            }
            averageFoodValue = (float)foodSum / capturedCellsCount;
        }

        /// <summary>
        /// Copies every cell into a new CellState at the same [w, h] index, together with the
        /// counters.
        /// </summary>
        public static FieldState Save()
        {
            CellState[,] cellStates = new CellState[cells.GetLength(0), cells.GetLength(1)];
            for (int i = 0; i < cells.GetLength(1); i++)
            {
                for (int j = 0; j < cells.GetLength(0); j++)
                {
                    cellStates[j, i] = cells[j, i].Save();
                }
            }
            return new FieldState(capturedCellsCount, averageFoodValue, turnsCount, regenerationsCount, cellStates);
        }
        public static void Load(FieldState fieldState)
        {
            // Initialize runs first because it rebuilds the grid and resets the counters; the
            // saved values then overwrite both. The statistics come from the save as stored and
            // are not recomputed.
            Initialize(fieldState.cellStates.GetLength(0), fieldState.cellStates.GetLength(1));
            capturedCellsCount = fieldState.capturedCellsCount;
            averageFoodValue = fieldState.averageFoodValue;
            turnsCount = fieldState.turnsCount;
            regenerationsCount = fieldState.regenerationsCount;
            for (int i = 0; i < cells.GetLength(1); i++)
            {
                for(int j=0; j < cells.GetLength(0); j++)
                {
                    cells[j, i].Load(fieldState.cellStates[j, i]);
                }
            }
        }
    }

    /// <summary>
    /// Snapshot built by Field.Save and read by Field.Load; cellStates keeps the array passed in,
    /// indexed [width, height].
    /// </summary>
    public class FieldState
    {
        public int capturedCellsCount;
        public float averageFoodValue;
        public int turnsCount;
        public int regenerationsCount;
        public CellState[,] cellStates;

        public FieldState(int capturedCellsCount, float averageFoodValue, int turnsCount, int regenerationsCount, CellState[,] cellStates)
        {
            this.capturedCellsCount = capturedCellsCount;
            this.averageFoodValue = averageFoodValue;
            this.turnsCount = turnsCount;
            this.regenerationsCount = regenerationsCount;
            this.cellStates = cellStates;
        }
    }
}
