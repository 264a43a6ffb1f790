/*
 * Reads the device's current region through RegionInfo.CurrentRegion to supply a country code, a
 * localized country name and a region-keyed value from a caller's list; the review and website
 * members complete at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Phototastic.Common;
using Phototastic.Common.Environment;

namespace PhototasticAndroid.Environment
{
    public class ApplicationServices : IApplicationServices
    {
        public UserPromptService UserPromptService { get; set; }

        /// <summary>
        /// Picks the entry whose key equals the two-letter region code, so region "DE" selects the
        /// "DE" pair; with no match the first entry is used, so the list needs at least one entry.
        /// </summary>
        public string GetCountrySpecificTagName(List<KeyValuePair<string, string>> keyValuePairs)
        {
            var regionInfo = System.Globalization.RegionInfo.CurrentRegion;
            var twoLetterCode = regionInfo.TwoLetterISORegionName;

            // FirstOrDefault yields a default pair with a null Value when nothing matches, which
            // the null check below detects.
            var cc = keyValuePairs.FirstOrDefault(x => x.Key == twoLetterCode).Value;
            if (cc == null)
            {
                cc = keyValuePairs.ToList()[0].Value;
            }

            return cc;
        }

        public string GetCountryCode()
        {
            var regionInfo = System.Globalization.RegionInfo.CurrentRegion;
            var twoLetterCode = regionInfo?.TwoLetterISORegionName;
            return twoLetterCode;
        }

        public string GetCountryName()
        {
            var regionInfo = System.Globalization.RegionInfo.CurrentRegion;
            return regionInfo.DisplayName;
        }

        public Task ReviewApplication()
        {
            return Task.CompletedTask;
        }

        public Task ViewWebsite(string websiteUrl)
        {
            return Task.CompletedTask;
        }
    }
}
