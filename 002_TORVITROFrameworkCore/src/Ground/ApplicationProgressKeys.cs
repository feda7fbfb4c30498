/*
 * Section names passed to Playground.SetProgress after each startup stage completes.
 */
namespace TORVITRO.Framework.Core.Ground
{
  public class ApplicationProgressKeys
  {
    public const string INITIALIZATION = "Initialization";
    public const string CONFIGURATION = "Configuration";
    public const string SINGLETONS = "Singletons";
  }
}
