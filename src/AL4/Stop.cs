using System;

namespace AL4
{
  /// <summary>
  /// Thrown by AL4_system.STOP; Main prints "STOP: " and the message.
  /// </summary>
  public class Stop : Exception
  {
    public string Stop_message;
    public Stop(string message) : base(message) { Stop_message = message; }
  } // Stop
} // namespace
