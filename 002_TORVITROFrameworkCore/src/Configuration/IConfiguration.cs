/*
 * Contract for a loadable configuration: four boolean flags, a string lookup by key, and an
 * asynchronous Load that Playground awaits when it returns a task.
 */
using System.Threading.Tasks;

namespace TORVITRO.Framework.Core.Configuration
{
  public interface IConfiguration
  {
    bool Log { get; }
    bool Warning { get; }
    bool Error { get; }
    bool Trace { get; }
    string Fetch(string primaryKey);
    Task Load();
  }
}
