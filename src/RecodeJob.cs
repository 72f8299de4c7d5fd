/*
 * Holds one recode job's settings, its media source items keyed by unique ID, its subtitle
 * attributes and a base profile, and round-trips them through a "Job" XML element. SaveToNode
 * writes the scalar properties as attributes, plus child elements for the base profile, media
 * source items and subtitles. The XElement constructor reads them back through LoadFromNode after
 * the parameterless constructor has set defaults. CopyFrom duplicates another job in memory,
 * cloning each media source item rather than sharing it. Setting Device also updates DeviceGUID,
 * and DeviceGUID is what gets saved for the device.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Utilities;

namespace Ellemex.Recode.JobManager
{  
    #region RecodeJob

    public class RecodeJob
    {
        private RecodeDevice _device = null;
        /// <summary>
        /// Keyed by each item's UniqueID, so adding or loading an item whose ID is already present
        /// replaces the earlier one rather than adding a second.
        /// </summary>
        private Dictionary<string, JobMediaSourceItem> _jobMediaSourceItems = new Dictionary<string, JobMediaSourceItem>();
        /// <summary>
        /// LoadFromNode replaces this instance only when a BaseProfile child element is present, so
        /// a job loaded without one keeps it.
        /// </summary>
        private RecodeBaseProfile _baseProfile = new RecodeBaseProfile(true);
        private IList<ProfileSubtitleAttributes> _subtitleItems = new List<ProfileSubtitleAttributes>();

        #region Public Properties       
        public IEnumerable<JobMediaSourceItem> AllJobMediaSourceItems { get { return this._jobMediaSourceItems.Values; } }
        public int JobMediaSourceItemCount { get { return this._jobMediaSourceItems.Count; } }

        public List<ProfileSubtitleAttributes> JobSubtitles 
        { 
            // The cast holds because the field starts as a List and the setter only accepts a
            // List.
            get { return (List<ProfileSubtitleAttributes>)_subtitleItems; }
            set { _subtitleItems = value; }
        }

        public RecodeBaseProfile BaseProfile { get { return this._baseProfile; } }

        public RecodeDevice Device
        {
            get
            {
                return this._device;
            }
            set
            {
                this._device = value;
                // Assigning null clears the device but leaves DeviceGUID as it was, so the job
                // still saves that GUID.
                if (this._device != null)
                {
                    this.DeviceGUID = this._device.GUID;
                }
            }
        }

        public string GUID { get; set; }
        public bool DeleteSource { get; set; }
        public RecodeJobState JobState { get; set; }
        public int JobType { get; set; }
        /// <summary>
        /// Outside code changes this only through Device, which keeps it in step with the assigned
        /// device.
        /// </summary>
        public string DeviceGUID { get; private set; }
        public string TargetPath { get; set; }
        public string CleanUpTargetPath { get; set; }
        public string[] ProducedFiles { get; set; }
        public string MediaSourcePath { get; set; }
        public string Title { get; set; }
        public int RecorderSpeed { get; set; }
        public int Copies { get; set; }
        public string DiscName { get; set; }
        public string UniqueMediaID { get; set; }
        public string RecoderID { get; set; }
        public MediaSourceType MediaType { get; set; }
        #endregion

        #region Public Methods

        /// <summary>
        /// Every string property must be non-null here because XAttribute rejects a null value; the
        /// constructor starts them as empty strings. CleanUpTargetPath, ProducedFiles and the
        /// Device object are not written, so a job rebuilt from this element has them at
        /// constructor defaults, with Device null until a container resolves it from DeviceGUID.
        /// </summary>
        public XElement SaveToNode()
        {
            return new XElement(
                    "Job",
                    new XAttribute("Copies", this.Copies),
                    new XAttribute("DeviceGUID", this.DeviceGUID),
                    new XAttribute("DiscName", this.DiscName),
                    new XAttribute("GUID", this.GUID),
                    new XAttribute("JobState", this.JobState),
                    new XAttribute("JobType", this.JobType),
                    new XAttribute("MediaSourcePath", this.MediaSourcePath),
                    new XAttribute("MediaType", this.MediaType),
                    new XAttribute("RecoderID", this.RecoderID),
                    new XAttribute("RecorderSpeed", this.RecorderSpeed),
                    new XAttribute("TargetPath", this.TargetPath),
                    new XAttribute("Title", this.Title),
                    new XAttribute("UniqueMediaID", this.UniqueMediaID),
                    new XAttribute("DeleteSource", this.DeleteSource),
                    this.BaseProfile.SaveToNode(),
                    new XElement("MediaSourceItems", this._jobMediaSourceItems.Select(c => c.Value.SaveToNode())),
                    new XElement("MediaSourceSubtitles", _subtitleItems.Select(c=> c.SaveToNode()))
                   );
        }

        /// <summary>
        /// Numeric, enum and bool attributes fall back to the property's current value, which is
        /// the constructor default when called from the XElement constructor (a missing Copies
        /// stays 1). String attributes fall back to an empty string. Media source items and
        /// subtitles are added to what the collections already hold rather than replacing them.
        /// </summary>
        private bool LoadFromNode(XElement xElement)
        {
            if (xElement == null) { return false; }
            this.Copies = xElement.GetIntAttribute("Copies", this.Copies);
            this.DeviceGUID = xElement.GetAttribute("DeviceGUID", "");
            this.DiscName = xElement.GetAttribute("DiscName", "");
            this.GUID = xElement.GetAttribute("GUID", "");
            this.JobState = xElement.GetEnumAttribute("JobState", this.JobState);
            this.JobType = xElement.GetIntAttribute("JobType", this.JobType);
            this.MediaSourcePath = xElement.GetAttribute("MediaSourcePath", "");
            this.MediaType = xElement.GetEnumAttribute("MediaType", this.MediaType);
            this.RecoderID = xElement.GetAttribute("RecoderID", "");
            this.RecorderSpeed = xElement.GetIntAttribute("RecorderSpeed", this.RecorderSpeed);
            this.TargetPath = xElement.GetAttribute("TargetPath", "");
            this.Title = xElement.GetAttribute("Title", "");
            this.UniqueMediaID = xElement.GetAttribute("UniqueMediaID", "");
            this.DeleteSource = xElement.GetBoolAttribute("DeleteSource", this.DeleteSource);

            XElement element = xElement.Element("BaseProfile");
            if (element != null)
            {
                this._baseProfile = new RecodeBaseProfile(element, true);
            }

            this.InitJobMediaSourceItems(xElement.Element("MediaSourceItems"));
            this.InitJobMediaSourceSubtitles(xElement.Element("MediaSourceSubtitles"));

            return (this.BaseProfile != null);
        }

        public bool CopyFrom(RecodeJob source)
        {
            // Returns false without copying anything when source is null or either job has no base
            // profile.
            if ((this.BaseProfile == null) || (source == null) || (source.BaseProfile == null)) { return false; }

            this.BaseProfile.CopyFrom(source.BaseProfile, true, false);

            this.CleanUpTargetPath = source.CleanUpTargetPath;
            this.Copies = source.Copies;
            // Device is assigned before DeviceGUID because the Device setter overwrites DeviceGUID
            // with the device's GUID. The next line then restores the source's own DeviceGUID,
            // which also covers a source whose Device is null.
            this.Device = source.Device;
            this.DeviceGUID = source.DeviceGUID;
            this.DiscName = source.DiscName;
            this.GUID = source.GUID;
            this.JobState = source.JobState;
            this.JobType = source.JobType;
            this.MediaSourcePath = source.MediaSourcePath;
            this.MediaType = source.MediaType;
            this.RecoderID = source.RecoderID;
            this.RecorderSpeed = source.RecorderSpeed;
            this.TargetPath = source.TargetPath;
            this.Title = source.Title;
            this.UniqueMediaID = source.UniqueMediaID;
            this.DeleteSource = source.DeleteSource;
            // Existing items are dropped first so the result holds exactly the source's items,
            // each stored as a clone rather than the source's instance.
            this._jobMediaSourceItems.Clear();
            foreach (JobMediaSourceItem item in source.AllJobMediaSourceItems)
            {
                this._jobMediaSourceItems[item.UniqueID] = (JobMediaSourceItem)item.Clone();
            }
            return true;
        }

        /// <summary>
        /// Produces one "Name: value" line per property. It includes CleanUpTargetPath, which
        /// SaveToNode does not persist, and leaves out the profile and the item collections.
        /// </summary>
        public string DumpLog()
        {
            StringBuilder sb = new StringBuilder();
            if (sb == null) { return ""; }

            sb.AppendLine("GUID: " + this.GUID);
            sb.AppendLine("DeviceGUID: " + this.DeviceGUID);
            sb.AppendLine("TargetPath: " + this.TargetPath);
            sb.AppendLine("MediaSourcePath: " + this.MediaSourcePath);
            sb.AppendLine("Title: " + this.Title);
            sb.AppendLine("RecorderSpeed: " + this.RecorderSpeed);
            sb.AppendLine("Copies: " + this.Copies);
            sb.AppendLine("DiscName: " + this.DiscName);
            sb.AppendLine("UniqueMediaID: " + this.UniqueMediaID);
            sb.AppendLine("JobState: " + this.JobState.ToString());
            sb.AppendLine("RecoderID: " + this.RecoderID);
            sb.AppendLine("MediaType: " + this.MediaType);
            sb.AppendLine("JobType: " + this.JobType);
            sb.AppendLine("DeleteSource: " + this.DeleteSource.ToString());
            sb.AppendLine("CleanUpTargetPath: " + this.CleanUpTargetPath);
            return sb.ToString();
        }

        /// <summary>
        /// Returns null when no item has that ID; a null id makes TryGetValue throw
        /// ArgumentNullException.
        /// </summary>
        public JobMediaSourceItem GetJobMediaSourceItem(string id)
        {
            JobMediaSourceItem jobMediaSourceItem = null;
            this._jobMediaSourceItems.TryGetValue(id, out jobMediaSourceItem);
            return jobMediaSourceItem;
        }

        /// <summary>
        /// Stores the item under item.UniqueID, replacing any item already registered with the same
        /// ID.
        /// </summary>
        public void AddJobMediaSourceItem(JobMediaSourceItem item)
        {
            this._jobMediaSourceItems[item.UniqueID] = item;
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Sets every string to empty rather than null, so SaveToNode and DumpLog work on a fresh
        /// job; Copies starts at 1.
        /// </summary>
        public RecodeJob()
        {
            this.CleanUpTargetPath = string.Empty;
            this.Copies = 1;
            this.DeviceGUID = string.Empty;
            this.DiscName = string.Empty;
            this.GUID = string.Empty;
            this.JobState = RecodeJobState.Idle;
            this.JobType = 0;
            this.MediaSourcePath = string.Empty;
            this.MediaType = MediaSourceType.Unknown;
            this.RecoderID = string.Empty;
            this.RecorderSpeed = 0;
            this.TargetPath = string.Empty;
            this.Title = string.Empty;
            this.UniqueMediaID = string.Empty;
            this.DeleteSource = false;
        }

        /// <summary>
        /// The defaults from this() come first, so LoadFromNode's fallbacks for missing numeric,
        /// enum and bool attributes resolve to them. A null element yields a default job.
        /// </summary>
        public RecodeJob(XElement xElement)
            : this()
        {
            if (xElement == null) { return; }
            string id = xElement.GetAttribute("GUID", "");
            if (id != null)
            {
                LoadFromNode(xElement);
            }
        }

        /// <summary>
        /// Only children named MediaSourceItem or MediaSourceCompressableItem are passed to the
        /// factory; other children and null results are skipped. Returns false when the container
        /// element is absent, and LoadFromNode ignores that result.
        /// </summary>
        private bool InitJobMediaSourceItems(XElement xElement)
        {
            if (xElement == null)
            {
                return false;
            }

            IEnumerable<XElement> xElements = xElement.Elements();
            foreach (XElement element in xElements)
            {
                if ((element.Name == "MediaSourceItem") || (element.Name == "MediaSourceCompressableItem"))
                {
                    JobMediaSourceItem jobMediaSourceItem = JobMediaSourceItemFactory.Create(element);
                    if (jobMediaSourceItem != null)
                    {
                        this._jobMediaSourceItems[jobMediaSourceItem.UniqueID] = jobMediaSourceItem;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Appends one ProfileSubtitleAttributes per SubtitleAttributes child and ignores children
        /// with any other name.
        /// </summary>
        private bool InitJobMediaSourceSubtitles(XElement xElement)
        {
            if (xElement == null)
            {
                return false;
            }

            IEnumerable<XElement> xElements = xElement.Elements();
            foreach (XElement element in xElements)
            {
                if (element.Name == "SubtitleAttributes")
                {
                    ProfileSubtitleAttributes subtitleAttributes = new ProfileSubtitleAttributes(element);
                    if (subtitleAttributes != null)
                    {
                        _subtitleItems.Add(subtitleAttributes);
                    }
                }
            }
            return true;
        }

        #endregion
    }
    

    #endregion
}
