/*
 * Turns a history header into a tree node, taking its text, lookup key, child detail nodes and
 * image from the header, and exposes it through the history-item node interface.
 */
using PowerTriggers.ServiceReference;
using System.Linq;
using System.Windows.Forms;

namespace PowerTriggers {
	internal class HistoryHeaderTreeNode : TreeNode, IHistoryItemTreeNode {
		private HistoryHeaderTreeNode() {
		}
		internal HistoryHeaderTreeNode(HistoryHeader header, ImageList imageList) {
			HistoryHeader = header;
			Text = header.ToString();
			// Keying the node by the header key lets the parent collection find it with
			// ContainsKey and the key indexer.
			Name = header.Key;
			if (header.Details != null && header.Details.Length > 0) {
				Nodes.AddRange(header.Details.Select(detail => new HistoryDetailTreeNode(detail, imageList)).ToArray());
			}

			// Any other image type leaves ImageKey unset.
			switch (header.ImageType) {
				case (HistoryItemImageTypes.Informational):
				case (HistoryItemImageTypes.Success):
				case (HistoryItemImageTypes.Warning):
				case (HistoryItemImageTypes.Error):
					ImageKey = header.ImageType.ToString();
					SelectedImageKey = ImageKey;
					break;
			}
		}

		internal HistoryHeader HistoryHeader { get; private set; }

		#region IHistoryItemTreeNode Members

		public IHistoryItem HistoryItem {
			get { return HistoryHeader; }
		}
		public string Key {
			get { return HistoryItem.Key; }
		}
		public HistoryItemTypes Type {
			get { return HistoryItem.Type; }
		}

		#endregion
	}
}
