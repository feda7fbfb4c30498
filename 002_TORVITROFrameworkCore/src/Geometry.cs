using UnityEngine;
using System.Collections.Generic;


namespace TORVITRO.Framework.Core
{
  public class Geometry
  {

    /// <summary>
    /// Even-odd ray cast. Each edge the horizontal ray to the right of p crosses flips the result.
    /// The half-open y test keeps a shared vertex from being counted twice, and it also skips
    /// horizontal edges, so the division never sees zero.
    /// </summary>
    public static bool ContainsPoint(Vector2 p, List<Vector2> polyPoints)
    {
      // j starts at the last vertex so that the first edge closes the polygon from the last point
      // back to the first.
      int j = polyPoints.Count - 1;
      bool inside = false;
      for (int i = 0; i < polyPoints.Count; j = i++)
      {
        var pI = polyPoints[i];
        var pJ = polyPoints[j];
        if (((pI.y <= p.y && p.y < pJ.y) || (pJ.y <= p.y && p.y < pI.y)) &&
          (p.x < (pJ.x - pI.x) * (p.y - pI.y) / (pJ.y - pI.y) + pI.x))
          inside = !inside;
      }
      return inside;
    }

    /// <summary>
    /// Tests every edge, the closing edge from poly[n-1] back to poly[0] too. A circle lying fully
    /// inside the polygon without touching an edge returns false.
    /// </summary>
    public static bool CirclePolygonIntersection(Vector2 center, float range, List<Vector2> poly)
    {
      if (poly.Count < 2)
      {
        return false;
      }

      for (int i = 1; i <= poly.Count; i++)
      {
        if (CircleLineIntersection(poly[i - 1], poly[i % poly.Count], center, range))
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Solves |point1 + t*d - center|^2 = r^2 for t and reports whether the roots' range meets
    /// [0,1], so this tests the segment between the two points, not the infinite line through them.
    /// </summary>
    public static bool CircleLineIntersection(Vector2 point1, Vector2 point2, Vector2 center, float radius)
    {
      Vector2 d = new Vector2(point2.x - point1.x, point2.y - point1.y);
      float a = d.x * d.x + d.y * d.y;
      float b = 2 * (d.x * (point1.x - center.x) + d.y * (point1.y - center.y));
      // c = |center - point1|^2 - r^2, built up by expanding the square.
      float c = center.x * center.x + center.y * center.y;
      c += point1.x * point1.x + point1.y * point1.y;
      c -= 2 * (center.x * point1.x + center.y * point1.y);
      c -= radius * radius;
      float bb4ac = b * b - 4 * a * c;
      float root = Mathf.Sqrt(bb4ac);
      // A zero-length segment (a == 0) counts as no intersection.
      return !(Mathf.Abs(a) < float.Epsilon) && !(bb4ac < 0) &&
        (-b - root) / (2 * a) <= 1 && (-b + root) / (2 * a) >= 0;
    }

  }
}
