// Stands in for Bravador.SvgForXaml's CSS declaration block: the properties of an inline style="..." attribute.
using System;
using System.Collections.Generic;

namespace Bravador.SvgForXaml.Css
{
    public class CssStyleDeclaration
    {
        private readonly Dictionary<string, string> _properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public CssStyleDeclaration(string cssText)
        {
            foreach (var declaration in (cssText ?? "").Split(';'))
            {
                var colon = declaration.IndexOf(':');
                if (colon > 0)
                {
                    _properties[declaration.Substring(0, colon).Trim()] = declaration.Substring(colon + 1).Trim();
                }
            }
        }

        /// <summary>The value of the property, or null when the style does not set it.</summary>
        public ICssValue GetPropertyValue(string name)
        {
            return _properties.TryGetValue(name, out var value) ? new CssValue(value) : null;
        }
    }
}
