namespace System {
  public static class EnumHelper {
    /// <summary>
    /// The enum value named by the string.
    /// </summary>
    public static T EnumParse<T>(string value) {
      return (T)Enum.Parse(typeof(T), value);
    }
  }
}
