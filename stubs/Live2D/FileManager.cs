// Stand-in for FileManager (Live2D Cubism 2 sample framework): splits a model path into folder and file name.
public static class FileManager
{
    /// <summary>The part after the last '/' (the whole path when it has none).</summary>
    public static string getFilename(string path)
    {
        if (path == null) return null;
        int slash = path.LastIndexOf('/');
        return slash < 0 ? path : path.Substring(slash + 1);
    }

    /// <summary>The part up to and including the last '/' (empty when it has none).</summary>
    public static string getDirName(string path)
    {
        if (path == null) return null;
        int slash = path.LastIndexOf('/');
        return slash < 0 ? string.Empty : path.Substring(0, slash + 1);
    }
}
