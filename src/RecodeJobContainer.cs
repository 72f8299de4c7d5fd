using System.Linq;
using System.Collections.Generic;

using System.Xml.Linq;

using Ellemex.Recode.Utilities;

namespace Ellemex.Recode.JobManager
{
    /// <summary>
    /// Container that represents a RecodeJob
    /// </summary>
    public class RecodeJobContainer
    {
        /// <summary>
        /// A single job definition which runs in the Recode Library.
        /// </summary>
        public RecodeJob Job { get; private set; }

        /// <summary>
        /// A list of embedded job definition.
        /// These are included after the main job.
        /// </summary>
        public IEnumerable<RecodeJob> EmbeddedJobs { get; private set; }


        /// <summary>
        /// Initializes a new instance of the <see cref="RecodeJobContainer"/> class.
        /// </summary>
        /// <param name="job">The job.</param>
        public RecodeJobContainer(RecodeJob job)
        {
            // This constructor alone leaves EmbeddedJobs null.
            this.Job = job;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecodeJobContainer"/> class from an XML profile.
        /// </summary>
        /// <param name="job">The job.</param>
        /// <param name="element">The element holding the embedded jobs.</param>
        public RecodeJobContainer(RecodeJob job, XElement element)
            : this(job)
        {
            // EmbeddedJobs is never null after this constructor, even with no element.
            this.EmbeddedJobs = new List<RecodeJob>();
            if (element != null)
            {
                // Only direct "Job" children are read, in document order.
                foreach (XElement embedded in element.Elements("Job"))
                {
                    RecodeJob embeddedJob = new RecodeJob(embedded);
                    if (embeddedJob != null)
                    {
                        // Use same device as main job
                        embeddedJob.Device = this.Job.Device;
                        (this.EmbeddedJobs as List<RecodeJob>).Add(embeddedJob);
                    }
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecodeJobContainer"/> class.
        /// </summary>
        /// <param name="job">The job.</param>
        /// <param name="embeddedJobs">The embedded jobs.</param>
        public RecodeJobContainer(RecodeJob job, IEnumerable<RecodeJob> embeddedJobs)
            : this(job)
        {
            // Copies the given sequence, so later changes to it do not affect this container; a
            // null sequence throws.
            this.EmbeddedJobs = new List<RecodeJob>(embeddedJobs);
        }

        /// <summary>
        /// Saves this instance to an XML node.
        /// Includes support for embedded jobs.
        /// </summary>
        /// <returns>The job node.</returns>
        public XElement Save()
        {
            XElement resultElement = this.Job.SaveToNode();

            // Add embedded jobs if we have any
            if (this.EmbeddedJobs != null && this.EmbeddedJobs.FirstOrDefault() != null)
            {
                // The "EmbeddedJobs" element is written only when at least one embedded job
                // exists, so a save without sub-jobs matches a plain job node.
                resultElement.Add( new XElement("EmbeddedJobs", 
                    this.EmbeddedJobs.Select( c => c.SaveToNode() )));
            }

            return resultElement;
        }   // Save
    }   // RecodeJobContainer
}
