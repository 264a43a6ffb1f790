/*
 * Named region holding the countries that belong to it.
 */
using System.Collections.Generic;

namespace Galdaria.Common.Portable.Models
{
    public class RegionDto
    {
        public string RegionId { get; set; }

        public string Region { get; set; } 

        public IList<CountryDto> Countries { get; set; }
    }
}
