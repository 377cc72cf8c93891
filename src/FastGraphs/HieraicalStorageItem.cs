/*
 * A plain record linking an item to its parent through the string keys Id and ParentId, with a
 * Stage number that starts at 1 unless set.
 */
using Utils.Tracer;

namespace Utils.FastGraphs
{
    public class HieraicalStorageItem
    {
        private string id;
        private string parentId;

        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        public string ParentId
        {
            get { return parentId; }
            set { parentId = value; }
        }

        public int Stage
        {
            get { return stage; }
            set { stage = value; }
        }
        private int stage = 1;
    }
}
