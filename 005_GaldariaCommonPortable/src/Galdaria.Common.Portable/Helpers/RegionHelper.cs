using System.Collections.Generic;
using System.Linq;
using Galdaria.Common.Portable.Models;

namespace Galdaria.Common.Portable.Helpers
{
	/// <summary>
	/// The regions the trending designs are published for (the CDN holds one "{RegionId}TrendingList.json" each),
	/// with the ISO country codes that belong to each. The first region is the fallback for any other country.
	/// </summary>
	public static class RegionHelper
	{
		private static readonly (string Id, string Name, string CountryCodes)[] Regions =
		{
			("WW", "Worldwide", ""),
			("EU", "Europe", "AT BE BG CH CY CZ DE DK EE ES FI FR GB GR HR HU IE IS IT LT LU LV MT NL NO PL PT RO SE SI SK UA"),
			("NA", "North America", "US CA MX"),
			("LA", "Latin America", "AR BO BR CL CO CR EC GT PE PY UY VE"),
			("AS", "Asia", "CN HK ID IN JP KR MY PH PK SG TH TW VN"),
			("ME", "Middle East and Africa", "AE EG IL KE MA NG SA TR ZA"),
			("OC", "Oceania", "AU NZ"),
		};

		public static List<RegionDto> GetRegionList()
		{
			return Regions.Select(r => new RegionDto
			{
				RegionId = r.Id,
				Region = r.Name,
				Countries = r.CountryCodes.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries)
					.Select(code => new CountryDto { CountryCode = code })
					.ToList()
			}).ToList();
		}
	}
}
