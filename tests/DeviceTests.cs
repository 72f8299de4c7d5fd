/*
 * Checks RecodeDevice: a save-and-load round trip, how AddBaseProfile handles GUIDs that differ
 * only in case, and the fallbacks of the preselected profile and the localized name.
 */
using Xunit;

namespace Ellemex.Recode.JobManager.Tests
{
	public class DeviceTests
	{
		[Fact]
		public void DeviceRoundTripsWithUniversalLayout()
		{
			RecodeDevice device = new RecodeDevice { GUID = "d1", Name = "Tablet", DefaultProfileGUID = "p1", UseUniversalLayout = true };

			RecodeDevice loaded = new RecodeDevice(device.SaveToNode());

			Assert.Equal(("d1", "Tablet", "p1", true), (loaded.GUID, loaded.Name, loaded.DefaultProfileGUID, loaded.UseUniversalLayout));
			loaded.UseUniversalLayout = false;
			// UniversalLayout is written only when it is true.
			Assert.Null(loaded.SaveToNode().Attribute("UniversalLayout"));
		}

		[Fact]
		public void AddBaseProfileComparesGuidsWithoutCaseAndReplacesOnlyOnOverride()
		{
			RecodeDevice device = new RecodeDevice();
			RecodeBaseProfile first = new RecodeBaseProfile { GUID = "abc" };
			RecodeBaseProfile second = new RecodeBaseProfile { GUID = "ABC" };
			RecodeBaseProfile other = new RecodeBaseProfile { GUID = "xyz" };

			device.AddBaseProfile(first);
			device.AddBaseProfile(other);
			// ABC matches abc without case, so without override the second profile is not added.
			device.AddBaseProfile(second);
			Assert.Equal(new[] { first, other }, device.BaseProfiles);

			// With override, the matching profile is removed and the new one goes last, after
			// other.
			device.AddBaseProfile(second, true);
			Assert.Equal(new[] { other, second }, device.BaseProfiles);
		}

		[Fact]
		public void PreselectedProfileAndLocalizedNameFallBack()
		{
			RecodeDevice device = new RecodeDevice { Name = "Phone", DefaultProfileGUID = "default" };

			Assert.Equal(("default", "Phone"), (device.PreselectedProfileGUID, device.LocalizedName));
			// Each value falls back to DefaultProfileGUID or Name until it is set.
			device.UserSelectedProfileGUID = "chosen";
			device.LocalizedName = "Telefon";
			Assert.Equal(("chosen", "Telefon"), (device.PreselectedProfileGUID, device.LocalizedName));
		}
	}
}
