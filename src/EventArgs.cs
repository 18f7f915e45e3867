/*
 * Defines the argument objects passed with the drawing events; each takes its values in the
 * constructor and exposes them through get-only properties, so a handler cannot reassign what it
 * receives, though arrays it is given stay shared with whoever built them. Optional parameters
 * fill in the common case, such as no right-button drawing, no line, no previous ends or no fillet
 * arc.
 */
using System;
using System.Drawing;

namespace SYRALIO
{
    public class ObjectDrawnEventArgs : EventArgs
    {
        public ObjectDrawnEventArgs(int index, bool isSub = false) { Index = index; IsSub = isSub; }
        public int Index { get; }
        /// <summary>True when drawn with the right button.</summary>
        public bool IsSub { get; }
    }

    public class ObjectSelectedEventArgs : EventArgs
    {
        /// <summary>
        /// Built with no arguments, Index is -1 and Line is null, so a handler has to check both
        /// before using them.
        /// </summary>
        public ObjectSelectedEventArgs(int index = -1, LineObject line = null) { Index = index; Line = line; }
        public int Index { get; }
        public LineObject Line { get; }
    }

    public class ObjectMovedEventArgs : EventArgs
    {
        /// <summary>
        /// OldEnds defaults to null, so handlers must allow for events that carry no previous ends.
        /// </summary>
        public ObjectMovedEventArgs(int index, PointF[] oldEnds = null, bool rightToLeft = false) { Index = index; OldEnds = oldEnds; RightToLeft = rightToLeft; }
        public int Index { get; }
        /// <summary>Start and End of a moved line before the move.</summary>
        public PointF[] OldEnds { get; }
        public bool RightToLeft { get; }
    }

    public class ObjectCopiedEventArgs : EventArgs
    {
        public ObjectCopiedEventArgs(int index, bool rightToLeft = false) { Index = index; RightToLeft = rightToLeft; }
        public int Index { get; }
        public bool RightToLeft { get; }
    }

    public class ObjectDeformedEventArgs : EventArgs
    {
        /// <summary>
        /// The array is stored by reference, so changes the raiser makes to it afterwards are seen
        /// by the handler.
        /// </summary>
        public ObjectDeformedEventArgs(int[] indexes) { Indexes = indexes; }
        public int[] Indexes { get; }
    }

    public class VertexPointedEventArgs : EventArgs
    {
        public VertexPointedEventArgs(PointF point) { Point = point; }
        public PointF Point { get; }
    }

    public class PanelFixedEventArgs : EventArgs
    {
        /// <summary>
        /// Location and Size are the integer Point and Size, unlike the PointF used by the other
        /// argument types.
        /// </summary>
        public PanelFixedEventArgs(Point location, Size size) { Location = location; Size = size; }
        public Point Location { get; }
        public Size Size { get; }
    }

    public class FinishTrimmingEventArgs : EventArgs
    {
        public FinishTrimmingEventArgs(LineObject line0, LineObject line1, ArcObject arc = null) { Line0 = line0; Line1 = line1; Arc = arc; }
        public LineObject Line0 { get; }
        public LineObject Line1 { get; }
        /// <summary>The fillet arc of RTrim; null for LTrim.</summary>
        public ArcObject Arc { get; }
    }

    public class FinishMeasuringEventArgs : EventArgs
    {
        public FinishMeasuringEventArgs(float value) { Value = value; }
        public float Value { get; }
    }
}
