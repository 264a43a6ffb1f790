/*
 * Pairs a data template name with the view model to render through it, so one list can mix item
 * kinds. Each setter ignores an equal value and otherwise raises a change for its own property.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using GalaSoft.MvvmLight;

namespace Phototastic.Common.ProductAssets
{
    public class DataTemplateAndDataContext : ObservableObject
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string dataTemplate;
        public string DataTemplate
        {
            get => dataTemplate;
            set
            {
                // Ordinal comparison: names differing only in case count as a change.
                if (string.Equals(dataTemplate, value, System.StringComparison.Ordinal)) return;
                dataTemplate = value;
                RaisePropertyChanged(nameof(DataTemplate));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ObservableObject dataContext;
        public ObservableObject DataContext
        {
            get => dataContext;
            set
            {
                // Uses object equality, so assigning the same view model instance raises nothing.
                if (Equals(dataContext, value)) return;
                dataContext = value;
                RaisePropertyChanged(nameof(DataContext));
            }
        }
    }
}
