/*
 * A plain data holder for the product list: a version, the product descriptions, the product
 * server address and the subscription regions as key/value pairs. Both lists start out empty, not
 * null.
 */
using System.Collections.Generic;
using Galdaria.Common.Portable.InAppStore.Interfaces;

namespace Galdaria.Common.Portable.InAppStore.ProductDescriptionModel
{
    /// <summary>The product list the server publishes (ProductDescriptionv2.json).</summary>
    public class AppProductsDescriptionDto : IAppProductsDescriptionDto
    {
        public int Version { get; set; }

        public List<ProductDescriptionDto> ProductDescriptions { get; set; } = new List<ProductDescriptionDto>();

        public string ProductServerAddress { get; set; }

        public List<KeyValuePair<string, string>> SubscriptionRegions { get; set; } = new List<KeyValuePair<string, string>>();
    }
}
