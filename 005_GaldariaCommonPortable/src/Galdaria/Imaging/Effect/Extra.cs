/*
 * Lists the blend modes for image effects. Each mode has an explicit number starting at 1, so the
 * default value 0 names no mode.
 */
namespace Galdaria.Imaging.Effect
{
	public enum BlendMode
	{
		Multiply = 1,
		Overlay = 2,
		ColorDodge = 3,
		Add = 4,
		ColorBurn = 5,
		Opacity = 6,
		SoftLight = 7,
		Darken = 8,
		DarkerColor = 9,
		Lighten = 10,
		LighterColor = 11,
		Screen = 12,
		LinearDodge = 13,
		HardLight = 14,
		Difference = 15,
		Divide = 16,
		Frame = 17,
		Bokeh = 18,
		LinearLight = 19,
		Normal = 20,
		Exclusion = 21,
		Color = 22,
	}
}
