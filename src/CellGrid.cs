/*
 * Lays out the board: the active cells of GroupCell, three to a row from the top left.
 */
public class CellGrid : UIGrid
{
    void Awake()
    {
        maxPerLine = 3;
        cellWidth = 200;
        cellHeight = 140;
    }

    public void Execute()
    {
        Reposition();
    }
}
