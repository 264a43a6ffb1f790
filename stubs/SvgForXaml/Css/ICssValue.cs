// Stands in for Bravador.SvgForXaml's CSS value: the text of a style property or presentation attribute.
namespace Bravador.SvgForXaml.Css
{
    public interface ICssValue
    {
        string CssText { get; }
    }

    public class CssValue : ICssValue
    {
        public CssValue(string cssText)
        {
            CssText = cssText;
        }

        public string CssText { get; }

        public override string ToString()
        {
            return CssText;
        }
    }
}
