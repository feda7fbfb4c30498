/*
 * ILogger that writes to Unity's console, sending Trace to the plain log level in the same way as
 * Log.
 */
using UnityEngine;

namespace TORVITRO.Framework.Core.Diagnostics
{
  public class DefaultLogger : ILogger
  {
    public void Log(object message) => Debug.Log(message);
    public void Warning(object message) => Debug.LogWarning(message);
    public void Error(object message) => Debug.LogError(message);
    public void Trace(object message) => Debug.Log(message);
  }
}
