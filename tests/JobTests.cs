/*
 * Checks RecodeJob loading, saving, copying, logging and its item list, mostly against the Samples
 * job XML. The first test loads the sample, saves it and loads the result again, so every
 * assertion there covers both directions.
 */
using System.Linq;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using Xunit;

namespace Ellemex.Recode.JobManager.Tests
{
	public class JobTests
	{
		[Fact]
		public void SaveAndLoadKeepAttributesProfileItemsAndSubtitles()
		{
			RecodeJob job = new RecodeJob(new RecodeJob(Samples.Parse(Samples.Job())).SaveToNode());

			Assert.Equal(("j1", Samples.Phone, "Holiday", 2, RecodeJobState.Running, 3, MediaSourceType.VideoFile, true, "/out"),
				(job.GUID, job.DeviceGUID, job.Title, job.Copies, job.JobState, job.JobType, job.MediaType, job.DeleteSource, job.TargetPath));
			Assert.Equal("Phone HD", job.BaseProfile.ProfileName);
			Assert.Equal(VideoEncoding.H264, job.BaseProfile.VideoFormatID.ID);
			// The Other element is skipped, leaving the two media source items; sorting makes the
			// check independent of how the job orders them.
			Assert.Equal(new[] { "item-1", "plain" }, job.AllJobMediaSourceItems.Select(i => i.UniqueID).OrderBy(s => s));
			Assert.Equal(90, job.GetJobMediaSourceItem("plain").Rotate);
			// A MediaSourceItem element loads as the plain kind, and a MediaSourceCompressableItem
			// element as the compressable one.
			Assert.IsNotType<JobMediaSourceCompressableItem>(job.GetJobMediaSourceItem("plain"));
			Assert.Equal(0.75, Assert.IsType<JobMediaSourceCompressableItem>(job.GetJobMediaSourceItem("item-1")).Quality);
			ProfileSubtitleAttributes subtitle = Assert.Single(job.JobSubtitles);
			Assert.Equal(("/en.srt", 2), (subtitle.Path, subtitle.Index));
		}

		[Fact]
		public void NullElementLeavesDefaults()
		{
			RecodeJob job = new RecodeJob(null);

			// A null element leaves an empty GUID, one copy, Idle state, Unknown media and no
			// items.
			Assert.Equal(("", 1, RecodeJobState.Idle, MediaSourceType.Unknown, 0), (job.GUID, job.Copies, job.JobState, job.MediaType, job.JobMediaSourceItemCount));
		}

		[Fact]
		public void CopyFromClonesItemsAndKeepsTheSourceDeviceGuid()
		{
			RecodeJob source = new RecodeJob(Samples.Parse(Samples.Job()));
			RecodeJob copy = new RecodeJob();

			Assert.True(copy.CopyFrom(source));
			// Changing the copy's item leaves the source's item at 90, so items are cloned rather
			// than shared.
			copy.GetJobMediaSourceItem("plain").Rotate = 180;

			Assert.Equal(90, source.GetJobMediaSourceItem("plain").Rotate);
			// The copy keeps the source's DeviceGUID text while its Device stays null.
			Assert.Null(copy.Device);
			Assert.Equal(Samples.Phone, copy.DeviceGUID);
			Assert.Equal(("j1", "Phone HD", 2), (copy.GUID, copy.BaseProfile.ProfileName, copy.JobMediaSourceItemCount));
			// A null source returns false.
			Assert.False(copy.CopyFrom(null));
		}

		[Fact]
		public void DumpLogListsTheFields()
		{
			string log = new RecodeJob(Samples.Parse(Samples.Job())).DumpLog();

			Assert.Contains("GUID: j1", log);
			Assert.Contains("Copies: 2", log);
			Assert.Contains("JobState: Running", log);
			Assert.Contains("DeleteSource: True", log);
		}

		[Fact]
		public void AddJobMediaSourceItemReplacesByUniqueIdAndUnknownIdGivesNull()
		{
			RecodeJob job = new RecodeJob(Samples.Parse(Samples.Job()));
			JobMediaSourceItem replacement = new JobMediaSourceItem { UniqueID = "plain" };

			// The replacement shares the UniqueID plain, so it takes that item's place and the
			// count stays at 2.
			job.AddJobMediaSourceItem(replacement);

			Assert.Equal(2, job.JobMediaSourceItemCount);
			Assert.Same(replacement, job.GetJobMediaSourceItem("plain"));
			Assert.Null(job.GetJobMediaSourceItem("missing"));
		}
	}
}
