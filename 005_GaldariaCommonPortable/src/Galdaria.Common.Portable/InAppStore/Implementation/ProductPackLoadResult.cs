/*
 * Holds the outcome of loading one product pack: either the pack model or the exception, plus the
 * folder it came from.
 */
using System;
using Galdaria.Common.Portable.InAppStore.Assets;
using Galdaria.Common.Portable.InAppStore.Interfaces;
using System.IO;

namespace Galdaria.Common.Portable.InAppStore.Implementation
{
    public class ProductPackLoadResult : IProductPackLoadResult
    {
        /// <summary>
        /// Success needs a non-blank ProductId, a product and no exception, so a result built with
        /// the exception constructor is never successful.
        /// </summary>
        public bool LoadedSuccessfully { get { return !string.IsNullOrWhiteSpace(ProductId) && Product != null && LoadException == null; } }

        public string ProductId { get; private set; } //folderName
        public IProductPackModel Product { get; private set; }
        public Exception LoadException { get; private set; }
        public string FolderName { get; private set; }

        public ProductPackLoadResult(Exception loadException, string folderName)
        {
            this.LoadException = loadException;
            this.FolderName = folderName;
            this.ProductId = Path.GetDirectoryName(folderName);
        }

        /// <summary>
        /// product must be non-null; the result takes its id from the product itself.
        /// </summary>
        public ProductPackLoadResult(IProductPackModel product, string folderName)
        {
            this.Product = product;
            this.ProductId = product.ProductId;
            FolderName = folderName;
        }

    }
}
