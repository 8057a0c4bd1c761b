/*
 * Plain profile holder; thumb, name and detail start empty, while tel and gender stay null until
 * set.
 */
using UnityEngine;

namespace Torrodex
{
    public class PersonalInfo
    {
        public string thumb = string.Empty;
        public string name = string.Empty;
        public string detail = string.Empty;
        public string tel;
        public string gender;
        public int longtime;

    }
}
