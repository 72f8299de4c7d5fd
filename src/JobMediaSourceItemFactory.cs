/*
 * Builds JobMediaSourceItem instances either from a live IItem or from an XML element written by
 * SaveToNode. It picks the compressible subclass when the item can take a quality, or when the
 * element carries the MediaSourceCompressableItem name.
 */
using System;
using System.Xml.Linq;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Utilities;

namespace Ellemex.Recode.JobManager
{
	public static class JobMediaSourceItemFactory
	{
		public static JobMediaSourceItem Create(IItem item)
		{
			// A compressible item that reports CanSetQuality as false gets the plain type, so its
			// Quality is neither captured nor saved.
			if (item is ICompressableItem && (item as ICompressableItem).CanSetQuality)
			{
				return new JobMediaSourceCompressableItem(item as ICompressableItem);
			}
			return new JobMediaSourceItem(item);
		}

		public static JobMediaSourceItem Create(XElement node)
		{
			JobMediaSourceItem jobMediaSourceItem = null;
			if (node.Name == "MediaSourceCompressableItem")
			{
				jobMediaSourceItem = new JobMediaSourceCompressableItem
				{
					Quality = node.GetDoubleAttribute("Quality", default(double))
				};
			}
			else
			{
				jobMediaSourceItem = new JobMediaSourceItem();
			}
			jobMediaSourceItem.Enabled = node.GetBoolAttribute("Enabled", false);
			jobMediaSourceItem.UniqueID = node.GetAttribute("ID", "");
			jobMediaSourceItem.Rotate = node.GetIntAttribute("Rotate", 0);
			jobMediaSourceItem.IsSpliteByChapter = node.GetBoolAttribute("IsSpliteByChapter", false);
			TrimRange trimRange = new TrimRange();
			// TryParse sets Start to TimeSpan.Zero when the attribute is missing or unparsable.
			// End is overwritten only on success; otherwise it keeps the value TrimRange starts
			// with.
			TimeSpan.TryParse(node.GetAttribute("TrimStart", ""), out trimRange.Start);
			TimeSpan end;
			if (TimeSpan.TryParse(node.GetAttribute("TrimEnd", ""), out end))
			{
				trimRange.End = end;
			}
			jobMediaSourceItem.Trim = trimRange;
			// Crop is always non-null after loading, and any absent edge becomes 0.
			jobMediaSourceItem.Crop = new CropRect(node.GetIntAttribute("CropLeft", 0), node.GetIntAttribute("CropTop", 0), node.GetIntAttribute("CropRight", 0), node.GetIntAttribute("CropBottom", 0));
			jobMediaSourceItem.Index = node.GetIntAttribute("Index", -1);
			jobMediaSourceItem.SubtitleOutputMode = node.GetIntAttribute("SubtitleOutputMode", 0);
			jobMediaSourceItem.CropMode = node.GetEnumAttribute<CropMode>("CropMode", CropMode.None);
			jobMediaSourceItem.CropAspect = node.GetEnumAttribute<CropAspectRatio>("CropAspect", CropAspectRatio.Unknown);
			XElement xelement = node.Element("AudioAttributes");
			if (xelement != null)
			{
				jobMediaSourceItem.AudioAttributes = new ProfileAudioAttributes(xelement);
			}
			return jobMediaSourceItem;
		}
	}


}
