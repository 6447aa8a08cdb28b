/// <summary>
/// Holds two static string-to-int dictionaries; both start null, having no initializer.
/// </summary>
internal class IndexTables {
    internal static System.Collections.Generic.Dictionary<string, int> FirstIndexMap;
    internal static System.Collections.Generic.Dictionary<string, int> SecondIndexMap;
}
