/*
 * Two lists of trending design entries, both starting empty rather than null.
 */
using System.Collections.Generic;

namespace Galdaria.Common.Portable.Models
{
    public class DesignsListDto
    {
        public List<TrendingDesignDto> TrendsList { get; set; } = new List<TrendingDesignDto>();

        public List<TrendingDesignDto> NewDesignList { get; set; } = new List<TrendingDesignDto>();
    }
}
