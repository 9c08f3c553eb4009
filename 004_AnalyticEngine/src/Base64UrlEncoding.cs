namespace Analytic.Engine {
  using System;

  /// <summary>
  /// A set of functions for handling base-64 url encoding, with the variation on + and / encodings.
  /// </summary>
  public static class Base64UrlEncoding {

    public static string Encode(string base64String)
    {
      // use non-standard replacement for the + and / characters
      var replacedString = base64String.Replace('+', '-').Replace('/', '_').Replace('+', '~');

      return replacedString;
    }

    public static string Decode(string encodedBase64String)
    {
      // use non-standard replacement for the - back to + and _ back to / to make decoded base-64 string
      var replacedString = encodedBase64String.Replace('-', '+').Replace('_', '/').Replace('~', '+');

      return replacedString;
    }
  }
}
