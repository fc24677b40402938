/*
 * Checks the grow game's field through its static state. Each test starts with Field.Initialize,
 * since nothing is reset between tests, and sets cells directly with SetFood and Capture. It then
 * grows at a chosen target and reads back the cells, counts and average food. Cells lets a whole
 * field be compared as one string.
 */
using System.Collections.Generic;
using GrowLogicalCore;
using Xunit;

// Field, Time, Input and the scene are static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FieldTests
{
    static GrowResult GrowAt(int w, int h)
    {
        // Grow takes its target from this static field, so it is set before every call.
        Field.target = new Coordinates(w, h);
        return Field.Grow();
    }

    static string Cells()
    {
        string text = "";
        // foreach walks a two-dimensional array with the second index fastest, so a 3 by 3 field
        // prints [0, 0], [0, 1], [0, 2], [1, 0] and so on.
        foreach (var cell in Field.cells) text += cell.food + (cell.captured ? "* " : " ");
        return text;
    }

    [Fact]
    public void NewFieldHasOnlyItsCentreCapturedWithFood4()
    {
        Field.Initialize(5, 4);

        Assert.Equal(5, Field.cells.GetLength(0));
        Assert.Equal(4, Field.cells.GetLength(1));
        Assert.True(Field.cells[2, 2].captured);
        Assert.Equal(4, Field.cells[2, 2].food);
        Assert.Equal(1, Field.capturedCellsCount);
        Assert.Equal(4, Field.averageFoodValue);
        Assert.Equal(0, Field.turnsCount);
        Assert.Equal(0, Field.regenerationsCount);
    }

    [Fact]
    public void GrowCapturesTheTargetRaisesGrownAndCountsTheTurn()
    {
        Field.Initialize(3, 3);
        Field.cells[2, 2].SetFood(5);
        var results = new List<GrowResult>();
        // The handler is kept in a variable so that the same delegate is removed afterwards and no
        // listener stays for later tests.
        Field.FieldEvent onGrown = results.Add;
        Field.Grown += onGrown;

        GrowResult result = GrowAt(2, 2);
        Field.Grown -= onGrown;

        Assert.Equal(GrowResult.Grow, result);
        Assert.Equal(new[] { GrowResult.Grow }, results);
        Assert.True(Field.cells[2, 2].captured);
        Assert.Equal(2, Field.capturedCellsCount);
        // The captured cells hold 4 and 5, so the average is 9 / 2 = 4.5.
        Assert.Equal(4.5f, Field.averageFoodValue);
        Assert.Equal(1, Field.turnsCount);
    }

    [Fact]
    public void RegenerateRerollsOnlyFreeCells()
    {
        Field.Initialize(3, 3);
        foreach (var cell in Field.cells) cell.SetFood(0);

        Field.Regenerate();

        Assert.Equal(0, Field.cells[1, 1].food);
        foreach (var cell in Field.cells)
        {
            if (!cell.captured) Assert.InRange(cell.food, 1, 5);
        }
        Assert.Equal(1, Field.regenerationsCount);
    }

    [Fact]
    public void LoadRestoresTheSavedField()
    {
        Field.Initialize(4, 3);
        Field.cells[3, 2].SetFood(5);
        // [3, 2] touches the centre [4 / 2, 3 / 2] = [2, 1] corner to corner. Capturing it with
        // food 5 gives two captured cells averaging 4.5, as asserted after Load.
        GrowAt(3, 2);
        Field.Regenerate();
        string before = Cells();
        FieldState saved = Field.Save();

        // A different size is set first, so the width and height checked below can only have come
        // from the save.
        Field.Initialize(6, 6);
        Field.Load(saved);

        Assert.Equal(4, Field.width);
        Assert.Equal(3, Field.height);
        Assert.Equal(1, Field.turnsCount);
        Assert.Equal(1, Field.regenerationsCount);
        Assert.Equal(2, Field.capturedCellsCount);
        Assert.Equal(4.5f, Field.averageFoodValue);
        Assert.Equal(before, Cells());
    }

    [Fact]
    public void OnlyFreeCellsInsideTheGridTouchingTheColonyAreCapturable()
    {
        Field.Initialize(5, 5);

        // (-1, 2) and (2, 5) lie outside the 5 by 5 grid, (2, 2) is the captured centre, and (0,
        // 2) is two columns from it. The three true cases touch the centre, (3, 3) and (1, 1) by a
        // corner.
        Assert.False(Field.IsCapturable(new Coordinates(-1, 2)));
        Assert.False(Field.IsCapturable(new Coordinates(2, 5)));
        Assert.False(Field.IsCapturable(new Coordinates(2, 2)));
        Assert.False(Field.IsCapturable(new Coordinates(0, 2)));
        Assert.True(Field.IsCapturable(new Coordinates(1, 2)));
        Assert.True(Field.IsCapturable(new Coordinates(3, 3)));
        Assert.True(Field.IsCapturable(new Coordinates(1, 1)));
    }

    [Fact]
    public void IncorrectCommandChangesNothing()
    {
        Field.Initialize(5, 5);
        string before = Cells();
        bool raised = false;
        Field.FieldEvent onGrown = r => raised = true;
        Field.Grown += onGrown;

        GrowResult result = GrowAt(0, 0);
        Field.Grown -= onGrown;

        Assert.Equal(GrowResult.IncorrectCommand, result);
        Assert.False(raised);
        Assert.Equal(before, Cells());
        Assert.Equal(1, Field.capturedCellsCount);
        Assert.Equal(0, Field.turnsCount);
    }

    [Fact]
    public void LostCellFreesTheMostCrowdedCellsUntilTheAverageIsBackTo4()
    {
        // A row of five cells: the centre holds 1, its captured left neighbour 5, the target 5.
        Field.Initialize(5, 1);
        Field.cells[2, 0].SetFood(1);
        Field.cells[1, 0].SetFood(5);
        Field.cells[1, 0].Capture();
        Field.cells[3, 0].SetFood(5);

        // After the capture the colony holds 1, 5 and 5, an average of 11 / 3, about 3.67. With
        // the centre freed, 5 and 5 remain, average 5.
        GrowResult result = GrowAt(3, 0);

        Assert.Equal(GrowResult.LostCell, result);
        Assert.False(Field.cells[2, 0].captured);
        Assert.True(Field.cells[1, 0].captured);
        Assert.True(Field.cells[3, 0].captured);
        Assert.Equal(2, Field.capturedCellsCount);
        Assert.Equal(5, Field.averageFoodValue);
    }

    [Fact]
    public void GameOverWhenNoCellIsLeft()
    {
        Field.Initialize(3, 1);
        Field.cells[1, 0].SetFood(1);
        Field.cells[0, 0].SetFood(1);

        Assert.Equal(GrowResult.GameOver, GrowAt(0, 0));
        Assert.Equal(0, Field.capturedCellsCount);
        Assert.Equal(1, Field.turnsCount);
    }

    [Fact]
    public void VictoryWhenEveryCellIsCaptured()
    {
        Field.Initialize(2, 1);
        Field.cells[0, 0].SetFood(5);

        // The centre of a 2 by 1 field is [1, 0], so capturing [0, 0] takes both cells.
        Assert.Equal(GrowResult.Victory, GrowAt(0, 0));
        Assert.Equal(2, Field.capturedCellsCount);
    }
}
