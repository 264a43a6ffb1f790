/*
 * Wraps a product license so its active state can be overridden locally, while the expiration date
 * and product id still come from the wrapped license. Once IsActive has been set, the stored value
 * replaces the wrapped one, and IsConsumable is always false.
 */
using System;
using Galdaria.Common.Portable.InAppStore.Interfaces;

namespace Galdaria.Common.Platform.InAppStore
{
    public class ProductLicenseWrapper : IProductLicense
    {
        private readonly IProductLicense _license;
        private bool? _isActive;

        public DateTimeOffset ExpirationDate => _license.ExpirationDate;

        public bool IsActive
        {
            get { return _isActive.HasValue ? (bool)_isActive : _license.IsActive; }
            set { _isActive = value; }
        }

        public bool IsConsumable => false;

        public string ProductId => _license.ProductId;

        public ProductLicenseWrapper(IProductLicense license)
        {
            _license = license;
        }
    }
}
