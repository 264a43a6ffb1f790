/*
 * Plain pair of a country's display name and code.
 */
namespace Galdaria.Common.Portable.Models
{
    public class CountryDto 
    {
        public string CountryName { get; set; }

        public string CountryCode { get; set; }
    }
}
