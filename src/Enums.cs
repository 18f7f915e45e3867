/*
 * Declares the enumerations that name point and line-end shapes, text and dimension placement,
 * snap and selection behaviour, editing modes and object kinds for the drawing types in this
 * namespace. Every enum uses implicit numbering, so each member's value is its position in the
 * list, starting at 0, and the members are listed alphabetically. A field of any of these types
 * that is never assigned holds its first member, which in several enums is not the member whose
 * name suggests an empty choice.
 */
namespace SYRALIO
{
    /// <summary>
    /// AngleLeftBottom is 0 and X is 37; inserting a new shape alphabetically shifts the value of
    /// every later member, which changes any code that converts these values to or from int.
    /// </summary>
    public enum PointShapeEnum
    {
        AngleLeftBottom,
        AngleLeftTop,
        AngleRightBottom,
        AngleRightTop,
        CT,
        Circle,
        CircleCross,
        CircleX,
        DoubleCircle,
        DoubleCircleX,
        DownArrow,
        H,
        LeftArrow,
        LipDouble,
        LipLeft,
        LipRight,
        MizoLeft,
        MizoRight,
        Phi,
        PinDown,
        PinLeft,
        PinRight,
        PinUp,
        RightArrow,
        RollerDown,
        RollerLeft,
        RollerRight,
        RollerUp,
        Square,
        SquareCross,
        SquareDouble,
        SquareX,
        TriangleDown,
        TriangleLeft,
        TriangleRight,
        TriangleUp,
        UpArrow,
        X
    }

    /// <summary>
    /// The default value 0 is Arrow, not Nothing, so an end-shape field must be set to Nothing
    /// explicitly, as PolylineObject does for StartShape and EndShape.
    /// </summary>
    public enum LineEndShapeEnum
    {
        Arrow,
        Circle,
        GKlower,
        GKupper,
        JTlower,
        JTupper,
        Line,
        LowerAcute,
        Nothing,
        Square,
        SquareX,
        UpperAcute,
        WArrow
    }

    public enum DimTextLocationEnum
    {
        Above,
        Below,
        BelowLeft,
        BelowRight,
        Left,
        Right
    }

    /// <summary>
    /// None sits at 3, between Left and Right, so an unassigned layout reads as Above rather than
    /// None.
    /// </summary>
    public enum DimLayoutEnum
    {
        Above,
        Below,
        Left,
        None,
        Right
    }

    /// <summary>
    /// Default is 1 and an unassigned value is BottomSide, so Default has to be chosen explicitly.
    /// </summary>
    public enum PolygonLocationEnum
    {
        BottomSide,
        Default,
        ExtLeftBottom,
        ExtLeftTop,
        ExtRightBottom,
        ExtRightTop,
        Inner,
        IntLeftBottom,
        IntLeftTop,
        IntRightBottom,
        IntRightTop,
        LeftSide,
        NotOnLine,
        RightSide,
        TopSide
    }

    /// <summary>
    /// None is 6; an unassigned TextLocationEnum holds CenterBottom.
    /// </summary>
    public enum TextLocationEnum
    {
        CenterBottom,
        CenterMiddle,
        CenterTop,
        LeftBottom,
        LeftMiddle,
        LeftTop,
        None,
        RightBottom,
        RightMiddle,
        RightTop
    }

    public enum PointLocationEnum
    {
        CenterBottom,
        CenterCenter,
        CenterTop,
        LeftBottom,
        LeftCenter,
        LeftTop,
        RightBottom,
        RightCenter,
        RightTop
    }

    /// <summary>
    /// Default is 0, so an unassigned snap mode is Default; div2, div3 and free are lower-case, and
    /// Enum.Parse without ignoreCase matches them only with that casing.
    /// </summary>
    public enum SnapModeEnum
    {
        Default,
        div2,
        div3,
        free
    }

    /// <summary>
    /// NotCorner is 2, in the middle, so an unassigned value is LeftBottom rather than NotCorner.
    /// </summary>
    public enum CornerPositionEnum
    {
        LeftBottom,
        LeftTop,
        NotCorner,
        RightBottom,
        RightTop
    }

    public enum SelectModeEnum
    {
        AreaTouch,
        Multi,
        Single
    }

    /// <summary>
    /// An unassigned mode holds AssignBaseLine (0), not Neutral, which is 52; adding a mode
    /// alphabetically renumbers every mode after it.
    /// </summary>
    public enum ModeEnum
    {
        AssignBaseLine,
        CopyArea,
        CopyBaseLine,
        CopyEntities,
        CopyGridLine,
        CopyLine,
        CopyPoint,
        CopyPolygon,
        CopyPolyline,
        CopyRectangle,
        CopyString,
        DCopyLine,
        DCopyPoint,
        DCopyPolygon,
        DCopyRectangle,
        DMoveLine,
        DMovePoint,
        DMovePolygon,
        DMoveRectangle,
        Deform,
        DeformPartial,
        DrawBaseLine,
        DrawCrossLine,
        DrawDimension,
        DrawFreePoint,
        DrawLine,
        DrawLineWithLength,
        DrawPoint,
        DrawPolygon,
        DrawPolyline,
        DrawRectangle,
        DrawString,
        DrawTable,
        LTrim,
        MeasuringAngle,
        MeasuringArea,
        MeasuringLtoL,
        MeasuringPtoP,
        MeasuringSlope,
        MirrorCopyPoint,
        MirrorMovePoint,
        MoveArea,
        MoveBaseLine,
        MoveEntities,
        MoveGridLine,
        MoveLine,
        MovePoint,
        MovePolygon,
        MovePolyline,
        MoveRectangle,
        MoveString,
        MoveTable,
        Neutral,
        PCopyLine,
        PCopyPoint,
        PMoveLine,
        PMovePoint,
        RTrim,
        RemoveArea,
        RemoveBaseLine,
        RemoveDimension,
        RemoveEntities,
        RemoveGridLine,
        RemoveLine,
        RemovePoint,
        RemovePolygon,
        RemovePolyline,
        RemoveRectangle,
        RemoveString,
        RemoveTable,
        SelectArc,
        SelectArea,
        SelectBaseLine,
        SelectCircle,
        SelectDimension,
        SelectEntities,
        SelectLine,
        SelectObjectLine,
        SelectPoint,
        SelectPolygon,
        SelectPolyline,
        SelectRectangle,
        SelectString,
        SelectTable,
        Stretch
    }

    public enum LineLocationEnum
    {
        Bottom,
        Center,
        Top
    }

    public enum DrawingModeEnum
    {
        Default,
        HighQuality
    }

    /// <summary>
    /// ArcObject is 0 and Nothing is 4, so an ObjectEnum that was never set reports ArcObject.
    /// </summary>
    public enum ObjectEnum
    {
        ArcObject,
        CircleObject,
        DimensionObject,
        LineObject,
        Nothing,
        PointObject,
        PolygonObject,
        PolylineObject,
        RectangleObject,
        StringObject,
        TableObject
    }

    public enum ObjectCollectionEnum
    {
        Arcs,
        BaseLines,
        Circles,
        Dimensions,
        FileName,
        GridLines,
        Lines,
        Points,
        Polygons,
        Polylines,
        Rectangles,
        Strings,
        Tables
    }
}
