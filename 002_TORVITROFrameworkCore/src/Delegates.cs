/*
 * Callback signatures that take no argument, a Vector2, or a bool.
 */
using UnityEngine;

namespace TORVITRO.Framework.Core
{
  public delegate void EmptyArgDelegate();
  public delegate void Vector2Delegate(Vector2 vector);
  public delegate void BoolDelegate(bool boolean);
}
