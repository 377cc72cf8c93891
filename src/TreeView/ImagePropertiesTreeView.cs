/*
 * Builds a TreeView from parent-child links. Each item of properties.AgregateGraph is resolved to
 * a child segment and a parent segment, one node per segment is kept in a hashtable, and the child
 * node is attached under its parent. Afterwards, only the tree holding the last item's node is
 * added to the view, reached by climbing from that node to its root.
 */
using System;
using System.Windows.Forms;
using Utils.FastGraphs;

namespace Utils.TreeView
{
    [System.ComponentModel.ToolboxItem(true)]
    public class ImagePropertiesTreeView : System.Windows.Forms.TreeView
    {
        public void FillTree(ImageProperties properties)
        {
            // EndUpdate runs in the finally block, so redrawing resumes even when a lookup throws.
            BeginUpdate();
            try
            {
                System.Collections.Hashtable table = new System.Collections.Hashtable();
                ImagePropertiesNode parent;
                ImagePropertiesNode node = null;

                foreach (Utils.FastGraphs.HieraicalStorageItem item in properties.AgregateGraph)
                {
                    object current = properties.FindInSegments(item.Id);
                    object parentCurrent = properties.FindInSegments(item.ParentId);

                    if (current == null || parentCurrent == null)
                    {
                        throw new Exception("data corrupted");
                    }

                    // A segment reached as child or parent in several items keeps the node made
                    // the first time, with the Id or ParentId text from that item.
                    if (!table.Contains(current))
                    {
                        node = new ImagePropertiesNode(current);
                        node.Text = item.Id;
                        table.Add(current, node);
                    }
                    else
                    {
                        node = table[current] as ImagePropertiesNode;
                    }

                    if (!table.Contains(parentCurrent))
                    {
                        parent = new ImagePropertiesNode(parentCurrent);
                        parent.Text = item.ParentId;
                        table.Add(parentCurrent, parent);
                    }
                    else
                    {
                        parent = table[parentCurrent] as ImagePropertiesNode;
                    }

                    parent.Nodes.Add(node);
                }

                // With an empty AgregateGraph, node is still null here and this line throws.
                while (node.Parent != null)
                {
                    node = node.Parent as ImagePropertiesNode;
                }

                Nodes.Add(node);
            }
            finally
            {
                EndUpdate();
            }
        }
    }
}
