using System;
using Galdaria.Common.Portable.InAppStore.Interfaces;
using ProtoBuf;

namespace Galdaria.Common.Portable.InAppStore.ProductDescriptionModel
{
    /// <summary>A product of the store as the app keeps it: the server's description plus what the store adds (price, expiry).</summary>
    [ProtoContract]
    public class ProductDescription : ProductDescriptionBase, IProductDescription
    {
        [ProtoMember(1)]
        public DateTime? ExpirationDate { get; set; }

        [ProtoMember(2)]
        public string FormattedPrice { get; set; }
    }
}
