/*
 * Static logging front end that forwards to a replaceable ILogger, using DefaultLogger until
 * Playground installs its own; each method turns a null message into the text "null".
 */
namespace TORVITRO.Framework.Core.Diagnostics
{
  public static class Logger
  {
    private static ILogger logger = new DefaultLogger();

    /// <summary>
    /// Internal, so only this assembly can replace the logger; passing a null instance makes every
    /// later logging call throw.
    /// </summary>
    internal static void Init(ILogger loggerInstance)
    {
      logger = loggerInstance;
    }

    public static void Log(object message)
    {
      if (message == null)
      {
        message = "null";
      }
      logger.Log(message);
    }

    public static void Error(object message)
    {
      if (message == null)
      {
        message = "null";
      }
      logger.Error(message);
    }

    public static void Warning(object message)
    {
      if (message == null)
      {
        message = "null";
      }
      logger.Warning(message);
    }

    public static void Trace(object message)
    {
      if (message == null)
      {
        message = "null";
      }
      logger.Trace(message);
    }
  }
}
