/*
 * Checks the tile layout arithmetic of the template stitcher. A variable horizontal stitch is
 * expected to keep each photo's aspect ratio at one shared height, with tiles placed edge to edge
 * along the x axis. A fixed vertical stitch is expected to stack equal tiles at multiples of the
 * tile height.
 */
using System.Collections.Generic;
using System.Linq;
using Galdaria.Common.Portable.Geometry;
using Phototastic.Common.CollageStore;
using Xunit;

namespace Common.Tests
{
	public class TemplateStitcherTests
	{
		public TemplateStitcherTests()
		{
			// Reading Instance runs its initializer, which registers the shared environment before
			// any stitching.
			Assert.NotNull(TestEnvironment.Instance);
		}

		[Fact]
		public void HorizontalStitchPutsThePhotosSideBySideInTheirAspects()
		{
			var sizes = new List<Size2> { new Size2(400, 200), new Size2(200, 400) };

			// Three tiles from two sizes: the checks fix only the first two aspect ratios (400/200
			// = 2 and 200/400 = 0.5), and the third tile only has to share the height and follow
			// on in x.
			var state = TemplateStitcher.GetStitchFromSizes(TemplateStitcher.Orientation.Horizontal, 3, TemplateStitcher.Type.Variable, sizes);

			Assert.Equal(3, state.TileStates.Count);
			var tiles = state.TileStates;
			Assert.All(tiles, t => Assert.Equal(0, t.Y));
			Assert.All(tiles, t => Assert.Equal(tiles[0].Height, t.Height));
			Assert.Equal(2f, tiles[0].Width / tiles[0].Height, 3);
			Assert.Equal(0.5f, tiles[1].Width / tiles[1].Height, 3);
			for (var i = 1; i < tiles.Count; i++) Assert.Equal(tiles[i - 1].X + tiles[i - 1].Width, tiles[i].X, 3);
			Assert.Equal(tiles.Sum(t => t.Width), state.Width, 2);
			Assert.Equal(tiles[0].Height, state.Height);
		}

		[Fact]
		public void FixedVerticalStitchStacksEqualTiles()
		{
			var state = TemplateStitcher.GetFixedSizeStitch(4, new Size2(300, 200), TemplateStitcher.Orientation.Vertical);

			Assert.Equal(4, state.TileStates.Count);
			Assert.All(state.TileStates, t => Assert.Equal((0f, 300f, 200f), (t.X, t.Width, t.Height)));
			// Each tile is 200 high, so the tops fall at 0, 200, 400 and 600, and the total height
			// is 4 × 200 = 800.
			Assert.Equal(new[] { 0f, 200f, 400f, 600f }, state.TileStates.Select(t => t.Y));
			Assert.Equal(800f, state.Height);
			Assert.True(state.IsNormalCollage);
		}
	}
}
