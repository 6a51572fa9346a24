/// <summary>
/// 格子坐标
/// </summary>
public struct IntPoint
{
    /// <summary>
    /// Column; ModelGrid.PosToPoint clamps negative values to zero.
    /// </summary>
    public int x;
    public int y;

    public IntPoint(int _x, int _y)
    {
        x = _x;
        y = _y;
    }
}
