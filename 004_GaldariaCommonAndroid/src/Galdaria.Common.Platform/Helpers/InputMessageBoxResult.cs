namespace Galdaria.Common.Platform.Helpers
{
    /// <summary>What the user answered in an input dialog (MessageBoxHelper.ShowInputDialog).</summary>
    public class InputMessageBoxResult
    {
        public bool IsCancel { get; set; }

        public string InputText { get; set; }
    }
}
