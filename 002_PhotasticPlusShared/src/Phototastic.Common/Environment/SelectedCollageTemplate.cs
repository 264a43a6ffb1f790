/*
 * Keeps the user's chosen collage template in a binary key-value store under one fixed key, so the
 * choice outlives the process. An in-memory copy is also kept, but it is used only for the
 * design's source container name.
 */
using System;
using Phototastic.Common.CollageStore.Templates;
using Galdaria.Common.Portable.Storage.Interfaces;

namespace Phototastic.Common.Environment
{
    public class SelectedCollageTemplate
    {
        const string SelectedTemplateKey = nameof(SelectedTemplateKey);
        public enum SelectedTemplateType {None, NormalTemplate, DesignTemplate}
        private readonly IKeyValueStore _protoStore;

        private ICollageTemplate _selectedTemplate;

        public string DesignSourceAssetContainerName => (_selectedTemplate as CollageStateTemplate)?.SourceAssetContainerName;
        // Constructors
        public SelectedCollageTemplate(IKeyValueStore binaryStore)
        {
            _protoStore = binaryStore;
        }

        // Methods
        public void SetSelectedTemplate(ICollageTemplate template)
        {
            _selectedTemplate = template;
            _protoStore.Backup(SelectedTemplateKey, template);
        }

        /// <summary>
        /// Reads from the store, not from the in-memory field. It tries the stored payload as a
        /// CollageTemplate, then as a CollageStateTemplate, and returns null when both reads throw.
        /// </summary>
        public ICollageTemplate GetSelectedTemplate()
        {
            try
            {
                return _protoStore.Restore<CollageTemplate>(SelectedTemplateKey);
            }
            catch (Exception)
            {
            }

            try
            {
                return _protoStore.Restore<CollageStateTemplate>(SelectedTemplateKey);
            }
            catch (Exception)
            {
            }

            return null;
        }

        public void DeleteSelectedTemplate()
        {
            _selectedTemplate = null;
            // Checks the key first, so deleting when nothing is saved does nothing to the store.
            if (_protoStore.ContainsKey(SelectedTemplateKey)) _protoStore.RemoveKey(SelectedTemplateKey);
        }
    }
}
