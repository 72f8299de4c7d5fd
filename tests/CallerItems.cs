/*
 * Supplies the fixtures the tests share: a caller-side item type that implements every item
 * interface the library accepts, plus sample device, profile and job XML. CallerItem has only
 * plain auto-properties, so a test can set any mix, such as whether quality or the subtitle mode
 * may be written. Samples.Job embeds Samples.Profile and takes optional embedded-job XML. Its
 * DeviceGUID names the Phone device from Samples.Devices, so a container loaded with those devices
 * can find it.
 */
using System.Xml.Linq;
using Ellemex.Recode.CommonContracts;
using Xunit;

// ProfileAttributeItem keeps one static cache per value type, which the library does not lock.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ellemex.Recode.JobManager.Tests
{
	/// <summary>
	/// The caller's source item: a media item with quality, a subtitle mode and its own audio
	/// attributes.
	/// </summary>
	public class CallerItem : ICompressableItem, IMediaItem, ISubtitleStream, IAudioStreamWithProfile
	{
		public string UniqueId { get; set; }
		public bool Enabled { get; set; }
		public int Index { get; set; }
		public int Rotate { get; set; }
		public TrimRange Trim { get; set; }
		public CropRect Crop { get; set; }
		public CropMode CropMode { get; set; }
		public CropAspectRatio CropAspect { get; set; }
		public bool IsSpliteByChapter { get; set; }
		public double Quality { get; set; }
		/// <summary>
		/// Tests flip this to choose between the plain and the compressable snapshot kinds, and to
		/// check that Apply leaves Quality alone when it is false.
		/// </summary>
		public bool CanSetQuality { get; set; }
		public int SubtitleOutputMode { get; set; }
		/// <summary>
		/// When this is false, the tests expect Apply to keep the item's own SubtitleOutputMode.
		/// </summary>
		public bool IsSubtitleOutputModeSupported { get; set; }
		public ProfileAudioAttributes AudioAttributes { get; set; }
	}

	/// <summary>
	/// XML that the tests load, as a caller's files hold it.
	/// </summary>
	public static class Samples
	{
		/// <summary>
		/// Device GUIDs that the samples and the tests share; Tablet is also looked up in lower
		/// case to check that matching ignores case.
		/// </summary>
		public const string Phone = "{6F1C2A10-0000-4000-8000-000000000001}";
		public const string Tablet = "{6F1C2A10-0000-4000-8000-000000000002}";

		public static RecodeDevice[] Devices()
		{
			return new[]
			{
				new RecodeDevice(Parse($"<Device GUID='{Phone}' Name='Phone' DefaultProfileGUID='p1' />")),
				new RecodeDevice(Parse($"<Device GUID='{Tablet}' Name='Tablet' DefaultProfileGUID='p2' />")),
			};
		}

		/// <summary>
		/// The Capabilities block feeds each attribute's supported values, and its last Attribute
		/// has no Name. The Tape media type is not a MediaSourceType member, so the profile tests
		/// expect it to load as Unknown.
		/// </summary>
		public const string Profile = """
			<BaseProfile ProfileName="Phone HD" GUID="p1" DeviceGUID="d1" ParentGUID="base" ContainerID="MPG4" TargetTypeID="FileSize">
			  <VideoAttributes VideoFormatID="H264" VideoBitRateModeID="VBR" VideoQuality="0.65" ResolutionID="Custom" ResolutionX="1280" ResolutionY="720" MaxKeyframeInterval="250" />
			  <AudioAttributes AudioFormatID="AAC" AudioBitRateID="Kbps128" AudioBitRateModeID="CBR" AudioSamplingRateID="Unknown" AudioChannelID="Unknown" BitsPerSample="16" />
			  <Capabilities>
			    <Attribute Name="ContainerID"><SupportedID>MPG4</SupportedID><SupportedID>MKV</SupportedID></Attribute>
			    <Attribute Name="VideoFormatID"><SupportedID>H264</SupportedID><SupportedID>HEVC</SupportedID></Attribute>
			    <Attribute Name="MaxKeyframeInterval"><SupportedID>25</SupportedID><SupportedID>250</SupportedID></Attribute>
			    <Attribute Name="AudioBitRateID"><SupportedID>Kbps64</SupportedID><SupportedID>Kbps320</SupportedID></Attribute>
			    <Attribute><SupportedID>H264</SupportedID></Attribute>
			  </Capabilities>
			  <BitrateLimitations><BitrateLimitation VideoFormatID="H264" Minimum="500" Maximum="8000" /></BitrateLimitations>
			  <SupportedMediaTypes><MediaType>VideoFile</MediaType><MediaType>Tape</MediaType></SupportedMediaTypes>
			  <SupportedOptions><Option>TargetSize</Option></SupportedOptions>
			</BaseProfile>
			""";

		public static string Job(string embeddedJobs = "")
		{
			// The root carries values that differ from a new job's defaults. The item list mixes a
			// plain item, a compressable one and an element of another name, which the job tests
			// expect to be skipped.
			return $"""
				<Job GUID="j1" DeviceGUID="{Phone}" Title="Holiday" Copies="2" JobState="Running" JobType="3" MediaType="VideoFile" DeleteSource="true" TargetPath="/out" GlobalVideoQuality="0.8">
				  {Profile}
				  <MediaSourceItems>
				    <MediaSourceItem ID="plain" Enabled="true" Rotate="90" />
				    <MediaSourceCompressableItem ID="item-1" Enabled="false" Quality="0.75" />
				    <Other ID="ignored" />
				  </MediaSourceItems>
				  <MediaSourceSubtitles><SubtitleAttributes SubtitlePath="/en.srt" SubtitleIndex="2" /></MediaSourceSubtitles>
				  {embeddedJobs}
				</Job>
				""";
		}

		public static XElement Parse(string xml)
		{
			return XElement.Parse(xml);
		}
	}
}
