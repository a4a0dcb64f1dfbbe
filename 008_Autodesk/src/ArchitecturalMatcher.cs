/*
 * Regex replacement callbacks that complete a measurement: AddFeet puts zero feet ("0' ") before
 * the matched text, and AddInch adds an inch mark after it.
 */
using System.Text.RegularExpressions;

class ArchitecturalMatcher
{
    public static MatchEvaluator AddFeetEvaluator = null;
    public static MatchEvaluator AddInchEvaluator = null;
    /// <summary>
    /// Example: a match of 5" becomes 0' 5".
    /// </summary>
    public static string AddFeet(Match m)
    {
        string pg = m.ToString();
        return "0' " + pg;
    }
    public static string AddInch(Match m)
    {
        string pg = "\"";
        return m.ToString() + pg;
    }
}
