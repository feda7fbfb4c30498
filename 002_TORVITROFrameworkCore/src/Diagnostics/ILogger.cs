/*
 * Logging contract with four severities, plus a delegate type that carries a log key, a message
 * and a trace.
 */
namespace TORVITRO.Framework.Core.Diagnostics
{
  public delegate void Log(string logKey, string message, string trace);

  public interface ILogger
  {
    public void Log(object message);
    public void Warning(object message);
    public void Error(object message);
    public void Trace(object message);
  }
}
