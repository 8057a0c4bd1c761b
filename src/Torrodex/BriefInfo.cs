/*
 * Plain holder of a user's summary fields; thumb and nick_name start empty rather than null.
 */
using UnityEngine;

namespace Torrodex
{
    public class BriefInfo 
    {
        public string thumb = string.Empty;
        public string nick_name = string.Empty;
        public int type;
        public int user_id;
        public double money;
        public double integral;
        public int vip_time;
    }
}
