/// <summary>
/// Paving use codes come in pairs (9/10, 11/12); these map between the members of a pair. Global, as
/// PavePassPanel calls them without a using.
/// </summary>
public static class StringExtension
{
    /// <summary>
    /// The pair's first code: "10" gives "9", "12" gives "11"; other codes stay as they are.
    /// </summary>
    public static string Combine(this string use)
    {
        return "10" == use || "12" == use ? use.ReduceOne() : use;
    }

    /// <summary>
    /// "9" gives "10"; text that is no number comes back unchanged.
    /// </summary>
    public static string AddOne(this string use)
    {
        int value;
        return int.TryParse(use, out value) ? (value + 1).ToString() : use;
    }

    public static string ReduceOne(this string use)
    {
        int value;
        return int.TryParse(use, out value) ? (value - 1).ToString() : use;
    }
}
