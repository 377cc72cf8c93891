/*
 * Tree node that carries an arbitrary segment object in its Tag.
 */
using System.Windows.Forms;

namespace Utils.TreeView
{
    public class ImagePropertiesNode : TreeNode
    {
        public ImagePropertiesNode(object segment)
        {
            Tag = segment;
        }
    }
}
