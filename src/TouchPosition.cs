/// <summary>
/// Nine screen regions: Top, Middle and Bottom are 0 to 2, and the side and corner regions are 3 to
/// 8.
/// </summary>
public enum TouchPosition
{
    Top = 0,
    Middle = 1,
    Bottom = 2,
    TopLeft = 3,
    TopRight = 4,
    MiddleLeft = 5,
    MiddleRight = 6,
    BottomLeft = 7,
    BottomRight = 8

}
