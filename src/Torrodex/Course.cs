/*
 * Data holders. CollegeList carries the ints PIndex, PSize, Count and PCount beside a list of
 * SchoolDetail items that starts empty. SchoolDetail defaults name to a placeholder string and
 * user_id to 1.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Torrodex
{
    public class SchoolDetail
    {
        public string name = "老师名称";
        public string thumb = string.Empty;
        public string detail = string.Empty;
        public int user_id = 1;
        public int c_video;
        public int follow;
        public int code;

    }

    public class CollegeList
    {
        public int PIndex;
        public int PSize;
        public int Count;
        public int PCount;
        public List<SchoolDetail> Childs = new List<SchoolDetail>();
    }
}
