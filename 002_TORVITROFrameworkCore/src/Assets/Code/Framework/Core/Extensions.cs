/*
 * Converts between 3D positions and 2D ground-plane points by pairing x with x and z with y,
 * dropping height; for example, (1,5,3) becomes (1,3) and returns as (1,0,3).
 */
using UnityEngine;

namespace Assets.Code.Framework.Core
{
  public static class Extensions
  {
    public static Vector2 ToVector2(this Vector3 vector) => new(vector.x, vector.z);
    public static Vector3 ToVector3(this Vector2 vector) => new(vector.x, 0, vector.y);
  }
}
