/*
 * Anything stored in an asset database is identified by its string Key.
 */
namespace TORVITRO.Framework.Core.Data
{
  public interface IDatabaseElement
  {
    string Key { get; }
  }
}
