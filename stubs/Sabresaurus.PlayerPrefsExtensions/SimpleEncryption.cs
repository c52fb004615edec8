// Stand-in for Sabresaurus.PlayerPrefsExtensions.SimpleEncryption: no cipher; EncryptString leaves the text as it is.
namespace Sabresaurus.PlayerPrefsExtensions
{
    public static class SimpleEncryption
    {
        public static string EncryptString(string sourceString)
        {
            return sourceString;
        }
    }
}
