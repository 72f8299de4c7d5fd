namespace Ellemex.Recode.CommonContracts
{
	/// <summary>
	/// A source item with media settings, implemented by the library's caller.
	/// </summary>
	public interface IMediaItem
	{
		int Rotate { get; set; }

		TrimRange Trim { get; set; }

		CropRect Crop { get; set; }

		CropMode CropMode { get; set; }

		CropAspectRatio CropAspect { get; set; }

		bool IsSpliteByChapter { get; set; }
	}
}
