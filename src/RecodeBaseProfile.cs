/*
 * Holds one video encoding profile: identity strings, video and audio settings, per-setting lists
 * of allowed values and per-codec bitrate ranges, and moves them to and from a BaseProfile XML
 * element. The XML constructor first runs the parameterless one, which creates every attribute
 * object with its defaults. It then loads values, then capabilities, then media types and options,
 * then bitrate limits; that order lets the container check compare the loaded ID against the
 * capability list. SaveToNode writes the values back and, for profiles not marked user-defined,
 * appends capability lists, bitrate limits, media types and options. CopyFrom and IsEqualTo let
 * callers derive one profile from another and compare two profiles on a chosen subset of settings.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;
using System.ComponentModel;
using System.Text;

using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.Utilities;

namespace Ellemex.Recode.JobManager
{
    /// <summary>
    /// Recode base profile.
    /// </summary>
    public class RecodeBaseProfile : INotifyPropertyChanged
    {
        #region Fields

        //determines if mpeg4 encoding is supported on current os
        private bool mIsSupportMpeg4Encoding = true;

        /// <summary>
        /// Backing value for LocalizedProfileName; null until set, and returned only while the
        /// profile is not user-defined and the value is non-empty.
        /// </summary>
        private string _localizedProfileName = null;
        /// <summary>
        /// Minimum and maximum bitrate per video codec, stored as the XML value times 1000, so a
        /// Minimum of 500 is held as 500000; SaveAttributeLimitations divides by 1000 again.
        /// SetBitrateLimitations replaces the whole dictionary.
        /// </summary>
        private Dictionary<VideoEncoding, Tuple<int, int>> _bitrateLimitations = new Dictionary<VideoEncoding, Tuple<int, int>>();

        #endregion

        #region Base Attributes

        /// <summary>
        /// Loaded from the VendorLimitation attribute with the current value as fallback, and
        /// written back only for profiles that are not user-defined; CopyFrom does not copy it and
        /// IsEqualTo does not compare it.
        /// </summary>
        public Ellemex.License.LicenseLimitationId VendorLimitation { get; set; }

        /// <summary>
        /// GUID which determines if namedprofile is derieved with custom attribute changes of base profile
        /// </summary>
        public String GUID { get; set; }

        /// <summary>
        /// Video quality attribute for use in quick settings
        /// </summary>
        public double VideoQuality { get; set; }

        /// <summary>
        /// When set, CopyFrom called with excludePrivateFields keeps this profile's VideoQuality,
        /// VBRVideoQuality, bitrate mode, output size type and fit-to-target setting instead of
        /// taking the source's.
        /// </summary>
        public bool HasCustomVideoQuality { get; set; }

        /// <summary>
        /// Defaults to 0.6 in InitBaseProfileInfo; the same 0.6 is passed as the default to
        /// XmlDoc.CreateAttribute in SaveToNode, so change both together.
        /// </summary>
        public double VBRVideoQuality { get; set; }

        /// <summary>
        /// Name for current profile
        /// </summary>
        public String ProfileName { get; set; }

        /// <summary>
        /// Display name: user-defined profiles always show ProfileName, and standard profiles fall
        /// back to it when no localized text was set. Example: ProfileName "HD" with localized text
        /// "Haute def" shows "Haute def" for a standard profile and "HD" for a user-defined one.
        /// </summary>
        public string LocalizedProfileName
        {
            get
            {
                if (IsUserDefined || String.IsNullOrEmpty(_localizedProfileName))
                    return ProfileName;
                else
                    return _localizedProfileName;
            }
            // The setter stores the value even for user-defined profiles; it only becomes visible
            // once IsUserDefined is false.
            set { _localizedProfileName = value; }
        }

        /// <summary>
        /// ResolutionX and ResolutionY are compared in IsEqualTo only when ResolutionID is Custom;
        /// 0 is both the InitBaseProfileInfo default and the default passed when saving.
        /// </summary>
        public int ResolutionX { get; set; }

        public int ResolutionY { get; set; }

        /// <summary>
        /// Loaded and saved inside VideoAttributes with None as the default; CopyFrom copies it but
        /// IsEqualTo does not compare it.
        /// </summary>
        public HardwareAccelerationMode HardwareAcceleration { get; set; }

        /// <summary>
        /// Empty on a blank profile; SaveToNode writes it through XmlDoc.CreateStringAttribute,
        /// while GUID and DeviceGUID use plain XAttribute.
        /// </summary>
        public String ParentGUID { get; set; }

        public String DeviceGUID { get; set; }

        public String Platform { get; set; }

        public String MenuItemPath { get; set; }

        /// <summary>
        /// Read with the current value as fallback, so a freshly built profile stays None when the
        /// XML lacks the attribute; CopyFrom copies it and IsEqualTo compares it.
        /// </summary>
        public SubProfile SubProfile { get; set; }

        /// <summary>
        /// Copied by CopyFrom and compared by IsEqualTo, but neither loaded nor saved by this
        /// class.
        /// </summary>
        public bool IsAvailable { get; set; } = true;

        /// <summary>
        /// Reset to false by InitBaseProfileInfo; not loaded, saved, copied or compared in this
        /// class.
        /// </summary>
        public bool IsNew { get; set; } = false;

        /// <summary>
        /// Read by LoadFromNode with false as fallback and copied by CopyFrom; IsEqualTo does not
        /// compare it.
        /// </summary>
        public bool IsUniversal { get; set; } = false;


        #endregion

        #region Attributes

        /// <summary>
        /// Each attribute object is created once in InitBaseProfileInfo and has a private setter,
        /// so callers change values through the object rather than replacing it; loading, copying
        /// and comparing all rely on them being non-null.
        /// </summary>
        public ProfileEnumAttribute<VideoEncoding> VideoFormatID { get; private set; }
        public ProfileEnumAttribute<ContainerFormats> ContainerID { get; private set; }
        public ProfileEnumAttribute<Deinterlacing> DeinterlaceID { get; private set; }
        public ProfileEnumAttribute<Resolution> ResolutionID { get; private set; }
        public ProfileEnumAttribute<AspectSelection> AspectRatioID { get; private set; }
        public ProfileEnumAttribute<EncodingPassValues> EncodingMethodID { get; private set; }
        public ProfileEnumAttribute<FrameRate> FrameRateID { get; private set; }
        public ProfileEnumAttribute<BitrateMode> VideoBitRateModeID { get; private set; }
        public ProfileEnumAttribute<ResizingMethod> ResizingMethodID { get; private set; }
		/// <summary>
		/// Starts as AnimeV3, the only ProfileEnumAttribute here whose initial value is not
		/// Unknown.
		/// </summary>
		public ProfileEnumAttribute<AIUpscalingModel> AIUpscalingModelID { get; private set; }
		/// <summary>
		/// Defaults to true, and LoadFromNode also substitutes "true" when the XML attribute is
		/// missing or empty, so an absent value means enabled.
		/// </summary>
		public ProfileBooleanAttribute IsAIUpscalingEnabled { get; private set; }

		private bool mIsUserDefined = false;
        /// <summary>
        /// Never read from or written to XML here; callers set it. It switches LocalizedProfileName
        /// to ProfileName and makes SaveToNode omit VendorLimitation and every capability list.
        /// CopyFrom does not copy it.
        /// </summary>
        public bool IsUserDefined {
            get => mIsUserDefined;
            set => mIsUserDefined = value;
        }

		/// <summary>
		/// Starts as an empty array and is replaced only when the XML has a SupportedMediaTypes
		/// element; SaveAttributeLimitations enumerates it with Select, so it must not be null.
		/// </summary>
		public MediaSourceType[] SupportedMediaTypes { get; set; }

		#region Target Size
		/// <summary>
		/// The four target-size attributes sit on the profile element itself, not inside
		/// VideoAttributes, and CopyFrom applies its own fallback rules to them.
		/// </summary>
		public ProfileEnumAttribute<TargetType> TargetTypeID { get; private set; }
        public ProfileEnumAttribute<OutputFitToTargetSize> OutputFitToTargetSizeID { get; private set; }
        public ProfileEnumAttribute<OutputSizeTypes> OutputSizeTypeID { get; private set; }
        public ProfileEnumAttribute<OutputSplitSize> OutputSplitSizeID { get; private set; }
        #endregion

        #region Video Attributes

        /// <summary>
        /// Unlike the other attributes this one has a public setter; supported IDs set through
        /// SetSupportedIDs on a replaced object stay with the old object.
        /// </summary>
        public ProfileIntAttribute MaxKeyframeInterval { get; set; }


        #region Advanced Settings
        /// <summary>
        /// Double attribute defaulting to 0.4, saved under the name EncodingPrecision, and the only
        /// video attribute with no entry in the Capabilities lists.
        /// </summary>
        public ProfileDoubleAttribute EncodingPrecisionID { get; private set; }
        /// <summary>
        /// Advanced int settings start with a null value; each is loaded, saved, copied, compared,
        /// dumped and given a capability entry under its own property name.
        /// </summary>
        public ProfileIntAttribute MaxReferenceFrames { get; private set; }
        public ProfileIntAttribute UMotionVectors { get; private set; }
        public ProfileIntAttribute Deblocking { get; private set; }
        public ProfileIntAttribute DeblockingStrength { get; private set; }
        public ProfileIntAttribute FourMotionVectorsPM { get; private set; }
        public ProfileIntAttribute BidirectPrediction { get; private set; }
        public ProfileIntAttribute MaxConsBFrames { get; private set; }
        public ProfileIntAttribute Cabac { get; private set; }
        public ProfileIntAttribute WPrediction { get; private set; }
        public ProfileIntAttribute InterlacedEnc { get; private set; }
        public ProfileIntAttribute QuaterPixelPrecision { get; private set; }
        public ProfileIntAttribute GMotionCompensation { get; private set; }
        public ProfileIntAttribute Transform8x8 { get; private set; }
        public ProfileIntAttribute PictureLevel { get; private set; }
        public ProfileIntAttribute MacroblockLevel { get; private set; }
        #endregion

        #endregion

        #region Audio Attributes

        /// <summary>
        /// Capability names not matched by InitProfileLimitations are handed to it, and
        /// SaveAttributeLimitations writes six of its attributes back into the same Capabilities
        /// element.
        /// </summary>
        public ProfileAudioAttributes Audio { get; private set; }

        #endregion

        /// <summary>
        /// Like SupportedMediaTypes: empty until an XML SupportedOptions element replaces it, and
        /// must stay non-null for SaveAttributeLimitations.
        /// </summary>
        public SupportedProfileOptions[] SupportedOptions { get; set; }

        #endregion

        #region Ctor

        /// <summary>
        /// Builds a blank profile: Audio and both arrays are set first, then InitBaseProfileInfo
        /// creates every attribute object, which all later loading and copying dereference.
        /// </summary>
        public RecodeBaseProfile(bool isSupportMpeg4Encoding = true)
        {
            mIsSupportMpeg4Encoding = isSupportMpeg4Encoding;
            // Created here because InitBaseProfileInfo does not touch the audio settings.
            Audio = new ProfileAudioAttributes();

            SupportedOptions = new SupportedProfileOptions[0];
            SupportedMediaTypes = new MediaSourceType[0];

            InitBaseProfileInfo();
        }

        /// <summary>
        /// Chains to the parameterless constructor, which sets the flag to its default true, and
        /// then overwrites the flag, so the value passed here is in place before
        /// InitProfileLimitations reads it. A null element yields the blank profile.
        /// </summary>
        public RecodeBaseProfile(XElement xElement, bool isSupportMpeg4Encoding = true)
            : this()
        {
            mIsSupportMpeg4Encoding = isSupportMpeg4Encoding;

            if (xElement != null)
            {
                // LoadFromNode must run first: the container step in InitProfileLimitations
                // inspects the ContainerID value loaded here.
                LoadFromNode(xElement);
                InitProfileLimitations(xElement);
                // Its boolean result is ignored; it only ever returns true.
                InitProfileDependencies(xElement);
                // Bitrate limits are added to whatever the dictionary already holds; a fresh
                // instance starts empty.
                InitBitrateLimitations(xElement);
            }
        }

        #endregion Ctor

        #region Methods

        /// <summary>
        /// Copy values from a source profile to the current instance
        /// </summary>
        /// <param name="source">profile to copy values from</param>
        /// <param name="fullCopy">true, if video quality is to be copied</param>
        public void CopyFrom(RecodeBaseProfile source, bool fullCopy, bool excludePrivateFields=false)
        {
            // A null source leaves this profile unchanged. Copied in every case: identity strings,
            // names, audio, hardware acceleration, resolution, sub-profile, availability,
            // universality and every video and advanced attribute below. Not copied at all:
            // VendorLimitation, Platform, IsNew, IsUserDefined, SupportedMediaTypes,
            // SupportedOptions and bitrate limits.
            if (source == null)
                return;

            // A copied profile starts with the source's GUID and ParentGUID, both of which
            // IsEqualTo compares.
            GUID = source.GUID;
            ParentGUID = source.ParentGUID;
            DeviceGUID = source.DeviceGUID;
            MenuItemPath = source.MenuItemPath;

            Audio.CopyFrom(source.Audio);

            ProfileName = source.ProfileName;
            // Copies the source's getter result, so when the source is user-defined or has no
            // localized text, its ProfileName lands in this profile's localized backing field and
            // stays there even if ProfileName later changes.
            LocalizedProfileName = source.LocalizedProfileName;
            HardwareAcceleration = source.HardwareAcceleration;
            ResolutionX = source.ResolutionX;
            ResolutionY = source.ResolutionY;
            SubProfile = source.SubProfile;
            IsAvailable = source.IsAvailable;
            IsUniversal = source.IsUniversal;

            // Quality handling by case: fullCopy with excludePrivateFields false takes the flag,
            // both qualities and the bitrate mode from the source; with excludePrivateFields true
            // it keeps this profile's flag and takes the rest only when that flag is false;
            // without fullCopy none of them are taken here.
            if (fullCopy)
            {
                if(!excludePrivateFields)
                    HasCustomVideoQuality = source.HasCustomVideoQuality;

                // Tests the flag after the possible copy above; with excludePrivateFields false
                // the condition holds whatever the flag is.
                if(!excludePrivateFields || !HasCustomVideoQuality)
                { 
                    VideoQuality = source.VideoQuality;
                    VBRVideoQuality = source.VBRVideoQuality;
                    VideoBitRateModeID.CopyFrom(source.VideoBitRateModeID);
                }
            }
            
            //cbr is taken from source, if not custom quality
            if(VideoBitRateModeID.ID == BitrateMode.Unknown)
                VideoBitRateModeID.CopyFrom(source.VideoBitRateModeID);

            // From here each attribute is copied unconditionally, whatever fullCopy and
            // excludePrivateFields say.
            ResolutionID.CopyFrom(source.ResolutionID);
            ContainerID.CopyFrom(source.ContainerID);
            DeinterlaceID.CopyFrom(source.DeinterlaceID);            
            AspectRatioID.CopyFrom(source.AspectRatioID);
            EncodingMethodID.CopyFrom(source.EncodingMethodID);
            FrameRateID.CopyFrom(source.FrameRateID);
            VideoFormatID.CopyFrom(source.VideoFormatID);
            ResizingMethodID.CopyFrom(source.ResizingMethodID);
			// The AI upscaling model and switch follow the same unconditional rule as the other
			// video IDs.
			AIUpscalingModelID.CopyFrom(source.AIUpscalingModelID);
			IsAIUpscalingEnabled.CopyFrom(source.IsAIUpscalingEnabled);

			//Advanced Settings
			EncodingPrecisionID.CopyFrom(source.EncodingPrecisionID);
            
            MaxReferenceFrames.CopyFrom(source.MaxReferenceFrames);
            MaxKeyframeInterval.CopyFrom(source.MaxKeyframeInterval);
            UMotionVectors.CopyFrom(source.UMotionVectors);
            Deblocking.CopyFrom(source.Deblocking);
            DeblockingStrength.CopyFrom(source.DeblockingStrength);
            FourMotionVectorsPM.CopyFrom(source.FourMotionVectorsPM);
            BidirectPrediction.CopyFrom(source.BidirectPrediction);
            MaxConsBFrames.CopyFrom(source.MaxConsBFrames);
            Cabac.CopyFrom(source.Cabac);
            WPrediction.CopyFrom(source.WPrediction);
            InterlacedEnc.CopyFrom(source.InterlacedEnc);
            QuaterPixelPrecision.CopyFrom(source.QuaterPixelPrecision);
            GMotionCompensation.CopyFrom(source.GMotionCompensation);
            Transform8x8.CopyFrom(source.Transform8x8);
            PictureLevel.CopyFrom(source.PictureLevel);
            MacroblockLevel.CopyFrom(source.MacroblockLevel);

            /*
             * TargetSize :
             * 
             * Make sure the copy falls back to written values after
             * smart mode (base) > custom mode (named)
             * custom mode (named) > smart mode (base)
             */
            if (fullCopy || TargetTypeID.ID == TargetType.Unknown)
                TargetTypeID.CopyFrom(source.TargetTypeID);

            // Output size type and fit-to-target are copied when still Unknown here, or on a full
            // copy unless private fields are excluded and this profile has custom quality.
            // Example: fullCopy and excludePrivateFields true, HasCustomVideoQuality true,
            // OutputSizeTypeID already set: the existing value is kept.
            if(OutputSizeTypeID.ID == OutputSizeTypes.Unknown || (fullCopy && (!excludePrivateFields || !HasCustomVideoQuality)))            
                OutputSizeTypeID.CopyFrom(source.OutputSizeTypeID);
            
            if (OutputFitToTargetSizeID.ID == OutputFitToTargetSize.Unknown || (fullCopy && (!excludePrivateFields || !HasCustomVideoQuality)))            
                OutputFitToTargetSizeID.CopyFrom(source.OutputFitToTargetSizeID);
            
            // Like TargetTypeID above, split size is copied on any full copy or when still
            // Unknown; HasCustomVideoQuality does not protect either of them.
            if (fullCopy || OutputSplitSizeID.ID == OutputSplitSize.Unknown)            
                OutputSplitSizeID.CopyFrom(source.OutputSplitSizeID);

        }

        /// <summary>
        /// Returns false for null. Compares the GUIDs, sub-profile, audio, availability, advanced
        /// settings and video IDs; ProfileName, both quality values, HasCustomVideoQuality,
        /// VideoBitRateModeID, HardwareAcceleration, the target-size attributes, MenuItemPath and
        /// IsUniversal are not compared, so profiles differing only in those count as equal.
        /// </summary>
        public bool IsEqualTo(RecodeBaseProfile profile)
        {
            //IsAvailable should be set to false, if profile is already equal - 
            //this is checked in profile manager        
            if (profile != null
                && GUID.Equals(profile.GUID)
                && ParentGUID.Equals(profile.ParentGUID)
                && DeviceGUID.Equals(profile.DeviceGUID)
                && SubProfile.Equals(profile.SubProfile)
                && Audio.IsEqualTo(profile.Audio)
                && IsAvailable.Equals(profile.IsAvailable)

                && MaxReferenceFrames.EqualsTo(profile.MaxReferenceFrames)
                && MaxKeyframeInterval.EqualsTo(profile.MaxKeyframeInterval)
                && UMotionVectors.EqualsTo(profile.UMotionVectors)
                && Deblocking.EqualsTo(profile.Deblocking)
                && DeblockingStrength.EqualsTo(profile.DeblockingStrength)
                && FourMotionVectorsPM.EqualsTo(profile.FourMotionVectorsPM)
                && BidirectPrediction.EqualsTo(profile.BidirectPrediction)
                && MaxConsBFrames.EqualsTo(profile.MaxConsBFrames)
                && Cabac.EqualsTo(profile.Cabac)
                && WPrediction.EqualsTo(profile.WPrediction)
                && InterlacedEnc.EqualsTo(profile.InterlacedEnc)
                && QuaterPixelPrecision.EqualsTo(profile.QuaterPixelPrecision)
                && GMotionCompensation.EqualsTo(profile.GMotionCompensation)
                && Transform8x8.EqualsTo(profile.Transform8x8)
                && PictureLevel.EqualsTo(profile.PictureLevel)
                && MacroblockLevel.EqualsTo(profile.MacroblockLevel)

                && EncodingPrecisionID.EqualsTo(profile.EncodingPrecisionID)
                && VideoFormatID.EqualsTo(profile.VideoFormatID)
                && ContainerID.EqualsTo(profile.ContainerID)
                && DeinterlaceID.EqualsTo(profile.DeinterlaceID)
                && ResolutionID.EqualsTo(profile.ResolutionID)
                && AspectRatioID.EqualsTo(profile.AspectRatioID)
                && EncodingMethodID.EqualsTo(profile.EncodingMethodID)
                && FrameRateID.EqualsTo(profile.FrameRateID)
                && ResizingMethodID.EqualsTo(profile.ResizingMethodID)
                && AIUpscalingModelID.EqualsTo(profile.AIUpscalingModelID)
                && IsAIUpscalingEnabled.EqualsTo(profile.IsAIUpscalingEnabled))
            {
                // Pixel sizes matter only for a custom resolution: two Custom profiles at 1280x720
                // and 1920x1080 differ, while with a preset ResolutionID the stored X and Y values
                // are ignored.
                if (ResolutionID.ID == Resolution.Custom)
                    return ResolutionX.Equals(profile.ResolutionX) && ResolutionY.Equals(profile.ResolutionY);
                else
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Reads Capabilities/Attribute elements, each with a Name and SupportedID children, and
        /// passes the SupportedID texts to the attribute of that name; a missing Capabilities
        /// element leaves every supported-ID list untouched.
        /// </summary>
        private void InitProfileLimitations(XElement xElement)
        {
            var xCaps = xElement.Element("Capabilities");

            if (xCaps == null)
                return;

            // Each Attribute element is handled on its own, so the same name appearing twice
            // reaches its attribute twice.
            foreach (var xItem in xCaps.Elements("Attribute"))
            {
                // Entries whose Name is missing or empty are skipped.
                var name = xItem.GetAttribute("Name", "");

                if (String.IsNullOrEmpty(name) == false)
                {
                    // A deferred LINQ query over the element's children; it runs each time the
                    // receiving attribute enumerates it.
                    var supportedIDs = xItem.Elements("SupportedID").Select(x => x.Value);

                    // Names are matched exactly; any name not in this chain, including the audio
                    // names written by SaveAttributeLimitations, goes to
                    // Audio.CreateExtendedAttributes at the end.
                    if (name == "VideoFormatID")
                    {
                        VideoFormatID.SetSupportedIDs(supportedIDs);
                    }
                    else if (name == "ContainerID")
                    {
                        // When MPEG-4 encoding is off and the loaded container is MPG4, the
                        // container moves to the first other entry in SupportedIDs order:
                        // supported [MPG4, A, B] selects A. With a single supported ID the MPG4
                        // value stays. This relies on LoadFromNode having run and on the flag set
                        // by the constructor.
                        ContainerID.SetSupportedIDs(supportedIDs);

                        //set first from list which is not mpg4
                        if (mIsSupportMpeg4Encoding == false && ContainerID.ID == ContainerFormats.MPG4 && ContainerID.SupportedIDs.Count() > 1)
                        {
                            // Walks SupportedIDs in stored order and stops at the first value that
                            // is not MPG4.
                            foreach (var supportedID in ContainerID.SupportedIDs)
                            {
                                if (supportedID != ContainerFormats.MPG4)
                                {
                                    ContainerID.ID = supportedID;
                                    break;
                                }
                            }
                        }
                    }
                    else if (name == "DeinterlaceID")
                    {
                        DeinterlaceID.SetSupportedIDs(supportedIDs);
                    }
                    else if (name == "ResolutionID")
                    {
                        ResolutionID.SetSupportedIDs(supportedIDs);
                    }
                    else if (name == "AspectRatioID")
                    {
                        AspectRatioID.SetSupportedIDs(supportedIDs);
                    }
                    else if (name == "EncodingMethodID")
                    {
                        EncodingMethodID.SetSupportedIDs(supportedIDs);
                    }
                    else if (name == "FrameRateID")
                    {
                        FrameRateID.SetSupportedIDs(supportedIDs);
                    }
                    else if (name == "VideoBitRateModeID")
                    {
                        VideoBitRateModeID.SetSupportedIDs(supportedIDs);
                    }
                    else if (name == "ResizingMethodID")
                    {
                        ResizingMethodID.SetSupportedIDs(supportedIDs);
                    }
                    else if (name == "AIUpscalingModelID")
                    {
                        AIUpscalingModelID.SetSupportedIDs(supportedIDs);
                    }
                    else if (name == "IsAIUpscalingEnabled")
                    {
                        // The boolean attribute receives the same list of strings as the enum
                        // attributes.
                        IsAIUpscalingEnabled.SetSupportedIDs(supportedIDs);
                    }
                    else if (name == "TargetTypeID")
                    {
                        TargetTypeID.SetSupportedIDs(supportedIDs);
                    }
                    else if (name == "OutputFitToTargetSizeID")
                    {
                        OutputFitToTargetSizeID.SetSupportedIDs(supportedIDs);
                    }
                    else if (name == "OutputSizeTypeID")
                    {
                        OutputSizeTypeID.SetSupportedIDs(supportedIDs);
                    }
                    else if (name == "OutputSplitSizeID")
                    {
                        OutputSplitSizeID.SetSupportedIDs(supportedIDs);
                    }
                    else if (name == "MaxReferenceFrames")
                    {
                        MaxReferenceFrames.SetSupportedIDs(supportedIDs);
                    }
                    else if (name == "MaxKeyframeInterval")
                    {
                        MaxKeyframeInterval.SetSupportedIDs(supportedIDs);
                    }
                    else if (name == "UMotionVectors")
                    {
                        UMotionVectors.SetSupportedIDs(supportedIDs);
                    }
                    else if (name == "Deblocking")
                    {
                        Deblocking.SetSupportedIDs(supportedIDs);
                    }
                    else if (name == "DeblockingStrength")
                    {
                        DeblockingStrength.SetSupportedIDs(supportedIDs);
                    }
                    else if (name == "FourMotionVectorsPM")
                    {
                        FourMotionVectorsPM.SetSupportedIDs(supportedIDs);
                    }
                    else if (name == "BidirectPrediction")
                    {
                        BidirectPrediction.SetSupportedIDs(supportedIDs);
                    }
                    else if (name == "MaxConsBFrames")
                    {
                        MaxConsBFrames.SetSupportedIDs(supportedIDs);
                    }
                    else if (name == "Cabac")
                    {
                        Cabac.SetSupportedIDs(supportedIDs);
                    }
                    else if (name == "WPrediction")
                    {
                        WPrediction.SetSupportedIDs(supportedIDs);
                    }
                    else if (name == "InterlacedEnc")
                    {
                        InterlacedEnc.SetSupportedIDs(supportedIDs);
                    }
                    else if (name == "QuaterPixelPrecision")
                    {
                        QuaterPixelPrecision.SetSupportedIDs(supportedIDs);
                    }
                    else if (name == "GMotionCompensation")
                    {
                        GMotionCompensation.SetSupportedIDs(supportedIDs);
                    }
                    else if (name == "Transform8x8")
                    {
                        Transform8x8.SetSupportedIDs(supportedIDs);
                    }
                    else if (name == "PictureLevel")
                    {
                        PictureLevel.SetSupportedIDs(supportedIDs);
                    }
                    else if (name == "MacroblockLevel")
                    {
                        MacroblockLevel.SetSupportedIDs(supportedIDs);
                    }
                    else
                        Audio.CreateExtendedAttributes(name, supportedIDs);
                }
            }
        }

        /// <summary>
        /// Reads BitrateLimitations/BitrateLimitation elements into the dictionary, multiplying
        /// Minimum and Maximum by 1000: Minimum="800" Maximum="6000" become 800000 and 6000000.
        /// </summary>
        private void InitBitrateLimitations(XElement xElement)
        {
            var xCaps = xElement.Element("BitrateLimitations");

            if (xCaps == null)
                return;

            // Only BitrateLimitation children are read; other elements under BitrateLimitations
            // are ignored.
            foreach (var xItem in xCaps.Elements("BitrateLimitation"))
            {
                // An entry without VideoFormatID is passed VideoEncoding.Unknown as fallback.
                var encoding = xItem.GetEnumAttribute("VideoFormatID", VideoEncoding.Unknown);
                // Missing bounds are passed 0 as fallback; values above 2147483 do not fit an int
                // once multiplied by 1000.
                var minBitrate = xItem.GetIntAttribute("Minimum", 0) * 1000;
                var maxBitrate = xItem.GetIntAttribute("Maximum", 0) * 1000;

                // Indexer assignment: a second entry for the same codec replaces the first rather
                // than throwing as Add would.
                _bitrateLimitations[encoding] = new Tuple<int, int>(minBitrate, maxBitrate);
            }
        }

        /// <summary>
        /// Fills SupportedMediaTypes and SupportedOptions from their XML lists, converting each
        /// element's text with Unknown as the fallback passed to ToEnum. A missing list keeps the
        /// current array, which is empty on a fresh instance.
        /// </summary>
        private bool InitProfileDependencies(XElement xElement)
        {
            //Supported Mediatypes
            XElement xSupportedMediaTypes = xElement.Element("SupportedMediaTypes");
            // The array is replaced, not merged with earlier entries.
            if (xSupportedMediaTypes != null)
            {
                SupportedMediaTypes = 
                    xSupportedMediaTypes
                    .Elements("MediaType")
                    .Select(a => a.Value.ToEnum(MediaSourceType.Unknown))
                    .ToArray();
            }

            //Supported Options (of type SupportedProfileOptions)
            var xOptions = xElement.Element("SupportedOptions");
            if (xOptions != null)
            {
                SupportedOptions = xOptions
                    .Elements("Option")
                    .Select(a => a.Value.ToEnum(SupportedProfileOptions.Unknown))
                    .ToArray();
            }

            // Always true; the constructor ignores it.
            return true;
        }

        /// <summary>
        /// Sets every default and creates the attribute objects that LoadFromNode, CopyFrom and
        /// IsEqualTo dereference. Defaults here mirror the fallbacks in LoadFromNode and the
        /// defaults passed in SaveToNode (0.5, 0.6, 0.4, 0, None), so changing one means changing
        /// the others.
        /// </summary>
        private void InitBaseProfileInfo()
        {
            // Empty strings rather than null, so IsEqualTo's Equals calls and SaveToNode's
            // XAttribute constructors work on a blank profile, and ToString returns "" rather than
            // "not set".
            GUID = string.Empty;
            ProfileName = string.Empty;
            VendorLimitation = License.LicenseLimitationId.NONE;
            HardwareAcceleration = HardwareAccelerationMode.None;
            ParentGUID = string.Empty;
            DeviceGUID = string.Empty;
            MenuItemPath = string.Empty;
            SubProfile = SubProfile.None;

            // VideoQuality 0.5 and VBRVideoQuality 0.6 are the same numbers SaveToNode passes as
            // defaults.
            VideoQuality = 0.5;
            HasCustomVideoQuality = false;
            VBRVideoQuality = 0.6;

            ResolutionX = 0;
            ResolutionY = 0;

            IsAvailable = true;
            IsNew = false;
            IsUniversal = false;

            //any attributes need to initial in this ctor, and serialized in SaveToNode
            VideoFormatID = new ProfileEnumAttribute<VideoEncoding>(VideoEncoding.Unknown);
            ContainerID = new ProfileEnumAttribute<ContainerFormats>(ContainerFormats.Unknown);
            DeinterlaceID = new ProfileEnumAttribute<Deinterlacing>(Deinterlacing.Unknown);
            ResolutionID = new ProfileEnumAttribute<Resolution>(Resolution.Unknown);
            AspectRatioID = new ProfileEnumAttribute<AspectSelection>(AspectSelection.Unknown);
            EncodingMethodID = new ProfileEnumAttribute<EncodingPassValues>(EncodingPassValues.Unknown);
            FrameRateID = new ProfileEnumAttribute<FrameRate>(FrameRate.Unknown);
            VideoBitRateModeID = new ProfileEnumAttribute<BitrateMode>(BitrateMode.Unknown);
            ResizingMethodID = new ProfileEnumAttribute<ResizingMethod>(ResizingMethod.Unknown);
            AIUpscalingModelID = new ProfileEnumAttribute<AIUpscalingModel>(AIUpscalingModel.AnimeV3);
            IsAIUpscalingEnabled = new ProfileBooleanAttribute(true);

            TargetTypeID = new ProfileEnumAttribute<TargetType>(TargetType.Unknown);
            OutputFitToTargetSizeID = new ProfileEnumAttribute<OutputFitToTargetSize>(OutputFitToTargetSize.Unknown);
            OutputSizeTypeID = new ProfileEnumAttribute<OutputSizeTypes>(OutputSizeTypes.Unknown);
            OutputSplitSizeID = new ProfileEnumAttribute<OutputSplitSize>(OutputSplitSize.Unknown);
            
            //Advanced settings
            EncodingPrecisionID = new ProfileDoubleAttribute(0.4);

            // A null initial value for each advanced int setting; SaveToNode writes these through
            // XmlDoc.CreateStringAttribute.
            MaxReferenceFrames = new ProfileIntAttribute(null);
            MaxKeyframeInterval = new ProfileIntAttribute(null);
            UMotionVectors = new ProfileIntAttribute(null);
            Deblocking = new ProfileIntAttribute(null);
            DeblockingStrength = new ProfileIntAttribute(null);
            FourMotionVectorsPM = new ProfileIntAttribute(null);
            BidirectPrediction = new ProfileIntAttribute(null);
            MaxConsBFrames = new ProfileIntAttribute(null);
            Cabac = new ProfileIntAttribute(null);
            WPrediction = new ProfileIntAttribute(null);
            InterlacedEnc = new ProfileIntAttribute(null);
            QuaterPixelPrecision = new ProfileIntAttribute(null);
            GMotionCompensation = new ProfileIntAttribute(null);
            Transform8x8 = new ProfileIntAttribute(null);
            PictureLevel = new ProfileIntAttribute(null);
            MacroblockLevel = new ProfileIntAttribute(null);
        }

        /// <summary>
        /// Returns false only for a null element, otherwise true. Profile-level values come from
        /// the element's own attributes, video values from its VideoAttributes child and audio from
        /// AudioAttributes. Capabilities, options and bitrate limits are read by the constructor,
        /// not here, so calling this on an existing instance keeps them.
        /// </summary>
        public bool LoadFromNode(XElement xElement)
        {
            if (xElement == null)
                return false;

            //Profile Section
            GUID = xElement.GetAttribute("GUID", "");
            // String attributes fall back to "", so reloading clears a previous value; SubProfile,
            // VendorLimitation and the video numbers fall back to the current value, so a missing
            // attribute keeps what the instance already had.
            ProfileName = xElement.GetAttribute("ProfileName", "");
            ParentGUID = xElement.GetAttribute("ParentGUID", "");
            DeviceGUID = xElement.GetAttribute("DeviceGUID", "");
            MenuItemPath = xElement.GetAttribute("MenuItemPath", "");
            // IsUniversal falls back to false, so a missing attribute clears a true value on
            // reload.
            IsUniversal = xElement.GetBoolAttribute("IsUniversal", false);

            SubProfile = xElement.GetEnumAttribute("SubProfile", SubProfile);
            // ContainerID is read from the profile element, not VideoAttributes, matching where
            // SaveToNode writes it.
            ContainerID.LoadFromString(xElement.GetAttribute("ContainerID", ""));
            Platform = xElement.GetAttribute("Platform", "");

			TargetTypeID.LoadFromString(xElement.GetAttribute("TargetTypeID", ""));
			OutputFitToTargetSizeID.LoadFromString(xElement.GetAttribute("OutputFitToTargetSizeID", ""));
			OutputSizeTypeID.LoadFromString(xElement.GetAttribute("OutputSizeTypeID", ""));
			OutputSplitSizeID.LoadFromString(xElement.GetAttribute("OutputSplitSizeID", ""));
			VendorLimitation = xElement.GetEnumAttribute("VendorLimitation", VendorLimitation);

			//Video Section
			var xVideo = xElement.Element("VideoAttributes");
            // Without a VideoAttributes element every video value stays as it was. SaveToNode
            // writes an empty VideoAttributes when VideoFormatID is Unknown; then each ID loader
            // receives "" and each number keeps its current value.
            if (xVideo != null)
            {
                // Each numeric attribute passes its current value as fallback, so a fresh instance
                // keeps 0.5, 0.6 and 0 when the XML omits them.
                VideoQuality = xVideo.GetDoubleAttribute("VideoQuality", VideoQuality);
                HasCustomVideoQuality = xVideo.GetBoolAttribute("HasCustomVideoQuality", HasCustomVideoQuality);
                VBRVideoQuality = xVideo.GetDoubleAttribute("VBRVideoQuality", VBRVideoQuality);

                ResolutionX = xVideo.GetIntAttribute("ResolutionX", ResolutionX);
                ResolutionY = xVideo.GetIntAttribute("ResolutionY", ResolutionY);
                HardwareAcceleration = xVideo.GetEnumAttribute("HardwareAcceleration", HardwareAcceleration);

                VideoFormatID.LoadFromString (xVideo.GetAttribute("VideoFormatID", ""));
                DeinterlaceID.LoadFromString(xVideo.GetAttribute("DeinterlaceID", ""));
                ResolutionID.LoadFromString(xVideo.GetAttribute("ResolutionID", ""));
                AspectRatioID.LoadFromString(xVideo.GetAttribute("AspectRatioID", ""));
                EncodingMethodID.LoadFromString(xVideo.GetAttribute("EncodingMethodID", ""));
                FrameRateID.LoadFromString(xVideo.GetAttribute("FrameRateID", ""));
                VideoBitRateModeID.LoadFromString(xVideo.GetAttribute("VideoBitRateModeID", ""));
                ResizingMethodID.LoadFromString(xVideo.GetAttribute("ResizingMethodID", ""));
                AIUpscalingModelID.LoadFromString(xVideo.GetAttribute("AIUpscalingModelID", ""));
                // Reads the attribute twice; missing or empty becomes "true", and any other text,
                // such as "false", is passed on as is.
                IsAIUpscalingEnabled.LoadFromString(String.IsNullOrEmpty(xVideo.GetAttribute("IsAIUpscalingEnabled", "")) ? "true" : xVideo.GetAttribute("IsAIUpscalingEnabled", ""));

                //Advanced settings
                EncodingPrecisionID.LoadFromString(xVideo.GetAttribute("EncodingPrecision", "0.4"));
                // EncodingPrecision above falls back to the text "0.4", matching the constructor
                // default; the int settings receive "" when missing.
                MaxReferenceFrames.LoadFromString(xVideo.GetAttribute("MaxReferenceFrames", ""));
                MaxKeyframeInterval.LoadFromString(xVideo.GetAttribute("MaxKeyframeInterval", ""));
                UMotionVectors.LoadFromString(xVideo.GetAttribute("UMotionVectors", ""));
                Deblocking.LoadFromString(xVideo.GetAttribute("Deblocking", ""));
                DeblockingStrength.LoadFromString(xVideo.GetAttribute("DeblockingStrength", ""));
                FourMotionVectorsPM.LoadFromString(xVideo.GetAttribute("FourMotionVectorsPM", ""));
                BidirectPrediction.LoadFromString(xVideo.GetAttribute("BidirectPrediction", ""));
                MaxConsBFrames.LoadFromString(xVideo.GetAttribute("MaxConsBFrames", ""));
                Cabac.LoadFromString(xVideo.GetAttribute("Cabac", ""));
                WPrediction.LoadFromString(xVideo.GetAttribute("WPrediction", ""));
                InterlacedEnc.LoadFromString(xVideo.GetAttribute("InterlacedEnc", ""));
                QuaterPixelPrecision.LoadFromString(xVideo.GetAttribute("QuaterPixelPrecision", ""));
                GMotionCompensation.LoadFromString(xVideo.GetAttribute("GMotionCompensation", ""));
                Transform8x8.LoadFromString(xVideo.GetAttribute("Transform8x8", ""));
                PictureLevel.LoadFromString(xVideo.GetAttribute("PictureLevel", ""));
                MacroblockLevel.LoadFromString(xVideo.GetAttribute("MacroblockLevel", ""));
            }

            //Audio Section
            Audio.LoadFromNode(xElement.Element("AudioAttributes"));

            // Audio.LoadFromNode receives null when AudioAttributes is absent.
            return true;
        }

        /// <summary>
        /// Writes profile-level values on a BaseProfile element, video values on a VideoAttributes
        /// child and audio through Audio.SaveToNode, using the attribute names LoadFromNode reads.
        /// </summary>
        public XElement SaveToNode()
        {
            // When VideoFormatID is Unknown, VideoAttributes is written empty, so quality,
            // resolution and every advanced setting are dropped and reloading brings back the
            // defaults. Plain XAttribute needs non-null values; the XmlDoc helpers also receive a
            // default such as Unknown or 0.5.
            var node = new XElement("BaseProfile"
                , new XAttribute("ProfileName", ProfileName)
                , new XAttribute("GUID", GUID)
                , new XAttribute("DeviceGUID", DeviceGUID)
                , XmlDoc.CreateStringAttribute("ParentGUID", ParentGUID)

                , new XAttribute("TargetTypeID", TargetTypeID.SaveToString())
                , XmlDoc.CreateAttribute("OutputSizeTypeID", OutputSizeTypeID.SaveToString(), OutputSizeTypes.Unknown.ToString())
                , XmlDoc.CreateAttribute("OutputFitToTargetSizeID", OutputFitToTargetSizeID.SaveToString(), OutputFitToTargetSize.Unknown.ToString())
                , XmlDoc.CreateAttribute("OutputSplitSizeID", OutputSplitSizeID.SaveToString(), OutputSplitSize.Unknown.ToString())
                , XmlDoc.CreateAttribute("ContainerID", ContainerID.SaveToString(), ContainerFormats.Unknown.ToString())
                , XmlDoc.CreateAttribute("SubProfile", SubProfile, SubProfile.None)

                //simple Encoding Settings
                ,
                (VideoFormatID.ID == VideoEncoding.Unknown) ?

                    (new XElement("VideoAttributes")) :

                    (new XElement("VideoAttributes"
                        , new XAttribute("EncodingMethodID", EncodingMethodID.SaveToString())
                        , new XAttribute("DeinterlaceID", DeinterlaceID.SaveToString())
                        , XmlDoc.CreateAttribute("VideoQuality", VideoQuality, 0.5)
                        , XmlDoc.CreateAttribute("HasCustomVideoQuality", HasCustomVideoQuality, false)
                        , XmlDoc.CreateAttribute("VBRVideoQuality", VBRVideoQuality, 0.6)
                        , XmlDoc.CreateAttribute("ResolutionX", ResolutionX, 0)
                        , XmlDoc.CreateAttribute("ResolutionY", ResolutionY, 0)
                        , XmlDoc.CreateAttribute("HardwareAcceleration", HardwareAcceleration, HardwareAccelerationMode.None)

                        , new XAttribute("VideoFormatID", VideoFormatID.SaveToString())
                        , new XAttribute("VideoBitRateModeID", VideoBitRateModeID.SaveToString())
                        , new XAttribute("AspectRatioID", AspectRatioID.SaveToString())
                        , new XAttribute("FrameRateID", FrameRateID.SaveToString())
                        , new XAttribute("ResolutionID", ResolutionID.SaveToString())
                        , XmlDoc.CreateAttribute("ResizingMethodID", ResizingMethodID.SaveToString(), ResizingMethod.Unknown.ToString())
                        , XmlDoc.CreateAttribute("AIUpscalingModelID", AIUpscalingModelID.SaveToString(), AIUpscalingModel.Unknown.ToString())
                        , XmlDoc.CreateAttribute("IsAIUpscalingEnabled", IsAIUpscalingEnabled.SaveToString(), null)

                        //advanced settings for creating VideoAttributes
                        , XmlDoc.CreateStringAttribute("EncodingPrecision", EncodingPrecisionID.SaveToString())                        
                        , XmlDoc.CreateStringAttribute("MaxReferenceFrames", MaxReferenceFrames.SaveToString())
                        , XmlDoc.CreateStringAttribute("MaxKeyframeInterval", MaxKeyframeInterval.SaveToString())
                        
                        , XmlDoc.CreateStringAttribute("Deblocking", Deblocking.SaveToString())
                        , XmlDoc.CreateStringAttribute("DeblockingStrength", DeblockingStrength.SaveToString())
                        , XmlDoc.CreateStringAttribute("UMotionVectors", UMotionVectors.SaveToString())
                        , XmlDoc.CreateStringAttribute("FourMotionVectorsPM", FourMotionVectorsPM.SaveToString())
                        , XmlDoc.CreateStringAttribute("BidirectPrediction", BidirectPrediction.SaveToString())
                        , XmlDoc.CreateStringAttribute("MaxConsBFrames", MaxConsBFrames.SaveToString())
                        , XmlDoc.CreateStringAttribute("Cabac", Cabac.SaveToString())
                        , XmlDoc.CreateStringAttribute("WPrediction", WPrediction.SaveToString())
                        , XmlDoc.CreateStringAttribute("InterlacedEnc", InterlacedEnc.SaveToString())
                        , XmlDoc.CreateStringAttribute("QuaterPixelPrecision", QuaterPixelPrecision.SaveToString())
                        , XmlDoc.CreateStringAttribute("GMotionCompensation", GMotionCompensation.SaveToString())
                        , XmlDoc.CreateStringAttribute("Transform8x8", Transform8x8.SaveToString())
                        , XmlDoc.CreateStringAttribute("PictureLevel", PictureLevel.SaveToString())
                        , XmlDoc.CreateStringAttribute("MacroblockLevel", MacroblockLevel.SaveToString())
                    )
                ),
  
                Audio.SaveToNode()
            );

            // Standard profiles also carry VendorLimitation and the capability lists; user-defined
            // profiles omit them, so reloading a saved user-defined profile gives empty media
            // types and options, no bitrate limits and VendorLimitation back at NONE.
            if (IsUserDefined == false)
            {
                //Hide Standard Only Attributes for UserDefined Profile
                node.Add(XmlDoc.CreateAttribute("VendorLimitation", VendorLimitation, License.LicenseLimitationId.NONE));

                // The capability data follows VendorLimitation, after the audio node.
                SaveAttributeLimitations(node);
            }

            return node;
        }

        /// <summary>
        /// Writes the lists that InitProfileLimitations, InitBitrateLimitations and
        /// InitProfileDependencies read. A null element writes nothing.
        /// </summary>
        private void SaveAttributeLimitations(XElement element)
        {
            if (element == null)
                return;

            // Each attribute writes its entry under the same name InitProfileLimitations matches;
            // the six audio names at the end are not in that chain and reach
            // Audio.CreateExtendedAttributes on load.
            element.Add(
                new XElement("Capabilities",

                TargetTypeID.SaveOptionsToNode("TargetTypeID"),
                EncodingMethodID.SaveOptionsToNode("EncodingMethodID"),
                OutputSizeTypeID.SaveOptionsToNode("OutputSizeTypeID"),
                OutputFitToTargetSizeID.SaveOptionsToNode("OutputFitToTargetSizeID"),
                OutputSplitSizeID.SaveOptionsToNode("OutputSplitSizeID"),

                DeinterlaceID.SaveOptionsToNode("DeinterlaceID"),
                ContainerID.SaveOptionsToNode("ContainerID"),
                VideoFormatID.SaveOptionsToNode("VideoFormatID"),
                VideoBitRateModeID.SaveOptionsToNode("VideoBitRateModeID"),
                AspectRatioID.SaveOptionsToNode("AspectRatioID"),
                FrameRateID.SaveOptionsToNode("FrameRateID"),
                ResolutionID.SaveOptionsToNode("ResolutionID"),
                ResizingMethodID.SaveOptionsToNode("ResizingMethodID"),
                AIUpscalingModelID.SaveOptionsToNode("AIUpscalingModelID"),
                IsAIUpscalingEnabled.SaveOptionsToNode("IsAIUpscalingEnabled"),

                MaxReferenceFrames.SaveOptionsToNode("MaxReferenceFrames"),
                MaxKeyframeInterval.SaveOptionsToNode("MaxKeyframeInterval"),
                Deblocking.SaveOptionsToNode("Deblocking"),
                DeblockingStrength.SaveOptionsToNode("DeblockingStrength"),
                UMotionVectors.SaveOptionsToNode("UMotionVectors"),
                FourMotionVectorsPM.SaveOptionsToNode("FourMotionVectorsPM"),
                BidirectPrediction.SaveOptionsToNode("BidirectPrediction"),
                MaxConsBFrames.SaveOptionsToNode("MaxConsBFrames"),
                Cabac.SaveOptionsToNode("Cabac"),
                WPrediction.SaveOptionsToNode("WPrediction"),
                InterlacedEnc.SaveOptionsToNode("InterlacedEnc"),
                QuaterPixelPrecision.SaveOptionsToNode("QuaterPixelPrecision"),
                GMotionCompensation.SaveOptionsToNode("GMotionCompensation"),
                Transform8x8.SaveOptionsToNode("Transform8x8"),
                PictureLevel.SaveOptionsToNode("PictureLevel"),
                MacroblockLevel.SaveOptionsToNode("MacroblockLevel"),

                Audio.AudioFormatID.SaveOptionsToNode("AudioFormatID"),
                Audio.AudioBitRateModeID.SaveOptionsToNode("AudioBitRateModeID"),
                Audio.AudioBitRateID.SaveOptionsToNode("AudioBitRateID"),
                Audio.AudioSamplingRateID.SaveOptionsToNode("AudioSamplingRateID"),
                Audio.BitsPerSample.SaveOptionsToNode("BitsPerSample"),
                Audio.AudioChannelID.SaveOptionsToNode("AudioChannelID")
                
                ));

            // Written only when at least one limit exists; values are divided by 1000.0, so
            // 6000000 is written as 6000 and 1500 as 1.5. Keys are written by their enum name.
            if (_bitrateLimitations.Count > 0)
            {
                element.Add(
                    new XElement("BitrateLimitations",
                        _bitrateLimitations.Select(a => new XElement("BitrateLimitation",
                                    new XAttribute("VideoFormatID", a.Key),
                                    new XAttribute("Minimum", a.Value.Item1 / 1000.0),
                                    new XAttribute("Maximum", a.Value.Item2 / 1000.0)))));
            }

			// Media types and options are always written, as empty elements when their arrays are
			// empty.
			element.Add(
				new XElement("SupportedMediaTypes",
					SupportedMediaTypes
					.Select(a => new XElement(
						"MediaType",
						new XText(a.ToString())))));


			element.Add(
				new XElement("SupportedOptions",
					SupportedOptions
					.Select(a => new XElement(
						"Option",
						new XText(a.ToString())))));
        }

        #endregion Methods

        #region ToString

        /// <summary>
        /// Returns "not set" only for a null ProfileName; a blank profile holds "" and returns
        /// that.
        /// </summary>
        public override string ToString()
        {
            return ProfileName ?? "not set";
        }

        /// <summary>
        /// Builds a multi-line dump, one "Name: value" line per setting grouped under audio and
        /// video headings; attributes are shown through SaveToString, the same text SaveToNode
        /// writes. DeviceGUID, MenuItemPath, VendorLimitation, Platform and the availability flags
        /// are not included.
        /// </summary>
        public string DumpLog()
        {
            var sb = new StringBuilder();

            sb.AppendLine("GUID: " + GUID);
            sb.AppendLine("ParentGUID: " + ParentGUID);
            sb.AppendLine("ProfileName: " + ProfileName);

            sb.AppendLine("SubProfile: " + SubProfile);
            sb.AppendLine("ContainerID: " + ContainerID.SaveToString());

            sb.AppendLine("TargetTypeID: " + TargetTypeID.SaveToString());
            sb.AppendLine("OutputFitToTargetSizeID: " + OutputFitToTargetSizeID.SaveToString());
            sb.AppendLine("OutputSplitSizeID: " + OutputSplitSizeID.SaveToString());
            sb.AppendLine("OutputSizeTypeID: " + OutputSizeTypeID.SaveToString());

            // Heading lines start with "//" to separate the sections in the dump.
            sb.AppendLine("// audio settings");

            sb.AppendLine("AudioQuality: " + Audio.AudioQuality);
            sb.AppendLine("CompressionLevel: " + Audio.CompressionLevel);
            sb.AppendLine("AudioBitRateID: " + Audio.AudioBitRateID.SaveToString());
            sb.AppendLine("AudioBitRateModeID: " + Audio.AudioBitRateModeID.SaveToString());
            sb.AppendLine("AudioChannelID: " + Audio.AudioChannelID.SaveToString());
            sb.AppendLine("AudioFormatID: " + Audio.AudioFormatID.SaveToString());
            sb.AppendLine("AudioSamplingRateID: " + Audio.AudioSamplingRateID.SaveToString());
            sb.AppendLine("BitsPerSample: " + Audio.BitsPerSample.SaveToString());

            sb.AppendLine("// video settings");

            sb.AppendLine("HardwareAcceleration: " + HardwareAcceleration.ToString());
            sb.AppendLine("ResolutionX: " + ResolutionX);
            sb.AppendLine("ResolutionY: " + ResolutionY);

            sb.AppendLine("VBRVideoQuality: " + VBRVideoQuality);
            sb.AppendLine("VideoQuality: " + VideoQuality);
            sb.AppendLine("HasCustomVideoQuality: " + HasCustomVideoQuality.ToString());
            sb.AppendLine("AspectRatioID: " + AspectRatioID.SaveToString());
            sb.AppendLine("DeinterlaceID: " + DeinterlaceID.SaveToString());
            sb.AppendLine("EncodingMethodID: " + EncodingMethodID.SaveToString());
            sb.AppendLine("FrameRateID: " + FrameRateID.SaveToString());

            sb.AppendLine("ResizingMethodID: " + ResizingMethodID.SaveToString());
            sb.AppendLine("AIUpscalingModelID: " + AIUpscalingModelID.SaveToString());
            sb.AppendLine("IsAIUpscalingEnabled: " + IsAIUpscalingEnabled.SaveToString());


            sb.AppendLine("ResolutionID: " + ResolutionID.SaveToString());
            sb.AppendLine("VideoBitRateModeID: " + VideoBitRateModeID.SaveToString());
            sb.AppendLine("VideoFormatID: " + VideoFormatID.SaveToString());

            //advanced settings
            sb.AppendLine("EncodingPrecision: " + EncodingPrecisionID.SaveToString());
            sb.AppendLine("BidirectPrediction: " + BidirectPrediction.SaveToString());
            sb.AppendLine("Cabac: " + Cabac.SaveToString());
            sb.AppendLine("Deblocking: " + Deblocking.SaveToString());
            sb.AppendLine("DeblockingStrength: " + DeblockingStrength.SaveToString());
            sb.AppendLine("FourMotionVectorsPM: " + FourMotionVectorsPM.SaveToString());
            sb.AppendLine("GMotionCompensation: " + GMotionCompensation.SaveToString());
            sb.AppendLine("InterlacedEnc: " + InterlacedEnc.SaveToString());
            sb.AppendLine("MacroblockLevel: " + MacroblockLevel.SaveToString());
            sb.AppendLine("MaxConsBFrames: " + MaxConsBFrames.SaveToString());
            sb.AppendLine("MaxKeyframeInterval: " + MaxKeyframeInterval.SaveToString());
            sb.AppendLine("MaxReferenceFrames: " + MaxReferenceFrames.SaveToString());
            sb.AppendLine("PictureLevel: " + PictureLevel.SaveToString());
            sb.AppendLine("QuaterPixelPrecision: " + QuaterPixelPrecision.SaveToString());
            sb.AppendLine("Transform8x8: " + Transform8x8.SaveToString());
            sb.AppendLine("UMotionVectors: " + UMotionVectors.SaveToString());
            sb.AppendLine("WPrediction: " + WPrediction.SaveToString());

            return sb.ToString();
        }



        #endregion ToString


        #region Bitrate Convenience

        /// <summary>
        /// Stores the caller's dictionary itself, not a copy, so later changes by the caller show
        /// up here and in SaveAttributeLimitations; passing null makes HasBitrateLimitation and
        /// saving throw.
        /// </summary>
        public void SetBitrateLimitations(Dictionary<VideoEncoding, Tuple<int, int>> limitations)
        {
            _bitrateLimitations = limitations;
        }

        /// <summary>
        /// Call this before GetBitrateLimitation, which throws for a codec with no entry.
        /// </summary>
        public bool HasBitrateLimitation(VideoEncoding encoding)
        {
            return _bitrateLimitations.ContainsKey(encoding);
        }

        /// <summary>
        /// Dictionary indexer: throws KeyNotFoundException when the codec has no limit. Item1 is
        /// the minimum and Item2 the maximum, both in the scaled units (XML value times 1000).
        /// </summary>
        public Tuple<int, int> GetBitrateLimitation(VideoEncoding encoding)
        {
            return _bitrateLimitations[encoding];
        }

        #endregion Bitrate

        #region INotifyPropertyChanged implementation
        /// <summary>
        /// Nothing in this class raises it; callers that change settings must call
        /// OnPropertyChanged themselves.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string info)
        {
            // Copying the delegate to a local keeps the null check and the call on the same value
            // even if a handler unsubscribes on another thread in between.
            var handler = this.PropertyChanged;

            if (handler != null)
                handler.Invoke(this, new PropertyChangedEventArgs(info));
        }
        #endregion INotifyPropertyChanged implementation
    }
}
