/*
 * Static pass-throughs to Module1 that query and set the current hatch's annotative and
 * associative settings.
 */
using System;

public class HatchUtils : System.Object
{
  private HatchUtils()
  {}

  public static System.Boolean IsCurrentHatchAnnotative()
  {
    return Module1.isCurrentHatchAnnotative();
  }

  public static bool IsCurrentHatchAssociative()
  {
    return Module1.isCurrentHatchAssociative();
  }

  public static void SetCurrentHatchAssociative(bool bAssociative)
  {
    Module1.setCurrentHatchAssociative(bAssociative);
  }
}
