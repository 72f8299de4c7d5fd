/*
 * Represents a job group: a container with no job of its own, whose embedded jobs are loaded from
 * a Job element marked IsGroup or taken from a given sequence. The base loading leaves Job null,
 * so embedded jobs get no device there, and each one is looked up by its own DeviceGUID.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Ellemex.Recode.JobManager
{
    #region class RecodeJobGroupContainer

    public class RecodeJobGroupContainer : RecodeSingleJobContainer
    {
        #region (Non-) Constructors

        public RecodeJobGroupContainer(XElement element, RecodeJobManager jobManager)
            : base(element, jobManager)
        {
            foreach (RecodeJob embeddedJob in this._embeddedJobs)
            {
                embeddedJob.Device = jobManager.GetDeviceByGUID(embeddedJob.DeviceGUID);
            }
        }

        public RecodeJobGroupContainer(IEnumerable<RecodeJob> embeddedJobs)
            : base(null, embeddedJobs)
        {
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Writes a bare Job element flagged IsGroup; the base Save adds the quality and the
        /// embedded jobs only when there is at least one.
        /// </summary>
        public override XElement Save()
        {
            return this.Save(new XElement(
                        "Job",
                        new XAttribute("IsGroup", true)
                )
            );
        }

        #endregion
    }

    #endregion
}
