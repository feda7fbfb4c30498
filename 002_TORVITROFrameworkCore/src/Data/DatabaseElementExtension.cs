/*
 * Key-based equality for database elements, where two nulls match, a null never matches a
 * non-null, and two null-or-empty keys count as equal.
 */
namespace TORVITRO.Framework.Core.Data
{
  public static class DatabaseElementExtension
  {
    public static bool Equals(this IDatabaseElement thisElement, IDatabaseElement otherElement)
    {
      if (thisElement == null && otherElement == null)
      {
        return true;
      }

      if (thisElement == null || otherElement == null)
      {
        return false;
      }

      // Null and empty keys are treated alike here, so this check must precede the ordinal key
      // comparison below.
      if (string.IsNullOrEmpty(thisElement.Key) && string.IsNullOrEmpty(otherElement.Key))
      {
        return true;
      }

      if (string.IsNullOrEmpty(thisElement.Key) || string.IsNullOrEmpty(otherElement.Key))
      {
        return false;
      }

      return thisElement.Key == otherElement.Key;
    }
  }
}
