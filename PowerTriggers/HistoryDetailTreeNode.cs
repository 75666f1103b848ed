/*
 * Wraps a history detail as a Windows Forms tree node: the constructor copies the detail's text
 * and key onto the node and picks its icon, and the interface members forward Key and Type to the
 * wrapped detail.
 */
using System;
using PowerTriggers.ServiceReference;
using System.Windows.Forms;

namespace PowerTriggers
{
    class HistoryDetailTreeNode : TreeNode, IHistoryItemTreeNode
    {
        private HistoryDetailTreeNode()
            : base()
        {
        }

        internal HistoryDetailTreeNode(HistoryDetail detail, ImageList imageList)
        {
            HistoryDetail = detail;

            this.Text = detail.ToString();
            // Using the detail's key as the node name lets the node be found through the tree's
            // key-based lookups.
            this.Name = detail.Key;

            // Only these three image types set image keys; any other type leaves them unset.
            switch (detail.ImageType)
            {
                case HistoryItemImageTypes.Success:
                case HistoryItemImageTypes.Warning:
                case HistoryItemImageTypes.Error:
                    // The enum member's name serves as the image key for both normal and selected
                    // states.
                    this.ImageKey = detail.ImageType.ToString();
                    this.SelectedImageKey = this.ImageKey;
                    break;
            }
        }

        #region Interface IHistoryItemTreeNode implementation

        internal HistoryDetail HistoryDetail { get; private set; }

        public IHistoryItem HistoryItem
        {
            get
            {
                return HistoryDetail;
            }
        }

        #endregion

        #region IHistoryItemTreeNode Members


        public string Key
        {
            get
            {
                return HistoryItem.Key;
            }
        }

        public HistoryItemTypes Type
        {
            get
            {
                return HistoryItem.Type;
            }
        }

        #endregion
    }
}
