/*
 * Checks how JobMediaSourceItemFactory snapshots a caller item, how Apply writes a snapshot back
 * onto a caller item, and how snapshots save and reload. Item builds a CallerItem with every field
 * set away from its default, so a lost value shows up as a mismatch. Its flag decides whether
 * quality may be set.
 */
using System;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using Xunit;

namespace Ellemex.Recode.JobManager.Tests
{
	public class SourceItemTests
	{
		private static CallerItem Item(bool canSetQuality)
		{
			ProfileAudioAttributes audio = new ProfileAudioAttributes();
			audio.AudioFormatID.ID = AudioEncoding.AAC;
			return new CallerItem
			{
				UniqueId = "clip", Enabled = true, Index = 4, Rotate = 90, IsSpliteByChapter = true,
				Trim = new TrimRange { Start = TimeSpan.FromSeconds(5), End = TimeSpan.FromMinutes(2) },
				Crop = new CropRect(1, 2, 3, 4), CropMode = CropMode.Auto, CropAspect = CropAspectRatio.Ratio16x9,
				Quality = 0.7, CanSetQuality = canSetQuality, SubtitleOutputMode = 2, IsSubtitleOutputModeSupported = true,
				AudioAttributes = audio,
			};
		}

		[Fact]
		public void CreateGivesTheCompressableKindOnlyWhenQualityCanBeSet()
		{
			// Quality 0.7 is carried only by the compressable kind, which a CanSetQuality of true
			// selects.
			Assert.Equal(0.7, Assert.IsType<JobMediaSourceCompressableItem>(JobMediaSourceItemFactory.Create(Item(true))).Quality);
			Assert.IsType<JobMediaSourceItem>(JobMediaSourceItemFactory.Create(Item(false)));
		}

		[Fact]
		public void ApplyWritesTheSnapshotBack()
		{
			JobMediaSourceItem snapshot = JobMediaSourceItemFactory.Create(Item(true));
			CallerItem target = new CallerItem { Index = 9, Quality = 0.1, CanSetQuality = true, IsSubtitleOutputModeSupported = true, AudioAttributes = new ProfileAudioAttributes() };
			ProfileAudioAttributes ownAudio = target.AudioAttributes;
			// The target's own audio attributes hold supported lists before Apply, to show which
			// of them Apply keeps.
			ownAudio.AudioChannelID.SetSupportedIDs(new[] { "Unknown" });
			ownAudio.AudioBitRateID.SetSupportedIDs(new[] { "Kbps64" });

			snapshot.Apply(target);

			Assert.Equal((true, 4, 90, true, CropMode.Auto, CropAspectRatio.Ratio16x9, 0.7, 2), (target.Enabled, target.Index, target.Rotate, target.IsSpliteByChapter, target.CropMode, target.CropAspect, target.Quality, target.SubtitleOutputMode));
			Assert.Equal(3, target.Crop.Right);
			// Apply writes into the item's existing audio object instead of replacing it: the
			// format becomes AAC while the bit rate's supported list stays Kbps64.
			Assert.Same(ownAudio, target.AudioAttributes);
			Assert.Equal(AudioEncoding.AAC, ownAudio.AudioFormatID.ID);
			Assert.Equal(new[] { AudioBitRate.Kbps64 }, ownAudio.AudioBitRateID.SupportedIDs);
		}

		[Fact]
		public void ApplyKeepsTheItemsOwnIndexQualityAndSubtitleModeWhereNotAllowed()
		{
			JobMediaSourceItem snapshot = JobMediaSourceItemFactory.Create(Item(true));
			// -1 is the value an item loads with when Index is absent, and Apply then keeps the
			// target's own index.
			snapshot.Index = -1;
			CallerItem target = new CallerItem { Index = 9, Quality = 0.1, CanSetQuality = false, SubtitleOutputMode = 1, IsSubtitleOutputModeSupported = false, AudioAttributes = new ProfileAudioAttributes() };

			snapshot.Apply(target);

			// Quality and SubtitleOutputMode also stay, because the target forbids setting them.
			Assert.Equal((9, 0.1, 1), (target.Index, target.Quality, target.SubtitleOutputMode));
		}

		[Fact]
		public void SavedSnapshotLoadsBackWithTrimCropAndAudio()
		{
			// The inner Create snapshots the caller item, SaveToNode turns it into XML, and the
			// outer Create parses that XML back.
			JobMediaSourceItem loaded = JobMediaSourceItemFactory.Create(JobMediaSourceItemFactory.Create(Item(true)).SaveToNode());

			JobMediaSourceCompressableItem item = Assert.IsType<JobMediaSourceCompressableItem>(loaded);
			Assert.Equal(("clip", true, 4, 90, true, 0.7, 2), (item.UniqueID, item.Enabled, item.Index, item.Rotate, item.IsSpliteByChapter, item.Quality, item.SubtitleOutputMode));
			Assert.Equal((TimeSpan.FromSeconds(5), TimeSpan.FromMinutes(2)), (item.Trim.Start, item.Trim.End));
			Assert.Equal((1, 2, 3, 4), (item.Crop.Left, item.Crop.Top, item.Crop.Right, item.Crop.Bottom));
			Assert.Equal((CropMode.Auto, CropAspectRatio.Ratio16x9), (item.CropMode, item.CropAspect));
			Assert.Equal(AudioEncoding.AAC, item.AudioAttributes.AudioFormatID.ID);
		}

		[Fact]
		public void OmittedValuesLoadAsTheirFallbacks()
		{
			// TrimStart cannot be parsed, so it falls back to zero; each missing value takes its
			// default.
			JobMediaSourceItem item = JobMediaSourceItemFactory.Create(Samples.Parse("<MediaSourceItem ID='x' Enabled='false' TrimStart='bad' />"));

			Assert.Equal((-1, TimeSpan.Zero, TimeSpan.FromTicks(-1), CropMode.None, CropAspectRatio.Unknown), (item.Index, item.Trim.Start, item.Trim.End, item.CropMode, item.CropAspect));
			// Without an audio child element, AudioAttributes stays null.
			Assert.Null(item.AudioAttributes);
			// An Index of -1 is left out of the saved element.
			Assert.Null(item.SaveToNode().Attribute("Index"));
		}
	}
}
