/*
 * Wraps a job together with a list of embedded jobs and a global video quality, and rebuilds
 * either a single container or a group container from a saved Job element.
 * CreateContainerFromElement picks the group type when IsGroup is true. Otherwise it parses the
 * job from the same element, resolves its device through the job manager, then loads embedded jobs
 * that inherit that device. Save writes the job's element and nests the quality and embedded jobs
 * inside it, matching what loading reads.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Ellemex.Recode.Utilities;

namespace Ellemex.Recode.JobManager
{
    #region class RecodeSingleJobContainer

    public class RecodeSingleJobContainer
    {
        #region Protected members

        protected List<RecodeJob> _embeddedJobs = new List<RecodeJob>();

        #endregion

        #region Public members

        public IEnumerable<RecodeJob> EmbeddedJobs { get { return this._embeddedJobs; } }
        public RecodeJob Job { get; private set; }

        public double GlobalVideoQuality { get; set; }

        #endregion

        #region Public methods

        public static RecodeSingleJobContainer CreateContainerFromElement(XElement element, RecodeJobManager jobManager)
        {
            // A missing IsGroup attribute counts as false, so an element written by
            // RecodeJob.SaveToNode alone loads as a single job.
            if (!element.GetBoolAttribute("IsGroup", false))
            {
                return new RecodeSingleJobContainer(element, jobManager, new RecodeJob(element));
            }
            else
            {
                return new RecodeJobGroupContainer(element, jobManager);
            }
        }

        #endregion

        #region (Non-) Constructors

        private RecodeSingleJobContainer(RecodeJob job)
        {
            this.Job = job;
        }

        protected void Initialize(XElement element, RecodeJobManager jobManager)
        {
            // Defaults to 0.5 when the attribute is absent, as it is whenever the container was
            // saved with no embedded jobs.
            this.GlobalVideoQuality = element.GetDoubleAttribute("GlobalVideoQuality", 0.5);

            // load embedded jobs if they exist
            XElement embeddedJobsXElement = element.Element("EmbeddedJobs");
            if (embeddedJobsXElement != null)
            {
                // The list is replaced only when an EmbeddedJobs element exists; each Job child is
                // parsed with RecodeJob's XML constructor.
                this._embeddedJobs = new List<RecodeJob>();
                foreach (XElement jobXElement in embeddedJobsXElement.Elements("Job"))
                {
                    RecodeJob embeddedJob = new RecodeJob(jobXElement);
                    if (embeddedJob != null)
                    {
                        // Job is null for group containers, so their embedded jobs get devices
                        // from the group constructor instead.
                        if (this.Job != null)
                        {
                            embeddedJob.Device = this.Job.Device;
                        }
                        this._embeddedJobs.Add(embeddedJob);
                    }
                }
            }
        }

        protected RecodeSingleJobContainer(XElement element, RecodeJobManager jobManager)
        {
            Initialize(element, jobManager);
        }

        public RecodeSingleJobContainer(XElement element, RecodeJobManager jobManager, RecodeJob job)
            : this(job)
        {
            // The device is set before Initialize so the embedded jobs can copy it from Job.
            this.Job.Device = jobManager.GetDeviceByGUID(this.Job.DeviceGUID);

            Initialize(element, jobManager);
        }

        public RecodeSingleJobContainer(RecodeJob job, IEnumerable<RecodeJob> embeddedJobs)
            : this(job)
        {
            // ToList copies the sequence into a new list, so later changes to the caller's
            // collection are not seen here.
            this._embeddedJobs = embeddedJobs.ToList();
        }

        #endregion

        #region Legacy

        protected XElement Save(XElement element)
        {
            // Quality and EmbeddedJobs are written only when there is at least one embedded job.
            if (this.EmbeddedJobs != null && this.EmbeddedJobs.FirstOrDefault() != null)
            {
                element.Add(XmlDoc.CreateAttribute("GlobalVideoQuality", this.GlobalVideoQuality, 0.5));
                element.Add(new XElement("EmbeddedJobs", this.EmbeddedJobs.Select(c => c.SaveToNode())));
            }

            return element;
        }

        public virtual XElement Save()
        {
            // Requires a non-null Job; group containers override this method.
            return this.Save(this.Job.SaveToNode());
        }

        #endregion
    }

    #endregion
}
