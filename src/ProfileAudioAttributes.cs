/*
 * Groups a profile's audio encoding settings and moves them between objects and XML. The
 * parameterless constructor sets the defaults that LoadFromNode falls back to and SaveToNode
 * compares against. The other constructors run it first, so every attribute object exists before
 * LoadFromNode or CopyFrom dereferences it. CreateExtendedAttributes routes lists of allowed
 * values to the attribute whose property name matches, and IsEqualTo compares every field.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Linq;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.Utilities;

namespace Ellemex.Recode.JobManager
{
	public class ProfileAudioAttributes : INotifyPropertyChanged
	{
		public int AudioQuality { get; set; }
		public int CompressionLevel { get; set; }
		public int AmpFactor { get; set; }
		public ProfileEnumAttribute<AudioEncoding> AudioFormatID { get; private set; }
		public ProfileEnumAttribute<AudioBitRate> AudioBitRateID { get; private set; }
		public ProfileEnumAttribute<BitrateMode> AudioBitRateModeID { get; private set; }
		public ProfileEnumAttribute<AudioChannel> AudioChannelID { get; private set; }
		public ProfileEnumAttribute<AudioSamplingRate> AudioSamplingRateID { get; private set; }
		public ProfileIntAttribute BitsPerSample { get; private set; }

		public ProfileAudioAttributes()
		{
			AudioQuality = 0;
			// CompressionLevel 1, AudioQuality 0 and AmpFactor 1000 are the same defaults that
			// SaveToNode passes to XmlDoc.CreateAttribute.
			CompressionLevel = 1;
			AudioFormatID = new ProfileEnumAttribute<AudioEncoding>(AudioEncoding.Unknown);
			AudioBitRateID = new ProfileEnumAttribute<AudioBitRate>(AudioBitRate.Unknown);
			AudioBitRateModeID = new ProfileEnumAttribute<BitrateMode>(BitrateMode.CBR);
			AudioChannelID = new ProfileEnumAttribute<AudioChannel>(AudioChannel.Unknown);
			AudioSamplingRateID = new ProfileEnumAttribute<AudioSamplingRate>(AudioSamplingRate.Unknown);
			BitsPerSample = new ProfileIntAttribute(0);
			AmpFactor = 1000;
		}

		public ProfileAudioAttributes(XElement xElement)
			: this()
		{
			LoadFromNode(xElement);
		}

		public ProfileAudioAttributes(ProfileAudioAttributes source)
			: this()
		{
			CopyFrom(source);
		}

		public void CreateExtendedAttributes(string attributeName, IEnumerable<string> allowedIDs)
		{
			// The name strings match the property names; any other name is ignored without error.
			if (attributeName == "AudioFormatID")
			{
				AudioFormatID.SetSupportedIDs(allowedIDs);
				return;
			}
			if (attributeName == "AudioBitRateID")
			{
				AudioBitRateID.SetSupportedIDs(allowedIDs);
				return;
			}
			if (attributeName == "AudioBitRateModeID")
			{
				AudioBitRateModeID.SetSupportedIDs(allowedIDs);
				return;
			}
			if (attributeName == "AudioChannelID")
			{
				AudioChannelID.SetSupportedIDs(allowedIDs);
				return;
			}
			if (attributeName == "AudioSamplingRateID")
			{
				AudioSamplingRateID.SetSupportedIDs(allowedIDs);
				return;
			}
			if (attributeName == "BitsPerSample")
			{
				BitsPerSample.SetSupportedIDs(allowedIDs);
			}
		}

		public void CopyFrom(ProfileAudioAttributes source)
		{
			if (source == null)
			{
				return;
			}
			AudioQuality = source.AudioQuality;
			CompressionLevel = source.CompressionLevel;
			AmpFactor = source.AmpFactor;
			// The five enum attributes use ProfileEnumAttribute.CopyFrom, which also copies
			// NumValue, while BitsPerSample uses the base copy of the ID alone.
			AudioFormatID.CopyFrom(source.AudioFormatID);
			AudioBitRateID.CopyFrom(source.AudioBitRateID);
			AudioBitRateModeID.CopyFrom(source.AudioBitRateModeID);
			AudioChannelID.CopyFrom(source.AudioChannelID);
			AudioSamplingRateID.CopyFrom(source.AudioSamplingRateID);
			BitsPerSample.CopyFrom(source.BitsPerSample);
		}

		public bool IsEqualTo(ProfileAudioAttributes profile)
		{
			if (profile != null)
			{
				if (AudioQuality.Equals(profile.AudioQuality))
				{
					if (CompressionLevel.Equals(profile.CompressionLevel))
					{
						// Enum attributes count as equal only when both ID and NumValue match, so
						// two Custom values with different numbers differ.
						if (AmpFactor.Equals(profile.AmpFactor) && BitsPerSample.EqualsTo(profile.BitsPerSample) && AudioFormatID.EqualsTo(profile.AudioFormatID) && AudioBitRateID.EqualsTo(profile.AudioBitRateID) && AudioBitRateModeID.EqualsTo(profile.AudioBitRateModeID) && AudioChannelID.EqualsTo(profile.AudioChannelID))
						{
							return AudioSamplingRateID.EqualsTo(profile.AudioSamplingRateID);
						}
					}
				}
			}
			return false;
		}

		public bool LoadFromNode(XElement xElement)
		{
			if (xElement == null)
			{
				return false;
			}
			// Integer fields fall back to their current values, so missing attributes keep
			// whatever the constructor or an earlier load set.
			AudioQuality = xElement.GetIntAttribute("AudioQuality", AudioQuality);
			CompressionLevel = xElement.GetIntAttribute("CompressionLevel", CompressionLevel);
			AmpFactor = xElement.GetIntAttribute("AmpFactor", AmpFactor);
			// A missing enum attribute yields an empty string, which ProfileEnumAttribute ignores,
			// keeping the current value. BitsPerSample instead becomes null, because
			// ProfileIntAttribute maps an empty string to null.
			AudioFormatID.LoadFromString(xElement.GetAttribute("AudioFormatID", ""));
			AudioBitRateID.LoadFromString(xElement.GetAttribute("AudioBitRateID", ""));
			AudioBitRateModeID.LoadFromString(xElement.GetAttribute("AudioBitRateModeID", ""));
			AudioChannelID.LoadFromString(xElement.GetAttribute("AudioChannelID", ""));
			AudioSamplingRateID.LoadFromString(xElement.GetAttribute("AudioSamplingRateID", ""));
			BitsPerSample.LoadFromString(xElement.GetAttribute("BitsPerSample", ""));
			return true;
		}

		public XElement SaveToNode()
		{
			// SaveToString gives an empty string for a null BitsPerSample, which LoadFromNode
			// turns back into null.
			return new XElement("AudioAttributes", new object[]
			{
				new XAttribute("AudioFormatID", AudioFormatID.SaveToString()),
				XmlDoc.CreateAttribute("AudioBitRateModeID", AudioBitRateModeID.SaveToString(), "Unknown"),
				XmlDoc.CreateAttribute("AudioBitRateID", AudioBitRateID.SaveToString(), "Unknown"),
				new XAttribute("AudioSamplingRateID", AudioSamplingRateID.SaveToString()),
				XmlDoc.CreateStringAttribute("BitsPerSample", BitsPerSample.SaveToString()),
				XmlDoc.CreateAttribute("CompressionLevel", CompressionLevel, 1),
				XmlDoc.CreateAttribute("AudioQuality", AudioQuality, 0),
				XmlDoc.CreateAttribute("AmpFactor", AmpFactor, 1000),
				new XAttribute("AudioChannelID", AudioChannelID.SaveToString())
			});
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public void OnPropertyChanged(string info)
		{
			// Copying the handler to a local keeps it from turning null between the check and the
			// call if a subscriber detaches on another thread. None of the auto-properties here
			// raise the event.
			PropertyChangedEventHandler propertyChanged = PropertyChanged;
			if (propertyChanged != null)
			{
				propertyChanged(this, new PropertyChangedEventArgs(info));
			}
		}
	}
}
