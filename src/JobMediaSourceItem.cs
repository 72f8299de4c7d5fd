/*
 * Holds a detached copy of one media source item's job settings. The IItem constructor reads them,
 * and the media, subtitle and audio fields are filled only when the item implements the matching
 * interface. Apply pushes them back onto an item in the same way. SaveToNode turns them into a
 * MediaSourceItem element that JobMediaSourceItemFactory.Create(XElement) reads back, and
 * subclasses extend Apply and SaveToNode by calling the base first.
 */
using System;
using System.Xml.Linq;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Utilities;

namespace Ellemex.Recode.JobManager
{
	public class JobMediaSourceItem : ICloneable
	{
		public string UniqueID { get; set; }

		public bool Enabled { get; set; }

		public TrimRange Trim { get; set; }

		public int Rotate { get; set; }

		public CropRect Crop { get; set; }

		public CropAspectRatio CropAspect { get; set; }

		public CropMode CropMode { get; set; }

		public bool IsSpliteByChapter { get; set; }

		public int Index { get; set; }

		public int SubtitleOutputMode { get; set; }

		public ProfileAudioAttributes AudioAttributes { get; set; }

		public JobMediaSourceItem()
		{
		}

		public JobMediaSourceItem(IItem item)
		{
			UniqueID = item.UniqueId;
			Enabled = item.Enabled;
			IMediaItem mediaItem = item as IMediaItem;
			if (mediaItem != null)
			{
				Rotate = mediaItem.Rotate;
				Trim = mediaItem.Trim;
				Crop = mediaItem.Crop;
				CropMode = mediaItem.CropMode;
				IsSpliteByChapter = mediaItem.IsSpliteByChapter;
				CropAspect = mediaItem.CropAspect;
				// Index is taken only for media items; otherwise it stays 0, not the -1 that the
				// XML loader uses for an unset index.
				Index = item.Index;
				ISubtitleStream subtitleStream = item as ISubtitleStream;
				if (subtitleStream != null)
				{
					SubtitleOutputMode = subtitleStream.SubtitleOutputMode;
				}
				IAudioStreamWithProfile audioStreamWithProfile = item as IAudioStreamWithProfile;
				if (audioStreamWithProfile != null && audioStreamWithProfile.AudioAttributes != null)
				{
					// Copied into a new object so that later edits to the item's attributes don't
					// change this snapshot.
					AudioAttributes = new ProfileAudioAttributes(audioStreamWithProfile.AudioAttributes);
				}
			}
		}

		public virtual void Apply(IItem item)
		{
			if (item.Enabled != Enabled)
			{
				item.Enabled = Enabled;
			}
			IMediaItem mediaItem = item as IMediaItem;
			if (mediaItem != null)
			{
				mediaItem.Rotate = Rotate;
				mediaItem.Trim = Trim;
				mediaItem.Crop = Crop;
				mediaItem.CropMode = CropMode;
				mediaItem.CropAspect = CropAspect;
				mediaItem.IsSpliteByChapter = IsSpliteByChapter;
				// -1 is what Create(XElement) assigns when no Index attribute was saved, so in
				// that case the item's own index is left alone.
				if (Index != -1)
				{
					item.Index = Index;
				}
				ISubtitleStream subtitleStream = item as ISubtitleStream;
				if (subtitleStream != null && subtitleStream.IsSubtitleOutputModeSupported)
				{
					subtitleStream.SubtitleOutputMode = SubtitleOutputMode;
				}
				IAudioStreamWithProfile audioStreamWithProfile = item as IAudioStreamWithProfile;
				if (audioStreamWithProfile != null && AudioAttributes != null)
				{
					// Values are copied into the item's existing attributes object instead of
					// replacing its reference.
					audioStreamWithProfile.AudioAttributes.CopyFrom(AudioAttributes);
				}
			}
		}

		public virtual XElement SaveToNode()
		{
			XElement xelement = new XElement("MediaSourceItem", new object[]
			{
				new XAttribute("ID", UniqueID),
				new XAttribute("Enabled", Enabled),
				XmlDoc.CreateAttribute("Rotate", Rotate, 0)
			});
			if (Trim != null)
			{
				// Each flag passed here is false for the value the loader falls back to, such as a
				// zero TrimStart, zero crop edges, Index -1 or SubtitleOutputMode 0.
				xelement.AddAttribute("TrimStart", Trim.Start.ToString(), Trim.Start != TimeSpan.Zero);
				xelement.AddAttribute("TrimEnd", Trim.End.ToString(), Trim.End != TimeSpan.FromTicks(-1L));
			}
			xelement.Add(XmlDoc.CreateAttribute("CropMode", CropMode, CropMode.None));
			xelement.Add(XmlDoc.CreateAttribute("IsSpliteByChapter", IsSpliteByChapter, null));
			xelement.AddAttribute("CropAspect", CropAspect, (CropAspect != CropAspectRatio.Unknown));
			if (Crop != null)
			{
				xelement.AddAttribute("CropLeft", Crop.Left, Crop.Left != 0);
				xelement.AddAttribute("CropTop", Crop.Top, Crop.Top != 0);
				xelement.AddAttribute("CropRight", Crop.Right, Crop.Right != 0);
				xelement.AddAttribute("CropBottom", Crop.Bottom, Crop.Bottom != 0);
			}
			xelement.AddAttribute("Index", Index, Index != -1);
			xelement.AddAttribute("SubtitleOutputMode", SubtitleOutputMode, SubtitleOutputMode != 0);
			if (AudioAttributes != null)
			{
				xelement.Add(AudioAttributes.SaveToNode());
			}
			return xelement;
		}

		/// <summary>
		/// MemberwiseClone is shallow, so the clone shares the Trim, Crop and AudioAttributes
		/// objects with this instance.
		/// </summary>
		public object Clone()
		{
			return MemberwiseClone();
		}
	}
}
