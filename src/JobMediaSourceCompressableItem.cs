/*
 * Carries a compressible item's Quality beside the base media settings; Apply writes it back only
 * when the item reports CanSetQuality, and the saved element gets its own name so the factory can
 * choose this type on load.
 */
using System.Xml.Linq;
using Ellemex.Recode.CommonContracts;

namespace Ellemex.Recode.JobManager
{
	public class JobMediaSourceCompressableItem : JobMediaSourceItem
	{
		public double Quality { get; set; }

		public JobMediaSourceCompressableItem()
		{
		}

		public JobMediaSourceCompressableItem(ICompressableItem item)
			: base(item)
		{
			Quality = item.Quality;
		}

		public override void Apply(IItem item)
		{
			base.Apply(item);
			ICompressableItem compressableItem = item as ICompressableItem;
			if (compressableItem != null && compressableItem.CanSetQuality)
			{
				compressableItem.Quality = Quality;
			}
		}

		public override XElement SaveToNode()
		{
			XElement xelement = base.SaveToNode();
			if (xelement != null)
			{
				xelement.Name = "MediaSourceCompressableItem";
				// The "R" format with the invariant culture writes a double that parses back to
				// the same value.
				xelement.Add(new XAttribute("Quality", Quality.ToString("R", System.Globalization.CultureInfo.InvariantCulture)));
			}
			return xelement;
		}
	}
}
