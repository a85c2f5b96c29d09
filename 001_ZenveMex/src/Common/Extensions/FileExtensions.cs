namespace ZenveMex.Common {
  public static class FileExtensions {
    /// <summary>
    /// A file length in bytes as the platform writes sizes, in megabytes.
    /// </summary>
    public static string FormatSize(this long size) {
      return ProgDvbNet.GlobalResources.Int64SizeToMBytesString(size);
    }

    /// <summary>
    /// A file extension as a type name: ".jpg" gives "JPG".
    /// </summary>
    public static string GetTypeString(this string extension) {
      return extension.TrimStart('.').ToUpperInvariant();
    }
  }
}
