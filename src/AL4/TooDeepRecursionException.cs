using System;

namespace AL4
{
  /// <summary>
  /// Thrown past AL4_system.Max_recursion_deep.
  /// </summary>
  public class TooDeepRecursionException : Exception
  {
  } // TooDeepRecursionException
} // namespace
