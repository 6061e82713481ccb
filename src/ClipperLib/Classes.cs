/*
 * Declares shared enums and small interfaces across several namespaces: clipping and offsetting
 * options for ClipperLib, Delaunay helpers for coordinates, disposal, sides and winding, and a set
 * of haptic feedback kinds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ClipperLib {
    public enum ClipType { ctIntersection, ctUnion, ctDifference, ctXor };

    public enum EndType { etClosedPolygon, etClosedLine, etOpenButt, etOpenSquare, etOpenRound };

    internal enum EdgeSide { esLeft, esRight };

    internal enum Direction { dRightToLeft, dLeftToRight }
}

namespace Delaunay {
    public enum KruskalType { MINIMUM, MAXIMUM }
    public enum VertexOrSite { VERTEX, SITE }
    /// <summary>
    /// Lets code read a 2D position from any object that exposes Coord.
    /// </summary>
    public interface ICoord {
        Vector2 Coord { get; }
    }
}

namespace Delaunay.Utils {
    /// <summary>
    /// This is its own Dispose contract and not System.IDisposable, so a using statement cannot
    /// take it.
    /// </summary>
    public interface IDisposable {
        void Dispose();
    }
}

namespace Delaunay.LR {
    public enum Side { LEFT, RIGHT }
}

namespace Delaunay.Geo {
    public enum Winding { NONE, CLOCKWISE, COUNTERCLOCKWISE }
}

namespace ClipperLib {
    public enum PolyFillType { pftEvenOdd, pftNonZero, pftPositive, pftNegative }
    public enum PolyType { ptSubject, ptClip }
    public enum JoinType { jtSquare, jtRound, jtMiter }
    public enum EndType_ {
        etClosed, etButt, etSquare, etRound
    };
}

namespace MoreMountains.NiceVibrations {
    public enum HapticTypes
    {
        Selection,
        Success,
        Warning,
        Failure,
        LightImpact,
        MediumImpact,
        HeavyImpact
    }

}
