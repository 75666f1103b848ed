using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using PowerTriggers.ServiceReference;
using PowerTriggers.Properties;

namespace PowerTriggers {
	/// <summary>
	/// Also serves as the WCF callback target, so HistoryChanged may arrive on a thread other than
	/// the UI thread.
	/// </summary>
	internal class HistoryTreeView : TreeView, IPowerTriggersWcfCallbackCallback {
		private ImageList imageList1;
		private IContainer components;
		private HistoryData _historyData;

		/// <summary>
		///   Default public HistoryTreeView constructor
		/// </summary>
		public HistoryTreeView() {
			InitializeComponent();

			// Index 0 is a blank white image, matching the ImageIndex of 0 set in
			// InitializeComponent. Images are keyed by the name of their HistoryItemImageTypes
			// value.
			var blankImage = new Bitmap(16, 16);
			using (var g = Graphics.FromImage(blankImage)) {
				g.Clear(Color.White);
			}
			imageList1.Images.Add(HistoryItemImageTypes.None.ToString(), blankImage);
			imageList1.Images.Add(HistoryItemImageTypes.Informational.ToString(), Resources.Informational);
			imageList1.Images.Add(HistoryItemImageTypes.Success.ToString(), Resources.Success);
			imageList1.Images.Add(HistoryItemImageTypes.Warning.ToString(), Resources.Warning);
			imageList1.Images.Add(HistoryItemImageTypes.Error.ToString(), Resources.Error);
		}
		
		/// <summary>
		///   Refresh the data in the history tree view
		/// </summary>
		/// <param name="historyData"></param>
		private void RefreshData(HistoryData historyData) {
			// The tree is rebuilt only when the set of header or detail keys changes. Otherwise
			// only _historyData is replaced and the existing nodes stay as they are.
			bool doNodesDiffer;

			//if there is no data or history in this object, just clear out the nodes and be done with it!
			if (historyData == null || historyData.History.Length == 0) {
				_historyData = historyData;
				Nodes.Clear();
				return;
			}

			//if there is not an existing history data object, then the nodes need to be re-rendered,
			//since there is new data.
			if (_historyData == null) {
				doNodesDiffer = true;
			}
			//test the keys of the headers and their details, if any
			//ones do not match, re-render the tree
			else if (_historyData.History.Length == historyData.History.Length) {
				doNodesDiffer = false;

				// Header keys must be unique, and detail keys must be unique across all headers,
				// or ToDictionary throws.
				var _historyHeaders = _historyData.History.ToDictionary(h => h.Key, h => h);
				foreach (HistoryHeader h in historyData.History) {
					if (_historyHeaders.ContainsKey(h.Key) == false) {
						doNodesDiffer = true;
						break;
					}
				}
				if (doNodesDiffer == false) {
					var _historyDetails = _historyData.History.SelectMany(h => h.Details).ToDictionary(d => d.Key, d => d);
					foreach (HistoryDetail d in historyData.History.SelectMany(a => a.Details)) {
						if (_historyDetails.ContainsKey(d.Key) == false) {
							doNodesDiffer = true;
							break;
						}
					}
				}
			} else {
				doNodesDiffer = true;
			}

			_historyData = historyData;

			if (doNodesDiffer) {
				// Expanded headers and the selection are captured before Nodes.Clear and restored
				// by key afterwards.
				var expandedNodes = Nodes.OfType<HistoryHeaderTreeNode>().Where(node => node.IsExpanded).ToList();
				var pastEndOfTreeView = false;
				IHistoryItemTreeNode selectedHistoryItem = null;
				if (SelectedNode != null) {
					// A selection on the last visible row keeps following the end of the list
					// after the rebuild.
					if (SelectedNode == LastNode) {
						pastEndOfTreeView = true;
					}
					if (pastEndOfTreeView == false) {
						// The cast assumes every node implements IHistoryItemTreeNode.
						selectedHistoryItem = (IHistoryItemTreeNode) SelectedNode;
					}
				}

				try {
					BeginUpdate();

					Nodes.Clear();
					Nodes.AddRange(
						_historyData.History.Select(item => new HistoryHeaderTreeNode(item, imageList1)).ToArray());

					foreach (HistoryHeaderTreeNode expandedNode in expandedNodes) {
						if (Nodes.ContainsKey(expandedNode.Key)) {
							Nodes[expandedNode.Key].Expand();
						}
					}

					if (pastEndOfTreeView) {
						SelectedNode = LastNode;
					} else if (selectedHistoryItem != null) {
						var found = false;
						if (selectedHistoryItem.Type == HistoryItemTypes.Header) {
							if (Nodes.ContainsKey(selectedHistoryItem.Key)) {
								SelectedNode = Nodes[selectedHistoryItem.Key];
								found = true;
							}
						} else {
							foreach (HistoryHeaderTreeNode headerNode in Nodes) {
								if (headerNode.Nodes.ContainsKey(selectedHistoryItem.Key)) {
									SelectedNode = headerNode.Nodes[selectedHistoryItem.Key];
									found = true;
									break;
								}
							}
						}
						// If the selected item is gone, the first node is selected.
						if (found == false) SelectedNode = FirstNode;
					} else {
						SelectedNode = LastNode;
					}
				} finally {
					EndUpdate();
					// Runs even if the rebuild throws, so the view is always scrolled to the end.
					EnsureLastNodeIsVisible();
				}
			}
		}
		/// <summary>
		///   Returns the FirstNode in this tree view.
		///   Inefficently uses a LinQ query, but tiny collection size makes this negligable.
		/// </summary>
		internal TreeNode FirstNode {
			get { return Nodes.OfType<TreeNode>().FirstOrDefault(); }
		}

		/// <summary>
		///   Returns the LastNode in this tree view.
		///   Inefficently uses a LinQ query, but tiny collection size makes this negligable.
		///   Also checks to ensure that the last node is not expanded first.
		/// </summary>
		internal TreeNode LastNode {
			get {
				TreeNode lastNode = Nodes.OfType<TreeNode>().LastOrDefault();
				if (lastNode != null && lastNode.IsExpanded) {
					lastNode = lastNode.Nodes.OfType<TreeNode>().LastOrDefault();
				}
				return lastNode;
			}
		}

		/// <summary>
		///   Ensures the last node is visible by calling last nodes
		///   EnsureVisisble command.
		/// </summary>
		internal void EnsureLastNodeIsVisible() {
			TreeNode lastNode = LastNode;
			if (lastNode != null) lastNode.EnsureVisible();
		}

		/// <summary>
		///   Converts this text view's content to plain text
		/// </summary>
		/// <returns></returns>
		internal string ConvertToText() {
			var sb = new StringBuilder();
			// Writes each header's line followed by its details. The casts assume only header and
			// detail nodes are present.
			for (var header = (HistoryHeaderTreeNode)FirstNode; header != null; header = (HistoryHeaderTreeNode)header.NextNode) {
				sb.AppendLine(header.HistoryItem.LogFileText);
				for (var detail = (HistoryDetailTreeNode)header.FirstNode; detail != null; detail = (HistoryDetailTreeNode)detail.NextNode) {
					sb.AppendLine(detail.HistoryItem.LogFileText);
				}
			}
			return sb.ToString();
		}

		#region Designer Code

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			//
			// imageList1
			//
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			//
			// HistoryTreeView
			//
			this.ImageIndex = 0;
			this.ImageList = this.imageList1;
			this.LineColor = System.Drawing.Color.Black;
			this.SelectedImageIndex = 0;
			this.ResumeLayout(false);
		}

		#endregion

		#region IPowerTriggersWcfCallbackCallback Members
		/// <summary>
		///   Called on the proxy client whenever there is a historyChanged
		///   event on the service
		/// </summary>
		/// <param name="historyData">The data structure that contains the changed history, which needs updated in the client</param>
		void IPowerTriggersWcfCallbackCallback.HistoryChanged(HistoryData historyData) {
			if (InvokeRequired) {
				// Invoke blocks the calling thread until RefreshData has finished on the UI
				// thread.
				Invoke(new Action<HistoryData>(RefreshData), historyData);
				return;
			}
			RefreshData(historyData);
		}

		#endregion
	}
}
