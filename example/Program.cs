/*
 * Loads a devices XML file and a jobs XML file named on the command line. It builds one manager
 * from the devices and turns each Job element into a container that looks up its device through
 * that manager, so the manager must exist before any container is created. It then prints each
 * container with its embedded jobs, and finally writes every container saved back out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Ellemex.Recode.JobManager;

namespace Ellemex.Recode.JobManager.Example
{
	/// <summary>
	/// Plays the library's caller: reads devices and job containers from XML, prints each job with
	/// its device and profile, then saves all containers back.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			// Exit code 2 marks wrong usage and 0 marks success.
			if (args.Length != 2)
			{
				Console.Error.WriteLine("usage: dotnet run --project example -- JOBS.xml DEVICES.xml");
				return 2;
			}
			XElement jobsRoot = XDocument.Load(args[0]).Root;
			XElement devicesRoot = XDocument.Load(args[1]).Root;

			RecodeJobManager jobManager = new RecodeJobManager(devicesRoot.Elements("Device").Select((XElement e) => new RecodeDevice(e)));
			List<RecodeSingleJobContainer> containers = jobsRoot.Elements("Job")
				.Select((XElement e) => RecodeSingleJobContainer.CreateContainerFromElement(e, jobManager))
				.ToList();

			foreach (RecodeSingleJobContainer container in containers)
			{
				// A container without a main job is printed as a group and lists only its embedded
				// jobs.
				if (container.Job != null)
				{
					Console.WriteLine("== Job");
					Console.Write(container.Job.DumpLog());
					Console.WriteLine("Device: " + DeviceName(container.Job.Device));
					Console.WriteLine("-- Profile");
					Console.Write(container.Job.BaseProfile.DumpLog());
				}
				else
				{
					Console.WriteLine("== Group");
				}
				foreach (RecodeJob embeddedJob in container.EmbeddedJobs)
				{
					Console.WriteLine("Embedded job " + embeddedJob.GUID + ", device: " + DeviceName(embeddedJob.Device));
				}
				Console.WriteLine();
			}

			Console.WriteLine("== Saved");
			// The saved containers are wrapped in an element named like the loaded root, so the
			// output has the same outer shape as the jobs file.
			Console.WriteLine(new XElement(jobsRoot.Name, containers.Select((RecodeSingleJobContainer c) => c.Save())));
			return 0;
		}

		private static string DeviceName(RecodeDevice device)
		{
			return device == null ? "(none)" : device.Name + " " + device.GUID;
		}
	}
}
