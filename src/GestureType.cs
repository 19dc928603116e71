/// <summary>
/// The shapes of the gesture board. GestureBoard.SpawnGesture indexes GestureBoard.shapes with
/// the value, so the order is that array's order; the two Mirrored entries are the shapes built
/// with mirror set.
/// </summary>
public enum GestureType
{
    Wave,
    Circle,
    Quad,
    HorizontalLine,
    DiagonalLine,
    DiagonalLineMirrored,
    HalfCircle,
    HalfCircleMirrored,
    Triangle,
    Spiral,
    Saw,
    DoubleHalfCircle,
    QuarterCircle,
    Infinity,
    VerticalWave,
    BentQuad,
    DiagonalAndHalfCircle,
    ArrowDown,
    Hourglass,
    Rhombus,
    ThickArrowRight,
    Hexagon,
    ThickArrowLeft,
    A,
    Heart,
    L
}
