/*
 * Links an application user's identifier to that user's product licenses; the derived form adds an
 * activation code and a flag recording whether it has been used.
 */
using System.Collections.Generic;
using Galdaria.Common.Portable.InAppStore.Licences;

namespace Galdaria.Common.Portable.InAppStore.Interfaces
{
    public interface IProductLicenseForAppUser
    {
        ApplicationUserIdDto Id { get; set; }
        List<ProductLicenseDto> ProductLicenses { get; set; }
    }

    public interface IProductLicenseForAppUserOnAtAccount : IProductLicenseForAppUser
    {
        string ActivationCode { get; set; }
        bool ActivationCodeUsed { get; set; }
    }
}
