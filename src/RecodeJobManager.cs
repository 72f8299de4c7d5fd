using System.Collections.Generic;
using System.Linq;
using Ellemex.Recode.Utilities;

namespace Ellemex.Recode.JobManager
{
	/// <summary>
	/// Holds the known devices, so that job containers can resolve a job's device from its GUID.
	/// </summary>
	public class RecodeJobManager
	{
		private List<RecodeDevice> _devices;

		public RecodeJobManager(IEnumerable<RecodeDevice> devices)
		{
			_devices = devices.ToList();
		}

		/// <summary>
		/// GUIDs match without case, as in RecodeDevice.AddBaseProfile. Null when no device has it.
		/// </summary>
		public RecodeDevice GetDeviceByGUID(string guid)
		{
			return _devices.FirstOrDefault((RecodeDevice d) => Utils.SameStringNoCase(d.GUID, guid));
		}
	}
}
