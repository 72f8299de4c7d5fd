/*
 * Describes a target device and manages the base profiles attached to it, with XML load and save
 * of its identifying fields. Base profiles are kept in one observable collection, deduplicated by
 * GUID when added. Profile choice prefers a user-selected GUID and falls back to the device
 * default. Both constructors mark the device as user-defined.
 */
#region

using System.Collections.ObjectModel;
using System.Xml.Linq;
using Ellemex.Recode.Utilities;

#endregion

namespace Ellemex.Recode.JobManager
{
    public class RecodeDevice
    {
        #region property

        // member
        public string GUID { get; set; }
        public string Name { get; set; }

        private string _localizedName;
        /// <summary>
        /// Returns the stored localized name when it is non-empty, otherwise Name, so an unset or
        /// empty value shows the plain name.
        /// </summary>
        public string LocalizedName
        {
            get
            {
                if (!string.IsNullOrEmpty(_localizedName))
                    return _localizedName;
                else
                    return Name;
            }
            set { _localizedName = value; }
        }

        public string DefaultProfileGUID { get; set; }
        public bool UseUniversalLayout { get; set; }
        public bool IsUserDefined { get; set; }
        public ObservableCollection<RecodeBaseProfile> BaseProfiles
        {
            get { return _allBaseProfileInfos; }
        }
        private ObservableCollection<RecodeBaseProfile> _allBaseProfileInfos = new ObservableCollection<RecodeBaseProfile>();
        #endregion

        #region constructor
        public RecodeDevice()
        {
            GUID = string.Empty;
            Name = string.Empty;
            DefaultProfileGUID = string.Empty;
            IsUserDefined = true;
        }
        
        /// <summary>
        /// Only four fields are read; base profiles are not loaded from the element and must be
        /// added with AddBaseProfile.
        /// </summary>
        public RecodeDevice(XElement xElement)
        {
            GUID = xElement.GetAttribute("GUID");
            Name = xElement.GetAttribute("Name");
            DefaultProfileGUID = xElement.GetAttribute("DefaultProfileGUID");
            UseUniversalLayout = xElement.GetBoolAttribute("UniversalLayout");
            IsUserDefined = true;
        }

        #endregion

        #region function

        public override string ToString()
        {
            return Name ?? "not set";
        }

        /// <summary>
        /// XAttribute rejects a null value, so GUID, Name and DefaultProfileGUID must be non-null
        /// here. UniversalLayout is written only when true, because XElement skips null content,
        /// and reading a missing attribute back gives false again.
        /// </summary>
        public XElement SaveToNode()
        {
            return new XElement("Device",
                new XAttribute("GUID", GUID),
                new XAttribute("Name", Name),
                new XAttribute("DefaultProfileGUID", DefaultProfileGUID),
                (UseUniversalLayout) ? new XAttribute("UniversalLayout", "true") : null);
        }
        
        /// <summary>
        /// Matches on GUID through Utils.SameStringNoCase, walking backwards so RemoveAt does not
        /// shift unvisited items. Without isOverride the first match found ends the call and
        /// nothing is added. With isOverride every match is removed and the new profile is
        /// appended: [A, B] plus a matching A gives [B, A].
        /// </summary>
        public void AddBaseProfile(RecodeBaseProfile baseProfileInfo, bool isOverride = false)
        {
            for (int i = _allBaseProfileInfos.Count - 1; i >= 0; i--)
            {
                if (Utils.SameStringNoCase(_allBaseProfileInfos[i].GUID, baseProfileInfo.GUID))
                {
                    if (isOverride)
                    {
                        _allBaseProfileInfos.RemoveAt(i);
                    }
                    else
                    {
                        return;
                    }
                }
            }
            _allBaseProfileInfos.Add(baseProfileInfo);
        }

        public string UserSelectedProfileGUID { get; set; }

        /// <summary>
        /// An empty or null user choice counts as not chosen and yields DefaultProfileGUID, which
        /// itself may be empty.
        /// </summary>
        public string PreselectedProfileGUID
        {
            get
            {
                string selectedGUID = UserSelectedProfileGUID;
                if (string.IsNullOrEmpty(selectedGUID))
                {
                    // falls der User noch kein manuelles Override gewählt hat, nimm den Default fürs Device
                    selectedGUID = DefaultProfileGUID;
                }
                return selectedGUID;
            }
        }
        #endregion
    }
}
