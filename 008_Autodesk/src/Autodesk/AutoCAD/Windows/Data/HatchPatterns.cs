namespace Autodesk.AutoCAD.Windows.Data
{
  /// <summary>
  /// Sorts hatch pattern names into their categories: solid fill, the user-defined pattern,
  /// ISO patterns, custom patterns (names that start with an underscore) and the predefined
  /// ones (any other name).
  /// </summary>
  public static class HatchPatterns
  {
    public static PatPatternCategory ValidPatternName(string name)
    {
      if (string.IsNullOrEmpty(name))
        return PatPatternCategory.kInvalid;
      string upper = name.TrimStart('*').ToUpperInvariant();
      if (upper == "SOLID")
        return PatPatternCategory.kSolid_fill;
      if (upper == "USER" || upper == "_USER")
        return PatPatternCategory.kUserdef;
      if (upper.StartsWith("_"))
        return PatPatternCategory.kCustomdef;
      if (upper.StartsWith("ISO"))
        return PatPatternCategory.kISOdef;
      return PatPatternCategory.kPredef;
    }
  }
}
