// The program's string tables, hidden in the original build, are absent. These classes keep the calls
// compiling and hand back their argument as text: no table, no decoding.
namespace StringTable
{
    public static class StringLookup
    {
        public static string GetString(int id)
        {
            return id.ToString();
        }
    }
}

namespace StringResources
{
    public static class StringDecoder
    {
        public static string Decode(string text)
        {
            return text;
        }

        public static string Decode(int id)
        {
            return id.ToString();
        }

        public static string i9TTtrkJO(int id)
        {
            return id.ToString();
        }
    }
}

public static class ResourceStrings
{
    public static string Get(int id)
    {
        return id.ToString();
    }
}
