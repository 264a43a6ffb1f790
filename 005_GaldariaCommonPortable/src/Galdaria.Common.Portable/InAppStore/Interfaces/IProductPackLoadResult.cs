/*
 * Outcome of loading one product pack: a success flag with the loaded model or the captured
 * exception, plus the product id and folder name.
 */
using System;
using Galdaria.Common.Portable.InAppStore.Assets;

namespace Galdaria.Common.Portable.InAppStore.Interfaces
{
    public interface IProductPackLoadResult
    {
        bool LoadedSuccessfully { get; }
        string ProductId { get;  }
        IProductPackModel Product { get; }
        Exception LoadException { get; }
        string FolderName { get; }
    }
}
