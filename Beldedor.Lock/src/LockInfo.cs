/*
 * Holds lock data as a plain mutable container: a key path, a number, a number GUID and a list of
 * numbers, with no logic beyond get and set.
 */
namespace Beldedor.Lock
{
    using System.Collections.Generic;

    public class LockInfo
    {
        private string strLockKeypath;
        private string strLockNum;
        private string strLockNumGuid;
        private List<string> strListLockNum;

        public LockInfo()
        {
            // The list starts empty, so ListLockNum is never null after construction, though its
            // setter can still replace it with null.
            this.ListLockNum = new List<string>();
        }

        public string LockKeypath
        {
            get { return this.strLockKeypath; }
            set { this.strLockKeypath = value; }
        }

        public string LockNum
        {
            get { return this.strLockNum; }
            set { this.strLockNum = value; }
        }

        public string LockNumGuid
        {
            get { return this.strLockNumGuid; }
            set { this.strLockNumGuid = value; }
        }

        public List<string> ListLockNum
        {
            get { return this.strListLockNum; }
            set { this.strListLockNum = value; }
        }
    }
}
