/*
 * Looks up a translated string for a given string key.
 */
namespace Phototastic.Common.Environment
{
    public interface ITranslations
    {
        string Get(string s);
    }
}
