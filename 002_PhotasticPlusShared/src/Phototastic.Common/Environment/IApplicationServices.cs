/*
 * Platform services for opening a website, reviewing the app, prompting the user and country
 * lookups, including deriving a tag name from key-value pairs.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Phototastic.Common.Environment
{
    public interface IApplicationServices
    {
        Task ViewWebsite(string websiteUrl);
        Task ReviewApplication();

        UserPromptService UserPromptService { get; }

        string GetCountrySpecificTagName(List<KeyValuePair<string, string>> keyValuePairs);
        string GetCountryCode();
        string GetCountryName();
    }
}
