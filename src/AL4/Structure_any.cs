using System;

namespace AL4
{
  /// <summary>
  /// The base of the structures (such as C_Web_mak.St_def), which are stored as copies.
  /// </summary>
  public abstract class Structure_any : AL4_object
  {
    public abstract Ref_obj Clone();
  } // Structure_any
} // namespace
