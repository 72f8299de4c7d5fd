/*
 * Crop margins for the four edges, set once by the constructor; no member changes them afterwards,
 * since every setter is private.
 */
namespace Ellemex.Recode.CommonContracts
{
	/// <summary>
	/// Pixels cropped from each edge.
	/// </summary>
	public class CropRect
	{
		public int Left { get; private set; }

		public int Top { get; private set; }

		public int Right { get; private set; }

		public int Bottom { get; private set; }

		public CropRect(int left, int top, int right, int bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}
	}
}
