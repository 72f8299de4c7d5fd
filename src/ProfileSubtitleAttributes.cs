/*
 * Holds the per-subtitle settings of a profile and moves them to and from a "SubtitleAttributes"
 * XML element. The constructors set defaults first: old framerate index 5, source framerate 30.0
 * and tag index 0. The XElement and copy constructors then overwrite those defaults. LoadFromNode
 * and SaveToNode use the same attribute names, so a saved node can be read back. CopyFrom and
 * IsEqualTo work with only a subset of the fields.
 */
using System.ComponentModel;
using System.Xml.Linq;
using Ellemex.Recode.Utilities;

namespace Ellemex.Recode.JobManager
{
    public class ProfileSubtitleAttributes : INotifyPropertyChanged
    {
        #region property

        public int Index { get; set; }

        public int CombineIndex { get; set; }

        public string Path { get; set; }

        public bool IsForceSubtitle { get; set; }
        
        public bool FramerateEnable { get; set; }
        
        public bool DelayEnable { get; set; }
        
        public int Delay { get; set; }

        public int SubtitleTagIndex { get; set; }
        
        public int OldFramerateIndex { get; set; }
        
        public double SourceFramerate { get; set; }

        #endregion

        #region constructor

        /// <summary>
        /// All optional arguments let the XElement and copy constructors chain here through this(),
        /// so fields the source does not supply keep these defaults.
        /// </summary>
        public ProfileSubtitleAttributes(int index = 0, string path = "", int combineIndex = 0)
        {
            Index = index;
            CombineIndex = combineIndex;
            Path = path;
            SubtitleTagIndex = 0;
            OldFramerateIndex = 5;
            SourceFramerate = 30.0;
        }

        public ProfileSubtitleAttributes(XElement xElement)
            : this()
        {
            LoadFromNode(xElement);
        }

        public ProfileSubtitleAttributes(ProfileSubtitleAttributes source)
            : this()
        {
            CopyFrom(source);
        }

        #endregion
        
        #region function

        /// <summary>
        /// Only Index, CombineIndex and Path are copied; the other settings keep their current
        /// values, which are the constructor defaults when called from the copy constructor. A null
        /// source leaves everything unchanged.
        /// </summary>
        public void CopyFrom(ProfileSubtitleAttributes source)
        {
            if (null == source)
            {
                return;
            }
            Index = source.Index;
            CombineIndex = source.CombineIndex;
            Path = source.Path;
        }
        
        /// <summary>
        /// Two instances count as equal when Index and Path match; Path is compared with
        /// string.Equals, so the check is case-sensitive, and all other settings are ignored.
        /// </summary>
        public bool IsEqualTo(ProfileSubtitleAttributes profile)
        {
            if (null == profile)
            {
                return false;
            }

            if (!Index.Equals(profile.Index))
            {
                return false;
            }
            if (!Path.Equals(profile.Path))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns false and leaves every property untouched for a null element. Otherwise every
        /// property is reassigned from its attribute.
        /// </summary>
        public bool LoadFromNode(XElement xElement)
        {
            if (null == xElement)
            {
                return false;
            }

            Index = xElement.GetIntAttribute("SubtitleIndex");
            CombineIndex = xElement.GetIntAttribute("CombineIndex");
            Path = xElement.GetAttribute("SubtitlePath");
            IsForceSubtitle = xElement.GetBoolAttribute("SubtitleIsForced");
            FramerateEnable = xElement.GetBoolAttribute("SubtitleFramerateEnabled");
            DelayEnable = xElement.GetBoolAttribute("SubtitleDelayEnabled");
            Delay = xElement.GetIntAttribute("SubtitleDelay");
            // The explicit fallbacks of 5 and 30.0 match the constructor defaults, so a node
            // without these attributes gives the same values as a new instance.
            OldFramerateIndex = xElement.GetIntAttribute("SubtitleOldFramerate", 5);
            SourceFramerate = xElement.GetDoubleAttribute("SourceFramerate", 30.0);
            SubtitleTagIndex = xElement.GetIntAttribute("SubtitleTagIndex");
            return true;
        }

        /// <summary>
        /// The checks run before the node is built, so they also change this instance. For example,
        /// SourceFramerate of -1.0 is written and kept as 30.0.
        /// </summary>
        public XElement SaveToNode()
        {
            // 保证字幕属性被修改并保存时，老的帧率下拉框选项、源字幕帧率、字幕标签选项不会被无意修改
            if (OldFramerateIndex < 0)
            {
                OldFramerateIndex = 5;
            }
            if (SourceFramerate < 0.0)
            {
                SourceFramerate = 30.0;
            }
            if (SubtitleTagIndex < 0)
            {
                SubtitleTagIndex = 0;
            }

            // The attribute names mirror those read in LoadFromNode; renaming one here without
            // renaming it there breaks reloading.
            return new XElement("SubtitleAttributes",
                    XmlDoc.CreateAttribute("SubtitlePath", Path, ""),
                    XmlDoc.CreateAttribute("CombineIndex", CombineIndex, 0),
                    XmlDoc.CreateAttribute("SubtitleIndex", Index, 0),
                    XmlDoc.CreateAttribute("SubtitleIsForced", IsForceSubtitle, false),
                    XmlDoc.CreateAttribute("SubtitleFramerateEnabled", FramerateEnable, false),
                    XmlDoc.CreateAttribute("SubtitleDelayEnabled", DelayEnable, false),
                    XmlDoc.CreateAttribute("SubtitleDelay", Delay, 0),
                    XmlDoc.CreateAttribute("SubtitleOldFramerate", OldFramerateIndex, 5),
                    XmlDoc.CreateAttribute("SourceFramerate", SourceFramerate, 30.0),
                    XmlDoc.CreateAttribute("SubtitleTagIndex", SubtitleTagIndex, 0));
        }

        #endregion
        
        #region interface

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// None of the property setters call this, so listeners hear of a change only when a caller
        /// invokes it with the property name.
        /// </summary>
        public void OnPropertyChanged(string info)
        {
            if (null != PropertyChanged) PropertyChanged(this, new PropertyChangedEventArgs(info));
        } 
        #endregion
    }
}
