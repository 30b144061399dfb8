// Stand-in for RALBEREN.CodeData.License, a component licence that cannot be had here. The
// Retriever only hands it a key (itself a hidden string); nothing in the code asks it anything,
// so it holds the key, checks nothing and makes no key.
namespace RALBEREN.CodeData.License
{
    public class License
    {
        public string Key { get; set; }
    }
}
