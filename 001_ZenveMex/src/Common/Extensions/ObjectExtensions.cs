using System;

namespace ZenveMex.Common.Extensions {
  public static class ObjectExtensions {
    /// <summary>
    /// Throws ArgumentNullException naming the argument when the value is null.
    /// </summary>
    public static void AssertNotNull(this object value, string name) {
      if (value == null) {
        throw new ArgumentNullException(name);
      }
    }
  }
}
