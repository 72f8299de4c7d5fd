/*
 * Checks RecodeBaseProfile against the Samples profile: capabilities, the Mpeg4 flag, bitrate
 * limitations, media types and options, saving, CopyFrom and IsEqualTo. Load parses a fresh
 * profile on each call, so one test's changes never reach another. Some tests save and reload to
 * confirm that a value survives the XML round trip.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using Xunit;

namespace Ellemex.Recode.JobManager.Tests
{
	public class ProfileTests
	{
		private static RecodeBaseProfile Load(bool isSupportMpeg4Encoding = true)
		{
			return new RecodeBaseProfile(Samples.Parse(Samples.Profile), isSupportMpeg4Encoding);
		}

		[Fact]
		public void CapabilitiesFillSupportedValuesAndSurviveASave()
		{
			// Loading the saved output, not the sample, shows that capabilities are written back
			// and read again.
			RecodeBaseProfile profile = new RecodeBaseProfile(Load().SaveToNode());

			Assert.Equal(new[] { VideoEncoding.H264, VideoEncoding.HEVC }, profile.VideoFormatID.SupportedIDs);
			Assert.Equal(new int?[] { 25, 250 }, profile.MaxKeyframeInterval.SupportedIDs);
			Assert.Equal(new[] { AudioBitRate.Kbps64, AudioBitRate.Kbps320 }, profile.Audio.AudioBitRateID.SupportedIDs);
			Assert.Equal((VideoEncoding.H264, BitrateMode.VBR, 0.65, 250, 16), (profile.VideoFormatID.ID, profile.VideoBitRateModeID.ID, profile.VideoQuality, profile.MaxKeyframeInterval.ID, profile.Audio.BitsPerSample.ID));
		}

		[Fact]
		public void Mpg4IsReplacedOnlyWhenMpeg4EncodingIsNotSupported()
		{
			// Only a false flag turns the sample's MPG4 into MKV.
			Assert.Equal(ContainerFormats.MKV, Load(false).ContainerID.ID);
			Assert.Equal(ContainerFormats.MPG4, Load(true).ContainerID.ID);
		}

		[Fact]
		public void BitrateLimitationsAreScaledAndWrittenBack()
		{
			RecodeBaseProfile profile = Load();

			Assert.True(profile.HasBitrateLimitation(VideoEncoding.H264));
			Assert.False(profile.HasBitrateLimitation(VideoEncoding.HEVC));
			// The XML gives 500 and 8000, and the getter returns them times 1000, while the save
			// writes the unscaled text.
			Assert.Equal(Tuple.Create(500000, 8000000), profile.GetBitrateLimitation(VideoEncoding.H264));
			XElement limitation = profile.SaveToNode().Element("BitrateLimitations").Element("BitrateLimitation");
			Assert.Equal(("H264", "500", "8000"), (limitation.Attribute("VideoFormatID").Value, limitation.Attribute("Minimum").Value, limitation.Attribute("Maximum").Value));
		}

		[Fact]
		public void UnknownMediaTypeTextFallsBackToUnknown()
		{
			RecodeBaseProfile profile = Load();

			// The sample's Tape text is not a MediaSourceType member, so it loads as Unknown and
			// keeps its place in the list.
			Assert.Equal(new[] { MediaSourceType.VideoFile, MediaSourceType.Unknown }, profile.SupportedMediaTypes);
			Assert.Equal(new[] { SupportedProfileOptions.TargetSize }, profile.SupportedOptions);
		}

		[Fact]
		public void UserDefinedProfileSavesNoCapabilitiesAndUnknownFormatNoVideoAttributes()
		{
			RecodeBaseProfile profile = Load();
			profile.IsUserDefined = true;
			XElement saved = profile.SaveToNode();

			// A user-defined profile drops capabilities, limitations and options, but keeps its
			// video attributes until the format becomes Unknown.
			Assert.Null(saved.Element("Capabilities"));
			Assert.Null(saved.Element("BitrateLimitations"));
			Assert.Null(saved.Element("SupportedOptions"));
			Assert.NotEmpty(saved.Element("VideoAttributes").Attributes());

			profile.VideoFormatID.ID = VideoEncoding.Unknown;
			Assert.Empty(profile.SaveToNode().Element("VideoAttributes").Attributes());
		}

		[Fact]
		public void CopyFromTakesQualityOnlyOnFullCopyAndKeepsACustomQualityWhenPrivate()
		{
			RecodeBaseProfile source = Load();
			source.HasCustomVideoQuality = true;

			RecodeBaseProfile full = new RecodeBaseProfile();
			full.CopyFrom(source, true);
			// A full copy takes the source's quality, its custom flag and its bitrate mode.
			Assert.Equal((0.65, true, BitrateMode.VBR), (full.VideoQuality, full.HasCustomVideoQuality, full.VideoBitRateModeID.ID));

			RecodeBaseProfile custom = new RecodeBaseProfile { HasCustomVideoQuality = true, VideoQuality = 0.2 };
			custom.VideoBitRateModeID.ID = BitrateMode.CBR;
			// The third argument keeps a target's own custom quality and bitrate mode, so 0.2 and
			// CBR survive here.
			custom.CopyFrom(source, true, true);
			Assert.Equal((0.2, BitrateMode.CBR), (custom.VideoQuality, custom.VideoBitRateModeID.ID));

			RecodeBaseProfile notCustom = new RecodeBaseProfile();
			// A target without custom quality still takes 0.65, and its flag stays false.
			notCustom.CopyFrom(source, true, true);
			Assert.Equal((0.65, false), (notCustom.VideoQuality, notCustom.HasCustomVideoQuality));
		}

		[Fact]
		public void PartialCopyFillsOnlyUnknownBitrateModeAndTargetType()
		{
			RecodeBaseProfile source = Load();

			RecodeBaseProfile unknown = new RecodeBaseProfile();
			unknown.CopyFrom(source, false);
			// A partial copy leaves VideoQuality at 0.5 but fills the Unknown bitrate mode and
			// target type from the source.
			Assert.Equal((0.5, BitrateMode.VBR, TargetType.FileSize), (unknown.VideoQuality, unknown.VideoBitRateModeID.ID, unknown.TargetTypeID.ID));
			Assert.Equal(ContainerFormats.MPG4, unknown.ContainerID.ID);

			RecodeBaseProfile set = new RecodeBaseProfile();
			set.VideoBitRateModeID.ID = BitrateMode.CBR;
			set.TargetTypeID.ID = TargetType.FileSize;
			source.TargetTypeID.ID = TargetType.Unknown;
			// Values that are already set, CBR and FileSize, are kept even though the source's
			// target type is now Unknown.
			set.CopyFrom(source, false);
			Assert.Equal((BitrateMode.CBR, TargetType.FileSize), (set.VideoBitRateModeID.ID, set.TargetTypeID.ID));
		}

		[Fact]
		public void IsEqualToCountsResolutionSizeOnlyForCustom()
		{
			RecodeBaseProfile a = Load();
			RecodeBaseProfile b = Load();
			b.ResolutionX = 640;

			// With Custom resolution, an X of 1280 against 640 makes the two profiles differ.
			Assert.False(a.IsEqualTo(b));
			a.ResolutionID.ID = b.ResolutionID.ID = Resolution.Unknown;
			// Under Unknown resolution the size is ignored, so the two match again.
			Assert.True(a.IsEqualTo(b));
			b.ContainerID.ID = ContainerFormats.MKV;
			Assert.False(a.IsEqualTo(b));
			Assert.False(a.IsEqualTo(null));
		}
	}
}
