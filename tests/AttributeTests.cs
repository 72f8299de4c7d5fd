/*
 * Tests for the profile attribute classes: loading from XML or strings, saving back, copying,
 * equality checks, and clamping values to a list of supported values. Each test builds attributes
 * in memory or from an inline XML sample, runs one save, load or copy, and checks the results
 * together as a tuple.
 */
using System.Linq;
using System.Xml.Linq;
using Ellemex.Recode.CommonContracts.Encoding;
using Xunit;

namespace Ellemex.Recode.JobManager.Tests
{
	public class AttributeTests
	{
		[Fact]
		public void AudioAttributesRoundTripWithACustomBitRate()
		{
			// A bit rate of 96 is not a named member, so it is expected to load as the Custom
			// member with NumValue holding 96.
			ProfileAudioAttributes audio = new ProfileAudioAttributes(Samples.Parse("<AudioAttributes AudioFormatID='AAC' AudioBitRateID='96' AmpFactor='500' BitsPerSample='24' CompressionLevel='0' />"));

			XElement saved = audio.SaveToNode();
			ProfileAudioAttributes loaded = new ProfileAudioAttributes(saved);

			Assert.Equal("96", saved.Attribute("AudioBitRateID").Value);
			// The tuple checks that every attribute survived the save and reload, including the
			// numeric value behind the Custom bit rate.
			Assert.Equal((AudioBitRate.Custom, 96, 500, 24, 0), (loaded.AudioBitRateID.ID, loaded.AudioBitRateID.NumValue, loaded.AmpFactor, loaded.BitsPerSample.ID, loaded.CompressionLevel));
			Assert.True(loaded.IsEqualTo(audio));
			// Changing only the bit rate to 128 is enough to make IsEqualTo report a difference.
			loaded.AudioBitRateID.LoadFromString("128");
			Assert.False(loaded.IsEqualTo(audio));
			Assert.False(audio.IsEqualTo(null));
		}

		[Fact]
		public void AudioCopyFromKeepsTheSupportedListsAndExtendedAttributesGoByName()
		{
			ProfileAudioAttributes source = new ProfileAudioAttributes();
			source.AudioBitRateID.ID = AudioBitRate.Kbps320;
			// The source's supported list for AudioBitRateID holds Kbps320, and the target's holds
			// Kbps64.
			source.CreateExtendedAttributes("AudioBitRateID", new[] { "Kbps320" });
			ProfileAudioAttributes target = new ProfileAudioAttributes();
			target.CreateExtendedAttributes("BitsPerSample", new[] { "16", "24" });
			target.CreateExtendedAttributes("AudioBitRateID", new[] { "Kbps64" });
			// A second list is registered under the same name in lower case, so the test can show
			// which list the target ends up with.
			target.CreateExtendedAttributes("audiobitrateid", new[] { "Kbps128" });

			target.CopyFrom(source);

			// CopyFrom copies the current value, but the target keeps its own list, Kbps64. It
			// takes neither the source's Kbps320 nor the Kbps128 set under the lower-case name.
			Assert.Equal(AudioBitRate.Kbps320, target.AudioBitRateID.ID);
			Assert.Equal(new[] { AudioBitRate.Kbps64 }, target.AudioBitRateID.SupportedIDs);
			Assert.Equal(new int?[] { 16, 24 }, target.BitsPerSample.SupportedIDs);
		}

		[Fact]
		public void SubtitleAttributesRoundTripAndResetNegativeValuesOnSave()
		{
			ProfileSubtitleAttributes subtitle = new ProfileSubtitleAttributes(3, "/de.srt", 1)
			{
				IsForceSubtitle = true, Delay = 40, SourceFramerate = 25.0, OldFramerateIndex = 2, SubtitleTagIndex = 1,
			};

			ProfileSubtitleAttributes loaded = new ProfileSubtitleAttributes(subtitle.SaveToNode());

			Assert.Equal((3, "/de.srt", 1, true, 40, 25.0, 2, 1), (loaded.Index, loaded.Path, loaded.CombineIndex, loaded.IsForceSubtitle, loaded.Delay, loaded.SourceFramerate, loaded.OldFramerateIndex, loaded.SubtitleTagIndex));
			// Negative values here mean the attribute is not set. Saving is expected to leave
			// these attributes out of the node.
			loaded.OldFramerateIndex = -1;
			loaded.SourceFramerate = -1.0;
			loaded.SubtitleTagIndex = -1;
			XElement saved = loaded.SaveToNode();
			Assert.Null(saved.Attribute("SubtitleOldFramerate"));
			Assert.Null(saved.Attribute("SourceFramerate"));
			Assert.Null(saved.Attribute("SubtitleTagIndex"));
			// SaveToNode also changes the object: the three unset values become 5, 30.0 and 0.
			Assert.Equal((5, 30.0, 0), (loaded.OldFramerateIndex, loaded.SourceFramerate, loaded.SubtitleTagIndex));
		}

		[Fact]
		public void SubtitleCopyFromCopiesOnlyIndexCombineIndexAndPath()
		{
			ProfileSubtitleAttributes copy = new ProfileSubtitleAttributes(new ProfileSubtitleAttributes(3, "/de.srt", 1) { IsForceSubtitle = true, Delay = 40 });

			// The copy constructor brings over only Index, Path and CombineIndex. The force flag
			// and the delay fall back to false and 0.
			Assert.Equal((3, "/de.srt", 1, false, 0), (copy.Index, copy.Path, copy.CombineIndex, copy.IsForceSubtitle, copy.Delay));
			// Equality holds against a two-argument instance with the same index and path, and
			// fails when only the path differs.
			Assert.True(copy.IsEqualTo(new ProfileSubtitleAttributes(3, "/de.srt")));
			Assert.False(copy.IsEqualTo(new ProfileSubtitleAttributes(3, "/en.srt")));
		}

		[Fact]
		public void EnumAttributeLoadsNamesCustomNumbersAndIgnoresEmptyText()
		{
			ProfileEnumAttribute<AudioBitRate> bitRate = new ProfileEnumAttribute<AudioBitRate>(AudioBitRate.Unknown);

			bitRate.LoadFromString("Kbps128");
			Assert.Equal((AudioBitRate.Kbps128, 128, "Kbps128"), (bitRate.ID, bitRate.NumValue, bitRate.SaveToString()));
			bitRate.LoadFromString("96");
			Assert.Equal((AudioBitRate.Custom, 96, "96"), (bitRate.ID, bitRate.NumValue, bitRate.SaveToString()));
			// Empty text and the unparsable word "fast" both leave the earlier Custom value of 96
			// in place.
			bitRate.LoadFromString("");
			bitRate.LoadFromString("fast");
			Assert.Equal((AudioBitRate.Custom, 96), (bitRate.ID, bitRate.NumValue));

			ProfileEnumAttribute<VideoEncoding> format = new ProfileEnumAttribute<VideoEncoding>(VideoEncoding.H264);
			// The video encoding attribute does not accept the number 96, so it stays H264.
			format.LoadFromString("96");
			Assert.Equal((VideoEncoding.H264, "H264"), (format.ID, format.SaveToString()));
		}

		[Fact]
		public void EnumSupportedIdsDropUnknownAndUnparsableAndBoundTheRange()
		{
			ProfileEnumAttribute<AudioBitRate> bitRate = new ProfileEnumAttribute<AudioBitRate>(AudioBitRate.Unknown);

			// With no supported list, any value passes through unchanged.
			Assert.Equal(100, bitRate.GetValueWithinAllowedRange(100));
			bitRate.SetSupportedIDs(new[] { "Unknown", "Custom", "Kbps64", "kbps96", "Kbps128", "Kbps320" });

			// "Unknown" is dropped. "kbps96" does not match any member's spelling, so it is
			// dropped as well. Custom is kept.
			Assert.Equal(new[] { AudioBitRate.Custom, AudioBitRate.Kbps64, AudioBitRate.Kbps128, AudioBitRate.Kbps320 }, bitRate.SupportedIDs);
			// With supported rates from 64 to 320, the value 500 becomes 320 and 0 becomes 64. The
			// value 100 falls inside the range and is kept as it is, not moved to a listed rate.
			Assert.Equal(new[] { 320, 64, 100 }, new[] { 500, 0, 100 }.Select(bitRate.GetValueWithinAllowedRange));
			bitRate.SetSupportedIDs(null);
			Assert.Empty(bitRate.SupportedIDs);
		}

		[Fact]
		public void IntAndDoubleAttributesParseAndClampToTheSupportedRange()
		{
			ProfileIntAttribute frames = new ProfileIntAttribute(3);
			// "x" and the empty string are skipped, which leaves 8, 16 and 24. The allowed range
			// is therefore 8 to 24.
			frames.SetSupportedIDs(new[] { "8", "x", "", "16", "24" });
			frames.LoadFromString("12");
			Assert.Equal((12, "12"), (frames.ID, frames.SaveToString()));
			frames.LoadFromString("twelve");
			// Text that fails to parse clears the value to null, and null saves as an empty
			// string.
			Assert.Equal((null, ""), (frames.ID, frames.SaveToString()));
			Assert.Equal(new int?[] { 24, 8, 12, null }, new int?[] { 32, 4, 12, null }.Select(frames.GetValueWithinAllowedRange));

			ProfileDoubleAttribute precision = new ProfileDoubleAttribute(null);
			precision.LoadFromString("1.5");
			Assert.Equal((1.5, "1.5"), (precision.ID, precision.SaveToString()));
			precision.LoadFromString("abc");
			Assert.Null(precision.ID);
			// Given in string form, this list stays empty, so the test sets the supported values
			// through the interface property instead.
			precision.SetSupportedIDs(new[] { "0.5" });
			Assert.Empty(precision.SupportedIDs);
			((IProfileAttribute)precision).SupportedAttributes = new object[] { (double?)0.5, (double?)1.0, (double?)2.0 };
			// With a range of 0.5 to 2.0, the value 3.0 becomes 2.0, 0.1 becomes 0.5, and 1.5 is
			// kept.
			Assert.Equal(new double?[] { 2.0, 0.5, 1.5 }, new double?[] { 3.0, 0.1, 1.5 }.Select(precision.GetValueWithinAllowedRange));
		}

		[Fact]
		public void BooleanAttributeClearsOnUnparsableText()
		{
			ProfileBooleanAttribute flag = new ProfileBooleanAttribute(null);

			flag.LoadFromString("true");
			Assert.Equal((true, "True"), (flag.ID, flag.SaveToString()));
			flag.LoadFromString("yes");
			// "yes" does not parse as a boolean, so the value becomes null instead of keeping
			// true.
			Assert.Equal((null, ""), (flag.ID, flag.SaveToString()));
		}

		[Fact]
		public void SupportedAttributesAndSaveOptionsToNodeShowTheSupportedValues()
		{
			ProfileEnumAttribute<VideoEncoding> format = new ProfileEnumAttribute<VideoEncoding>(VideoEncoding.Unknown);
			IProfileAttribute attribute = format;

			// With no supported values, no options node is produced.
			Assert.Null(format.SaveOptionsToNode("VideoFormatID"));
			attribute.SupportedAttributes = new object[] { VideoEncoding.HEVC, VideoEncoding.H264 };

			Assert.Equal(new object[] { VideoEncoding.HEVC, VideoEncoding.H264 }, attribute.SupportedAttributes);
			XElement node = format.SaveOptionsToNode("VideoFormatID");
			Assert.Equal("VideoFormatID", node.Attribute("Name").Value);
			// The SupportedID children are written in the order the values were given, using the
			// member names.
			Assert.Equal(new[] { "HEVC", "H264" }, node.Elements("SupportedID").Select(e => e.Value));
			// Assigning an empty array clears the supported list.
			attribute.SupportedAttributes = new object[0];
			Assert.Empty(format.SupportedIDs);
		}
	}
}
