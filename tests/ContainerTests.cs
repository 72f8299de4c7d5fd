/*
 * Checks how job containers load, look up devices through a RecodeJobManager, and save. Each test
 * builds a fresh manager over the same device array, so Assert.Same can confirm that a found
 * device is the very instance from that array. The tests cover a single-job container, a group
 * container chosen by IsGroup, and a RecodeJobContainer built directly from a job and an
 * EmbeddedJobs element.
 */
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Ellemex.Recode.JobManager.Tests
{
	public class ContainerTests
	{
		private readonly RecodeDevice[] _devices = Samples.Devices();

		private RecodeSingleJobContainer Load(XElement element)
		{
			return RecodeSingleJobContainer.CreateContainerFromElement(element, new RecodeJobManager(_devices));
		}

		[Fact]
		public void SingleContainerResolvesTheMainDeviceAndEmbeddedJobsShareIt()
		{
			RecodeSingleJobContainer container = Load(Samples.Parse(Samples.Job($"<EmbeddedJobs><Job GUID='e1' DeviceGUID='{Samples.Tablet}' /></EmbeddedJobs>")));

			Assert.IsType<RecodeSingleJobContainer>(container);
			Assert.Same(_devices[0], container.Job.Device);
			// Embedded job e1 names Tablet, yet the expected device is the main job's Phone.
			Assert.Same(_devices[0], Assert.Single(container.EmbeddedJobs).Device);
			Assert.Equal(0.8, container.GlobalVideoQuality);

			container.GlobalVideoQuality = 0.3;
			RecodeSingleJobContainer reloaded = Load(container.Save());

			Assert.Equal(0.3, reloaded.GlobalVideoQuality);
			Assert.Equal("e1", Assert.Single(reloaded.EmbeddedJobs).GUID);
		}

		[Fact]
		public void GlobalVideoQualityIsSavedOnlyWithEmbeddedJobs()
		{
			RecodeSingleJobContainer container = Load(Samples.Parse(Samples.Job()));

			Assert.Null(container.Save().Attribute("GlobalVideoQuality"));
			// With no embedded jobs the attribute is not written, so reloading gives 0.5 rather
			// than the loaded 0.8.
			Assert.Equal(0.5, Load(container.Save()).GlobalVideoQuality);
		}

		[Fact]
		public void GroupResolvesEachDeviceAndReloadsAsGroup()
		{
			XElement element = Samples.Parse($"""
				<Job IsGroup="true"><EmbeddedJobs>
				  <Job GUID="a" DeviceGUID="{Samples.Phone}" />
				  <Job GUID="b" DeviceGUID="{Samples.Tablet.ToLowerInvariant()}" />
				  <Job GUID="c" DeviceGUID="no-such-device" />
				</EmbeddedJobs></Job>
				""");

			// IsGroup set to true makes the factory return the group subtype.
			RecodeSingleJobContainer group = Assert.IsType<RecodeJobGroupContainer>(Load(element));

			Assert.Null(group.Job);
			// The second GUID is lowercased to show that matching ignores case; the unmatched
			// third job keeps its DeviceGUID text but gets a null device.
			Assert.Equal(new[] { _devices[0], _devices[1], null }, group.EmbeddedJobs.Select(j => j.Device));
			Assert.Equal("no-such-device", group.EmbeddedJobs.Last().DeviceGUID);
			XElement saved = group.Save();
			Assert.Equal("true", saved.Attribute("IsGroup").Value);
			RecodeSingleJobContainer reloaded = Assert.IsType<RecodeJobGroupContainer>(Load(saved));
			Assert.Equal(new[] { "a", "b", "c" }, reloaded.EmbeddedJobs.Select(j => j.GUID));
		}

		[Fact]
		public void OlderContainerEmbeddedJobsTakeTheMainDeviceAndSaveOnlyWhenPresent()
		{
			RecodeJob main = new RecodeJob { GUID = "main" };
			main.Device = _devices[1];

			RecodeJobContainer container = new RecodeJobContainer(main, Samples.Parse($"<EmbeddedJobs><Job GUID='e' DeviceGUID='{Samples.Phone}' /></EmbeddedJobs>"));

			Assert.Same(_devices[1], Assert.Single(container.EmbeddedJobs).Device);
			Assert.Equal("e", container.Save().Element("EmbeddedJobs").Element("Job").Attribute("GUID").Value);
			// Both a null element and the one-argument constructor save without an EmbeddedJobs
			// element.
			Assert.Null(new RecodeJobContainer(main, (XElement)null).Save().Element("EmbeddedJobs"));
			Assert.Null(new RecodeJobContainer(main).Save().Element("EmbeddedJobs"));
		}
	}
}
